// Stand-in for the Android notifications plugin (not the plugin): the phone is a list of scheduled
// notifications, and each call prints one line.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Skull }

    public enum NotificationExecuteMode { Exact }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public int[] Vibration;
        public bool Light;
        public int LightOnMs;
        public int LightOffMs;
        public Color LightColor;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
        public NotificationExecuteMode ExecuteMode;
        public bool Repeat;
        public TimeSpan RepeatInterval;
    }

    public static class NotificationIdHandler
    {
        static int last;

        public static int GetNotificationId() => ++last;
    }

    public static class NotificationManager
    {
        /// <summary>What the phone would show, in the order it was sent.</summary>
        public static readonly List<NotificationParams> scheduled = new List<NotificationParams>();

        public static void SendCustom(NotificationParams notificationParams)
        {
            scheduled.Add(notificationParams);
            var p = notificationParams;
            Debug.Log($"Notification: \"{p.Title}\" \"{p.Message}\" in {p.Delay}" + (p.Repeat ? $", every {p.RepeatInterval}" : ""));
        }

        public static void CancelAll()
        {
            scheduled.Clear();
            Debug.Log("Notifications: all cancelled");
        }
    }
}
