// Stand-in for the Windows Runtime media sessions (Windows.Media.Control) under Mono: sessions come from the JSON file named by MEDIA_SESSIONS_FILE (see GlobalSystemMediaTransportControlsSessionManager.cs).
using System;

namespace Windows.Media.Control
{
    public sealed class GlobalSystemMediaTransportControlsSessionTimelineProperties
    {
        internal GlobalSystemMediaTransportControlsSessionTimelineProperties(TimeSpan position, TimeSpan endTime, DateTimeOffset lastUpdatedTime)
        {
            Position = position;
            EndTime = endTime;
            LastUpdatedTime = lastUpdatedTime;
        }

        public TimeSpan Position { get; }
        public TimeSpan EndTime { get; }
        /// <summary>When the sessions file was last written.</summary>
        public DateTimeOffset LastUpdatedTime { get; }
    }
}
