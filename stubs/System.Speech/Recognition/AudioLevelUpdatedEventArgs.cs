// Stand-in for System.Speech (speech recogniser) under Mono: a plain device with no recogniser and no audio input.
namespace System.Speech.Recognition
{
    public class AudioLevelUpdatedEventArgs : EventArgs
    {
        internal AudioLevelUpdatedEventArgs(int audioLevel)
        {
            AudioLevel = audioLevel;
        }

        public int AudioLevel { get; }
    }
}
