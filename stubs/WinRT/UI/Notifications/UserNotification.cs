// Stand-in for the Windows Runtime notifications (Windows.UI.Notifications) under Mono: no toast is ever shown here.
using System;
using Windows.ApplicationModel;

namespace Windows.UI.Notifications
{
    public sealed class UserNotification
    {
        internal UserNotification(uint id, DateTimeOffset creationTime, AppInfo appInfo, Notification notification)
        {
            Id = id;
            CreationTime = creationTime;
            AppInfo = appInfo;
            Notification = notification;
        }

        public uint Id { get; }
        public DateTimeOffset CreationTime { get; }
        public AppInfo AppInfo { get; }
        public Notification Notification { get; }
    }
}
