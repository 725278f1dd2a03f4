using System;
using App.LiveMonitor;
using Localization;

namespace App
{
    /// <summary>
    /// One reading of the media session: what plays, and where playback was at Sample (UTC).
    /// </summary>
    public sealed class MediaTrack
    {
        public string Title = StringTable.CachedString3(), Artist = StringTable.CachedString3(), Album = StringTable.CachedString3();
        public string Status = StringTable.CachedString3(), Source = StringTable.CachedString3();
        public double Duration, Position;
        public bool Playing;
        public byte[] Cover;
        public DateTime Sample = DateTime.UtcNow;

        /// <summary>
        /// The position now: Position advanced by the time since Sample while playing, kept within
        /// 0..Duration.
        /// </summary>
        public double Current { get { return PlaybackClock.ClampElapsed(Position, Sample, DateTime.UtcNow, Playing, Duration); } }
    }
}
