/*
 * Plain record of a recent entry: id, name, group flag and time.
 */
namespace App.LiveMonitor {
    public sealed class RecentItem {
        public string Id = Localization.StringTable.CachedString3(), Name = Localization.StringTable.CachedString3();
        public bool IsGroup;
        public double Time;
    }
}
