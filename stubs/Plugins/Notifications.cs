// Stand-in for the Simple Android Notifications plug-in: no device to notify; the scheduled notifications
// are kept, with their due time, in NotificationManager.Scheduled where the host can list them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell }

    public class ScheduledNotification
    {
        public DateTime Due;
        public string Title, Message;
    }

    public static class NotificationManager
    {
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        public static void Send(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            Scheduled.Add(new ScheduledNotification { Due = DateTime.Now + delay, Title = title, Message = message });
        }

        public static void CancelAll() { Scheduled.Clear(); }
    }
}
