// Stand-in for System.Speech (speech synthesiser) under Mono: a plain device with no voice installed and no sound.
namespace System.Speech.Synthesis
{
    /// <summary>Nothing is spoken, so a prompt only identifies one SpeakAsync call.</summary>
    public class Prompt
    {
        public Prompt(string textToSpeak, SynthesisTextFormat media)
        {
        }
    }
}
