using Localization;

namespace ActionBar {
    /// <summary>
    /// The scene state RelayClient last read: scene names in server order and the current scene's
    /// name. A new instance holds no scenes, which is what the client shows while disconnected.
    /// </summary>
    internal sealed class Options {
        internal string[] Items = new string[0];
        internal string Label = StringTable.CachedString3();
    }
}
