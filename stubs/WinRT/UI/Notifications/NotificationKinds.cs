// Stand-in for the Windows Runtime notifications (Windows.UI.Notifications) under Mono: no toast is ever shown here.
using System;

namespace Windows.UI.Notifications
{
    [Flags]
    public enum NotificationKinds
    {
        Unknown = 0,
        Toast = 1
    }
}
