// Stand-in for the Windows Runtime notifications (Windows.UI.Notifications) under Mono: no toast is ever shown here.
namespace Windows.UI.Notifications
{
    public static class KnownNotificationBindings
    {
        /// <summary>The template name of the toast binding in the notification's visual.</summary>
        public static string ToastGeneric => "ToastGeneric";
    }
}
