// Stand-in for UI Automation (UIAutomationClient/UIAutomationTypes) under Mono: plain, there is no automation tree, so no element is found.
namespace System.Windows.Automation
{
    /// <summary>Identifies one control type by reference.</summary>
    public sealed class ControlType
    {
        public static readonly ControlType Slider = new ControlType();

        private ControlType()
        {
        }
    }
}
