/*
 * Plain record of one video: its identifier, title and publication time.
 */
namespace App.LiveMonitor {
    using System;

    public sealed class VideoInfo {
        public DateTime Published;
        public string Id = Localization.StringTable.CachedString3();
        public string Title = Localization.StringTable.CachedString3();
    }
}
