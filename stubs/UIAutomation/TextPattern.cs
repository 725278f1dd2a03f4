// Stand-in for UI Automation (UIAutomationClient/UIAutomationTypes) under Mono: plain, there is no automation tree, so no element is found.
namespace System.Windows.Automation
{
    /// <summary>The selection held by the pattern itself; no element here offers one.</summary>
    public class TextPattern
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern();

        private readonly TextPatternRange[] selection;

        internal TextPattern(TextPatternRange[] selection)
        {
            this.selection = selection;
        }

        public TextPatternRange[] GetSelection()
        {
            return selection;
        }
    }
}
