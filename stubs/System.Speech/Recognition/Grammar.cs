// Stand-in for System.Speech (speech recogniser) under Mono: a plain device with no recogniser and no audio input.
namespace System.Speech.Recognition
{
    public class Grammar
    {
        public Grammar(GrammarBuilder builder)
        {
            Builder = builder;
        }

        internal GrammarBuilder Builder { get; }
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;
        public int Priority { get; set; }
    }
}
