// Stand-in for the Windows Runtime notification listener (Windows.UI.Notifications.Management) under Mono: access is not allowed and there are no toasts.
using System.Collections.Generic;
using Windows.Foundation;

namespace Windows.UI.Notifications.Management
{
    public sealed class UserNotificationListener
    {
        private UserNotificationListener()
        {
        }

        public static UserNotificationListener Current { get; } = new UserNotificationListener();

        /// <summary>No user can grant notification access here.</summary>
        public UserNotificationListenerAccessStatus GetAccessStatus()
        {
            return UserNotificationListenerAccessStatus.Denied;
        }

        /// <summary>No toast is shown here, so there is none of any kind.</summary>
        public IAsyncOperation<IReadOnlyList<UserNotification>> GetNotificationsAsync(NotificationKinds kinds)
        {
            return new AsyncOperation<IReadOnlyList<UserNotification>>(() => new List<UserNotification>().AsReadOnly());
        }
    }
}
