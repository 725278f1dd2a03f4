// Stand-in for the Windows Runtime media sessions (Windows.Media.Control) under Mono: sessions come from the JSON file named by MEDIA_SESSIONS_FILE (see GlobalSystemMediaTransportControlsSessionManager.cs).
using Windows.Storage.Streams;

namespace Windows.Media.Control
{
    public sealed class GlobalSystemMediaTransportControlsSessionMediaProperties
    {
        internal GlobalSystemMediaTransportControlsSessionMediaProperties(string title, string artist, string albumTitle, RandomAccessStreamReference thumbnail)
        {
            Title = title;
            Artist = artist;
            AlbumTitle = albumTitle;
            Thumbnail = thumbnail;
        }

        public string Title { get; }
        public string Artist { get; }
        public string AlbumTitle { get; }
        /// <summary>Null when the session has no cover.</summary>
        public RandomAccessStreamReference Thumbnail { get; }
    }
}
