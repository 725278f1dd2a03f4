// Stand-in for System.Speech (speech recogniser) under Mono: a plain device with no recogniser and no audio input.
namespace System.Speech.Recognition
{
    public class RecognitionResult
    {
        internal RecognitionResult(string text, float confidence)
        {
            Text = text;
            Confidence = confidence;
        }

        public string Text { get; }
        public float Confidence { get; }
    }
}
