// Stand-in for UI Automation (UIAutomationClient/UIAutomationTypes) under Mono: plain, there is no automation tree, so no element is found.
namespace System.Windows.Automation
{
    /// <summary>
    /// An element for a window handle. There is no automation tree under it, so it has no
    /// descendants, no name, no bounds, no known process (0) and no patterns.
    /// </summary>
    public sealed class AutomationElement
    {
        public static readonly AutomationProperty ControlTypeProperty = new AutomationProperty();

        private AutomationElement(AutomationElementInformation current)
        {
            Current = current;
        }

        public AutomationElementInformation Current { get; }

        /// <summary>Nothing has the automation focus where there is no automation tree.</summary>
        public static AutomationElement FocusedElement => null;

        public static AutomationElement FromHandle(IntPtr hwnd)
        {
            return new AutomationElement(new AutomationElementInformation(string.Empty, Rect.Empty, 0));
        }

        public AutomationElementCollection FindAll(TreeScope scope, Condition condition)
        {
            return new AutomationElementCollection(new AutomationElement[0]);
        }

        public bool TryGetCurrentPattern(AutomationPattern pattern, out object patternObject)
        {
            patternObject = null;
            return false;
        }

        public struct AutomationElementInformation
        {
            internal AutomationElementInformation(string name, Rect boundingRectangle, int processId)
            {
                Name = name;
                BoundingRectangle = boundingRectangle;
                ProcessId = processId;
            }

            public string Name { get; }
            public Rect BoundingRectangle { get; }
            public int ProcessId { get; }
        }
    }
}
