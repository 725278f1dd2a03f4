// Stand-in for the Windows Runtime notifications (Windows.UI.Notifications) under Mono: no toast is ever shown here.
namespace Windows.UI.Notifications
{
    public sealed class AdaptiveNotificationText
    {
        public string Text { get; set; }
    }
}
