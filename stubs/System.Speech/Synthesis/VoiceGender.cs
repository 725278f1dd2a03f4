// Stand-in for System.Speech (speech synthesiser) under Mono: a plain device with no voice installed and no sound.
namespace System.Speech.Synthesis
{
    public enum VoiceGender
    {
        NotSet,
        Male,
        Female,
        Neutral
    }
}
