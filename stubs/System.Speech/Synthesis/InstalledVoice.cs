// Stand-in for System.Speech (speech synthesiser) under Mono: a plain device with no voice installed and no sound.
namespace System.Speech.Synthesis
{
    public class InstalledVoice
    {
        internal InstalledVoice(VoiceInfo voiceInfo, bool enabled)
        {
            VoiceInfo = voiceInfo;
            Enabled = enabled;
        }

        public VoiceInfo VoiceInfo { get; }
        public bool Enabled { get; }
    }
}
