// Stand-in for the Windows Runtime notifications (Windows.UI.Notifications) under Mono: no toast is ever shown here.
using System.Collections.Generic;

namespace Windows.UI.Notifications
{
    public sealed class NotificationVisual
    {
        private readonly IReadOnlyList<NotificationBinding> bindings;

        internal NotificationVisual(IReadOnlyList<NotificationBinding> bindings)
        {
            this.bindings = bindings;
        }

        /// <summary>Null when no binding has the template name.</summary>
        public NotificationBinding GetBinding(string templateName)
        {
            foreach (var binding in bindings) if (binding.Template == templateName) return binding;
            return null;
        }
    }
}
