/*
 * Holds one channel's identifier, name and avatar text with its list of videos; every field is
 * initialized at construction, and the video list starts empty.
 */
namespace App.LiveMonitor {
    using System.Collections.Generic;

    public sealed class ChannelInfo {
        public string Id = Localization.StringTable.CachedString3();
        public string Name = Localization.StringTable.CachedString3();
        public string Avatar = Localization.StringTable.CachedString3();
        public List<VideoInfo> Videos = new List<VideoInfo>();
    }
}
