// Stand-in for the Windows Runtime speech recognition namespace (Windows.Media.SpeechRecognition) under Mono: only this enum, so the namespace the code imports exists.
namespace Windows.Media.SpeechRecognition
{
    public enum SpeechRecognitionConfidence
    {
        High,
        Medium,
        Low,
        Rejected
    }
}
