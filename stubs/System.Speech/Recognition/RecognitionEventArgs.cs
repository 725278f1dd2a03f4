// Stand-in for System.Speech (speech recogniser) under Mono: a plain device with no recogniser and no audio input.
namespace System.Speech.Recognition
{
    public abstract class RecognitionEventArgs : EventArgs
    {
        internal RecognitionEventArgs(RecognitionResult result)
        {
            Result = result;
        }

        public RecognitionResult Result { get; }
    }
}
