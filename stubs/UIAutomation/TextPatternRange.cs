// Stand-in for UI Automation (UIAutomationClient/UIAutomationTypes) under Mono: plain, there is no automation tree, so no element is found.
namespace System.Windows.Automation
{
    public class TextPatternRange
    {
        private readonly string text;

        internal TextPatternRange(string text)
        {
            this.text = text;
        }

        /// <summary>A negative maxLength returns the whole text.</summary>
        public string GetText(int maxLength)
        {
            return maxLength < 0 || maxLength >= text.Length ? text : text.Substring(0, maxLength);
        }
    }
}
