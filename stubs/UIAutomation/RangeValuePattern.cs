// Stand-in for UI Automation (UIAutomationClient/UIAutomationTypes) under Mono: plain, there is no automation tree, so no element is found.
namespace System.Windows.Automation
{
    /// <summary>A range value held by the pattern itself; no element here offers one.</summary>
    public class RangeValuePattern
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern();

        private RangeValuePatternInformation current;

        internal RangeValuePattern(double value, double minimum, double maximum, bool isReadOnly)
        {
            current = new RangeValuePatternInformation { Value = value, Minimum = minimum, Maximum = maximum, IsReadOnly = isReadOnly };
        }

        public RangeValuePatternInformation Current => current;

        public void SetValue(double value)
        {
            current.Value = value;
        }

        public struct RangeValuePatternInformation
        {
            public double Value { get; internal set; }
            public double Minimum { get; internal set; }
            public double Maximum { get; internal set; }
            public bool IsReadOnly { get; internal set; }
        }
    }
}
