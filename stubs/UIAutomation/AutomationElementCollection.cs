// Stand-in for UI Automation (UIAutomationClient/UIAutomationTypes) under Mono: plain, there is no automation tree, so no element is found.
using System.Collections;

namespace System.Windows.Automation
{
    public class AutomationElementCollection : IEnumerable
    {
        private readonly AutomationElement[] elements;

        internal AutomationElementCollection(AutomationElement[] elements)
        {
            this.elements = elements;
        }

        public IEnumerator GetEnumerator()
        {
            return elements.GetEnumerator();
        }
    }
}
