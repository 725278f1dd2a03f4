// Stand-in for System.Speech (speech recogniser) under Mono: a plain device with no recogniser and no audio input.
using System.Globalization;

namespace System.Speech.Recognition
{
    public sealed class RecognizerInfo
    {
        internal RecognizerInfo(CultureInfo culture)
        {
            Culture = culture;
        }

        public CultureInfo Culture { get; }
    }
}
