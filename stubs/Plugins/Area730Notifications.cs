// Stands in for the Area730 Android local notifications plugin (AndroidNotifications, NotificationBuilder). There is no
// device: the notifications are kept in a list (and logged), a scheduled one counts as shown in the status bar once its delay has
// passed, cancelNotification removes one by id, and clearAll removes those already shown, as on the device.
using System;
using System.Collections.Generic;

namespace Area730.Notifications
{
    public class NotificationInstance
    {
        public int id;
        public string title;
        public string body;
        public TimeSpan delay;
        public DateTime scheduledAt;

        public DateTime dueAt
        {
            get { return scheduledAt + delay; }
        }

        internal NotificationInstance Copy()
        {
            return (NotificationInstance)MemberwiseClone();
        }
    }

    // With no status bar, how a notification looks and alerts (defaults, ticker, icons, ...) is not kept.
    public class NotificationBuilder
    {
        private readonly NotificationInstance _instance = new NotificationInstance();

        public NotificationBuilder(int id, string title, string body)
        {
            _instance.id = id;
            _instance.title = title;
            _instance.body = body;
        }

        public NotificationBuilder setDefaults(int defaults)
        {
            return this;
        }

        public NotificationBuilder setAlertOnlyOnce(bool alertOnlyOnce)
        {
            return this;
        }

        public NotificationBuilder setAutoCancel(bool autoCancel)
        {
            return this;
        }

        public NotificationBuilder setDelay(TimeSpan delay)
        {
            _instance.delay = delay;
            return this;
        }

        public NotificationBuilder setTicker(string ticker)
        {
            return this;
        }

        public NotificationBuilder setLargeIcon(string largeIcon)
        {
            return this;
        }

        public NotificationBuilder setSmallIcon(string smallIcon)
        {
            return this;
        }

        public NotificationInstance build()
        {
            return _instance.Copy();
        }
    }

    public class AndroidNotifications
    {
        private static readonly List<NotificationInstance> notifications = new List<NotificationInstance>();
        private static int run;

        /// <summary>
        /// An engine reset stands for a fresh device in tests, so what an earlier run scheduled is dropped.
        /// </summary>
        private static List<NotificationInstance> Current()
        {
            if (run != UnityEngine.EngineLoop.ResetCount)
            {
                notifications.Clear();
                run = UnityEngine.EngineLoop.ResetCount;
            }
            return notifications;
        }

        /// <summary>
        /// The notifications scheduled or shown now, in the order they were scheduled; read-only, for tests.
        /// </summary>
        public static IReadOnlyList<NotificationInstance> Scheduled
        {
            get { return Current().AsReadOnly(); }
        }

        /// <summary>
        /// A notification with the id of one already kept replaces it, as the alarm for that id is replaced.
        /// </summary>
        public static void scheduleNotification(NotificationInstance notification)
        {
            Current().RemoveAll(n => n.id == notification.id);
            notification.scheduledAt = DateTime.Now;
            notifications.Add(notification);
            UnityEngine.Debug.Log("[AndroidNotifications] Scheduled " + notification.id + " in " + notification.delay.ToString(@"d\.hh\:mm") + ": " + notification.body);
        }

        public static void cancelNotification(int id)
        {
            if (Current().RemoveAll(n => n.id == id) > 0)
            {
                UnityEngine.Debug.Log("[AndroidNotifications] Cancelled " + id);
            }
        }

        public static void clearAll()
        {
            DateTime now = DateTime.Now;
            Current().RemoveAll(n => n.dueAt <= now);
        }
    }
}
