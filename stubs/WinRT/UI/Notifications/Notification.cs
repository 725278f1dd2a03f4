// Stand-in for the Windows Runtime notifications (Windows.UI.Notifications) under Mono: no toast is ever shown here.
namespace Windows.UI.Notifications
{
    public sealed class Notification
    {
        public NotificationVisual Visual { get; set; }
    }
}
