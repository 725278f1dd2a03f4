// Stand-in for the Windows Runtime notifications (Windows.UI.Notifications) under Mono: no toast is ever shown here.
using System.Collections.Generic;

namespace Windows.UI.Notifications
{
    public sealed class NotificationBinding
    {
        private readonly IReadOnlyList<AdaptiveNotificationText> texts;

        internal NotificationBinding(string template, IReadOnlyList<AdaptiveNotificationText> texts)
        {
            Template = template;
            this.texts = texts;
        }

        public string Template { get; }

        public IReadOnlyList<AdaptiveNotificationText> GetTextElements()
        {
            return texts;
        }
    }
}
