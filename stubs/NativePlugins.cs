// Stand-in for the VoxelBusters native plug-ins' notification service (VoxelBusters.NativePlugins):
// the device keeps the scheduled list and writes each schedule and cancel.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    [Flags]
    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    public enum eNotificationRepeatInterval { NONE, DAY, WEEK }

    public class CrossPlatformNotification
    {
        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public iOSSpecificProperties iOSProperties { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }

        public class iOSSpecificProperties
        {
            public bool HasAction { get; set; }
            public int BadgeCount { get; set; }
        }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }
            public string TickerText { get; set; }
            public int BadgeCount { get; set; }
        }
    }

    public class NotificationService
    {
        public delegate void ReceivedNotificationResponse(CrossPlatformNotification notification);

        public static event ReceivedNotificationResponse DidLaunchWithLocalNotificationEvent;
        public static event ReceivedNotificationResponse DidReceiveLocalNotificationEvent;

        public List<CrossPlatformNotification> ScheduledNotifications { get; } = new List<CrossPlatformNotification>();
        /// <summary>
        /// Only logs here, while the plugin asks the device for permission to show these
        /// notification types.
        /// </summary>
        public void RegisterNotificationTypes(NotificationType types)
        {
            Debug.Log("notifications: permission asked for " + types);
        }

        public string ScheduleLocalNotification(CrossPlatformNotification notification)
        {
            ScheduledNotifications.Add(notification);
            Debug.Log($"notifications: scheduled \"{notification.AlertBody}\" for {notification.FireDate:u}");
            return ScheduledNotifications.Count.ToString();
        }

        /// <summary>
        /// Only logs here, while the plugin removes delivered notifications from the device.
        /// </summary>
        public void ClearNotifications()
        {
            Debug.Log("notifications: delivered cleared");
        }

        public void CancelAllLocalNotification()
        {
            foreach (var notification in ScheduledNotifications)
                Debug.Log($"notifications: cancelled \"{notification.AlertBody}\" for {notification.FireDate:u}");
            ScheduledNotifications.Clear();
        }
    }

    public static class NPBinding
    {
        static NotificationService notificationService;
        public static NotificationService NotificationService => notificationService ??= new NotificationService();
    }
}
