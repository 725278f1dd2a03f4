// Stand-in for UI Automation (UIAutomationClient/UIAutomationTypes) under Mono: plain, there is no automation tree, so no element is found.
namespace System.Windows.Automation
{
    public abstract class Condition
    {
    }
}
