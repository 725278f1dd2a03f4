// Stand-in for the Windows Runtime media sessions (Windows.Media.Control) under Mono: sessions come from the JSON file named by MEDIA_SESSIONS_FILE (see GlobalSystemMediaTransportControlsSessionManager.cs).
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Media.Control
{
    /// <summary>
    /// One entry of the sessions file, as last read or written. The commands rewrite the entry and
    /// report true; they report false once the entry has left the file. The change events are
    /// never raised: the program sees changes by reading the sessions again.
    /// </summary>
    public sealed class GlobalSystemMediaTransportControlsSession
    {
        private readonly object sync = new object();
        private Dictionary<string, object> entry = new Dictionary<string, object>();
        private DateTimeOffset written;

        internal GlobalSystemMediaTransportControlsSession(string appId)
        {
            SourceAppUserModelId = appId;
        }

        public event TypedEventHandler<GlobalSystemMediaTransportControlsSession, MediaPropertiesChangedEventArgs> MediaPropertiesChanged;
        public event TypedEventHandler<GlobalSystemMediaTransportControlsSession, PlaybackInfoChangedEventArgs> PlaybackInfoChanged;
        public event TypedEventHandler<GlobalSystemMediaTransportControlsSession, TimelinePropertiesChangedEventArgs> TimelinePropertiesChanged;

        public string SourceAppUserModelId { get; }

        internal void Load(Dictionary<string, object> entry, DateTimeOffset written)
        {
            lock (sync)
            {
                this.entry = entry;
                this.written = written;
            }
        }

        public IAsyncOperation<GlobalSystemMediaTransportControlsSessionMediaProperties> TryGetMediaPropertiesAsync()
        {
            Dictionary<string, object> current;
            lock (sync) current = entry;
            return new AsyncOperation<GlobalSystemMediaTransportControlsSessionMediaProperties>(() =>
            {
                string cover = MediaSessionFile.Text(current, MediaSessionFile.CoverField);
                return new GlobalSystemMediaTransportControlsSessionMediaProperties(
                    MediaSessionFile.Text(current, MediaSessionFile.TitleField),
                    MediaSessionFile.Text(current, MediaSessionFile.ArtistField),
                    MediaSessionFile.Text(current, MediaSessionFile.AlbumField),
                    cover.Length == 0 ? null : new RandomAccessStreamReference(MediaSessionFile.CoverPath(cover)));
            });
        }

        public GlobalSystemMediaTransportControlsSessionTimelineProperties GetTimelineProperties()
        {
            lock (sync)
            {
                return new GlobalSystemMediaTransportControlsSessionTimelineProperties(
                    TimeSpan.FromSeconds(MediaSessionFile.Number(entry, MediaSessionFile.PositionField)),
                    TimeSpan.FromSeconds(MediaSessionFile.Number(entry, MediaSessionFile.EndField)),
                    written);
            }
        }

        public GlobalSystemMediaTransportControlsSessionPlaybackInfo GetPlaybackInfo()
        {
            lock (sync) return new GlobalSystemMediaTransportControlsSessionPlaybackInfo(StatusOf(entry));
        }

        /// <summary>Pausing keeps the position reached by then; anything not playing starts playing.</summary>
        public IAsyncOperation<bool> TryTogglePlayPauseAsync()
        {
            return Change((changed, changedAt) =>
            {
                bool playing = StatusOf(changed) == GlobalSystemMediaTransportControlsSessionPlaybackStatus.Playing;
                changed[MediaSessionFile.PositionField] = PositionAt(changed, changedAt);
                changed[MediaSessionFile.StatusField] = (playing ? GlobalSystemMediaTransportControlsSessionPlaybackStatus.Paused : GlobalSystemMediaTransportControlsSessionPlaybackStatus.Playing).ToString();
            });
        }

        /// <summary>There is no next track to load: the track starts again and the skip is counted.</summary>
        public IAsyncOperation<bool> TrySkipNextAsync()
        {
            return Change((changed, changedAt) => Skip(changed, 1));
        }

        public IAsyncOperation<bool> TrySkipPreviousAsync()
        {
            return Change((changed, changedAt) => Skip(changed, -1));
        }

        public IAsyncOperation<bool> TryChangePlaybackPositionAsync(long requestedPlaybackPosition)
        {
            return Change((changed, changedAt) => changed[MediaSessionFile.PositionField] = TimeSpan.FromTicks(requestedPlaybackPosition).TotalSeconds);
        }

        private IAsyncOperation<bool> Change(Action<Dictionary<string, object>, DateTimeOffset> change)
        {
            return new AsyncOperation<bool>(() =>
            {
                Dictionary<string, object> changed;
                DateTimeOffset changedAt;
                if (!MediaSessionFile.Update(SourceAppUserModelId, change, out changed, out changedAt)) return false;
                Load(changed, changedAt);
                return true;
            });
        }

        private static void Skip(Dictionary<string, object> changed, int step)
        {
            changed[MediaSessionFile.PositionField] = 0;
            changed[MediaSessionFile.SkipsField] = (int)MediaSessionFile.Number(changed, MediaSessionFile.SkipsField) + step;
        }

        private static GlobalSystemMediaTransportControlsSessionPlaybackStatus StatusOf(Dictionary<string, object> entry)
        {
            GlobalSystemMediaTransportControlsSessionPlaybackStatus status;
            Enum.TryParse(MediaSessionFile.Text(entry, MediaSessionFile.StatusField), true, out status);
            return status;
        }

        /// <summary>While playing, the position runs on from the last write, up to the end when one is known.</summary>
        private static double PositionAt(Dictionary<string, object> entry, DateTimeOffset written)
        {
            double position = MediaSessionFile.Number(entry, MediaSessionFile.PositionField);
            if (StatusOf(entry) == GlobalSystemMediaTransportControlsSessionPlaybackStatus.Playing) position += (DateTimeOffset.UtcNow - written).TotalSeconds;
            double end = MediaSessionFile.Number(entry, MediaSessionFile.EndField);
            return end > 0.0 ? Math.Min(position, end) : position;
        }
    }
}
