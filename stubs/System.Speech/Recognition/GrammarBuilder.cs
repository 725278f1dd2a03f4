// Stand-in for System.Speech (speech recogniser) under Mono: a plain device with no recogniser and no audio input.
using System.Collections.Generic;
using System.Globalization;

namespace System.Speech.Recognition
{
    public class GrammarBuilder
    {
        internal readonly List<Choices> Elements = new List<Choices>();

        public CultureInfo Culture { get; set; }

        public void Append(Choices alternateChoices)
        {
            Elements.Add(alternateChoices);
        }
    }
}
