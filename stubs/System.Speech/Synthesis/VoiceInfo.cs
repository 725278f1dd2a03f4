// Stand-in for System.Speech (speech synthesiser) under Mono: a plain device with no voice installed and no sound.
using System.Globalization;

namespace System.Speech.Synthesis
{
    public class VoiceInfo
    {
        internal VoiceInfo(string name, CultureInfo culture, VoiceGender gender)
        {
            Name = name;
            Culture = culture;
            Gender = gender;
        }

        public string Name { get; }
        public CultureInfo Culture { get; }
        public VoiceGender Gender { get; }
    }
}
