// Stand-in for UI Automation (UIAutomationClient/UIAutomationTypes) under Mono: plain, there is no automation tree, so no element is found.
namespace System.Windows.Automation
{
    /// <summary>Identifies one property by reference.</summary>
    public sealed class AutomationProperty
    {
        internal AutomationProperty()
        {
        }
    }
}
