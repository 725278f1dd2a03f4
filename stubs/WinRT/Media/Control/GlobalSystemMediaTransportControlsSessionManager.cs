// Stand-in for the Windows Runtime media session manager (Windows.Media.Control) under Mono.
// Its sessions come from the JSON file named by the environment variable MEDIA_SESSIONS_FILE;
// with the variable unset or the file missing there is no session. The file holds an array of
// objects, one a session:
//   [ { "appId": "...",        the session's SourceAppUserModelId
//       "title": "...", "artist": "...", "album": "...",
//       "status": "Playing",   or "Paused" (any GlobalSystemMediaTransportControlsSessionPlaybackStatus name)
//       "position": 12.5,      seconds, at the time the file was last written
//       "end": 215,            seconds, the track's length
//       "cover": "cover.png",  optional image file, absolute or relative to the JSON file's folder
//       "skips": 0 } ]         written by the stand-in: +1 per skip next, -1 per skip previous
// A playing session's position runs on from the file's last write time (the timeline's
// LastUpdatedTime). Play/pause, skip and seek rewrite the file, and every GetSessions reads it
// again, so a run can give the program a track and see what the program did to it.
using System.Collections.Generic;
using Windows.Foundation;

namespace Windows.Media.Control
{
    public sealed class GlobalSystemMediaTransportControlsSessionManager
    {
        private readonly Dictionary<string, GlobalSystemMediaTransportControlsSession> known = new Dictionary<string, GlobalSystemMediaTransportControlsSession>();

        private GlobalSystemMediaTransportControlsSessionManager()
        {
        }

        public static IAsyncOperation<GlobalSystemMediaTransportControlsSessionManager> RequestAsync()
        {
            return new AsyncOperation<GlobalSystemMediaTransportControlsSessionManager>(() => new GlobalSystemMediaTransportControlsSessionManager());
        }

        /// <summary>
        /// Reads the file again. A session keeps its object across reads while its app id stays in
        /// the file; when two entries share an app id, the first one counts.
        /// </summary>
        public IReadOnlyList<GlobalSystemMediaTransportControlsSession> GetSessions()
        {
            var sessions = new List<GlobalSystemMediaTransportControlsSession>();
            System.DateTimeOffset written;
            foreach (var entry in MediaSessionFile.Read(out written))
            {
                string appId = MediaSessionFile.Text(entry, MediaSessionFile.AppIdField);
                GlobalSystemMediaTransportControlsSession session;
                lock (known)
                {
                    if (!known.TryGetValue(appId, out session)) known[appId] = session = new GlobalSystemMediaTransportControlsSession(appId);
                }
                if (sessions.Contains(session)) continue;
                session.Load(entry, written);
                sessions.Add(session);
            }
            return sessions.AsReadOnly();
        }
    }
}
