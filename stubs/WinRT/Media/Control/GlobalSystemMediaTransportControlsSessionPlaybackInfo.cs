// Stand-in for the Windows Runtime media sessions (Windows.Media.Control) under Mono: sessions come from the JSON file named by MEDIA_SESSIONS_FILE (see GlobalSystemMediaTransportControlsSessionManager.cs).
namespace Windows.Media.Control
{
    public sealed class GlobalSystemMediaTransportControlsSessionPlaybackInfo
    {
        internal GlobalSystemMediaTransportControlsSessionPlaybackInfo(GlobalSystemMediaTransportControlsSessionPlaybackStatus playbackStatus)
        {
            PlaybackStatus = playbackStatus;
        }

        public GlobalSystemMediaTransportControlsSessionPlaybackStatus PlaybackStatus { get; }
    }
}
