// Stand-in for System.Speech (speech synthesiser) under Mono: a plain device with no voice installed and no sound.
using System.ComponentModel;

namespace System.Speech.Synthesis
{
    public class SpeakCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal SpeakCompletedEventArgs(Prompt prompt, bool cancelled) : base(null, cancelled, prompt)
        {
            Prompt = prompt;
        }

        public Prompt Prompt { get; }
    }
}
