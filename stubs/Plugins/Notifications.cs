// Stand-in for the Simple Android Notifications plug-in: no device to notify; the scheduled notifications
// are kept, with their due time, in NotificationManager.Scheduled where the host can list them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }

    public class ScheduledNotification
    {
        public int Id;
        public DateTime Due;
        public string Title, Message;
    }

    public static class NotificationManager
    {
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();
        static int s_NextId;

        public static int Send(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            Scheduled.Add(new ScheduledNotification { Id = ++s_NextId, Due = DateTime.Now + delay, Title = title, Message = message });
            return s_NextId;
        }

        public static void CancelAll() { Scheduled.Clear(); }
    }
}
