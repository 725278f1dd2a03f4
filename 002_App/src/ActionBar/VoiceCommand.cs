using System;

using K = Localization.StringTable;

namespace ActionBar
{
    /// <summary>
    /// Plain data holder. Phrase and Target start as the shared fallback string, not null.
    /// </summary>
    public sealed class VoiceCommand
    {
        public String Phrase = K.CachedString3();
        public String Kind = K.Kv();
        public String Target = K.CachedString3();
        public VoiceCommand() { }
        public VoiceCommand(String phrase, String kind, String target) { Phrase = phrase; Kind = kind; Target = target; }
    }
}
