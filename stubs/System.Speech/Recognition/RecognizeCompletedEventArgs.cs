// Stand-in for System.Speech (speech recogniser) under Mono: a plain device with no recogniser and no audio input.
using System.ComponentModel;

namespace System.Speech.Recognition
{
    public class RecognizeCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal RecognizeCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
        {
        }
    }
}
