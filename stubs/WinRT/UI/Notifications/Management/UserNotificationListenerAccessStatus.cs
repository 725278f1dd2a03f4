// Stand-in for the Windows Runtime notification listener (Windows.UI.Notifications.Management) under Mono: access is not allowed and there are no toasts.
namespace Windows.UI.Notifications.Management
{
    public enum UserNotificationListenerAccessStatus
    {
        Unspecified,
        Allowed,
        Denied
    }
}
