/*
 * Carries one fetch result: the live flag plus the stream title and avatar.
 */
namespace App.LiveMonitor {
    public sealed class StreamInfo {
        public bool Live;
        public string Title = Localization.StringTable.CachedString3();
        public string Avatar = Localization.StringTable.CachedString3();
    }
}
