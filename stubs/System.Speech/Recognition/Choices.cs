// Stand-in for System.Speech (speech recogniser) under Mono: a plain device with no recogniser and no audio input.
namespace System.Speech.Recognition
{
    public class Choices
    {
        internal readonly string[] Phrases;

        public Choices(params string[] phrases)
        {
            Phrases = phrases;
        }
    }
}
