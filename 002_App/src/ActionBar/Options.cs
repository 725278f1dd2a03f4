using Localization;

namespace ActionBar {
    /// <summary>
    /// The scene state RelayClient last read: scene names in server order and the current scene's
    /// name. A new instance holds no scenes, which is what the client shows while disconnected.
    /// </summary>
    internal sealed class Options {
        internal string[] Items = new string[0];
        internal string Label = StringTable.CachedString3();
        /// <summary>
        /// The same scene list as Items, under the name MainForm.7.cs asks for.
        /// </summary>
        internal string[] GN => Items;
    }
}
