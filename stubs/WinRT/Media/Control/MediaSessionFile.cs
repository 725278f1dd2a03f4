// Stand-in for the Windows Runtime media sessions (Windows.Media.Control) under Mono: sessions come from the JSON file named by MEDIA_SESSIONS_FILE (see GlobalSystemMediaTransportControlsSessionManager.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Web.Script.Serialization;

namespace Windows.Media.Control
{
    /// <summary>Reads and rewrites the sessions file, one reader or writer at a time.</summary>
    internal static class MediaSessionFile
    {
        internal const string AppIdField = "appId", TitleField = "title", ArtistField = "artist", AlbumField = "album",
            StatusField = "status", PositionField = "position", EndField = "end", CoverField = "cover", SkipsField = "skips";

        private static readonly object sync = new object();

        private static string FilePath => Environment.GetEnvironmentVariable("MEDIA_SESSIONS_FILE");

        /// <summary>No entry when the variable is unset or the file is missing.</summary>
        internal static List<Dictionary<string, object>> Read(out DateTimeOffset written)
        {
            lock (sync)
            {
                string path = FilePath;
                written = DateTimeOffset.UtcNow;
                if (string.IsNullOrEmpty(path) || !File.Exists(path)) return new List<Dictionary<string, object>>();
                written = File.GetLastWriteTimeUtc(path);
                return new JavaScriptSerializer().Deserialize<List<Dictionary<string, object>>>(File.ReadAllText(path)) ?? new List<Dictionary<string, object>>();
            }
        }

        /// <summary>
        /// Applies change to the first entry with the app id, given the file's last write time, and
        /// writes the file back. False when no entry has the app id.
        /// </summary>
        internal static bool Update(string appId, Action<Dictionary<string, object>, DateTimeOffset> change, out Dictionary<string, object> changed, out DateTimeOffset written)
        {
            lock (sync)
            {
                var entries = Read(out written);
                changed = entries.Find(entry => Text(entry, AppIdField) == appId);
                if (changed == null) return false;
                change(changed, written);
                File.WriteAllText(FilePath, new JavaScriptSerializer().Serialize(entries));
                written = File.GetLastWriteTimeUtc(FilePath);
                return true;
            }
        }

        internal static string Text(Dictionary<string, object> entry, string field)
        {
            object value;
            return entry.TryGetValue(field, out value) && value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : string.Empty;
        }

        internal static double Number(Dictionary<string, object> entry, string field)
        {
            object value;
            return entry.TryGetValue(field, out value) && value != null ? Convert.ToDouble(value, CultureInfo.InvariantCulture) : 0.0;
        }

        /// <summary>A relative cover path is taken from the sessions file's folder.</summary>
        internal static string CoverPath(string cover)
        {
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(FilePath)), cover);
        }
    }
}
