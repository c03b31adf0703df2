// Stand-in phone: the notification shade. Posted notifications are recorded in order; the
// shade holds the ones not cancelled, and tapping one or its action sends its pending intent.
using System.Collections.Generic;
using System.Linq;
using Android.App;

namespace StandIn
{
    public static partial class Phone
    {
        /// <summary>Every notification posted, in order.</summary>
        public static readonly List<Notification> Notifications = new List<Notification>();

        /// <summary>The notifications in the shade now, by id.</summary>
        public static readonly Dictionary<int, Notification> Shade = new Dictionary<int, Notification>();

        public static readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();

        internal static void PostNotification(int id, Notification notification)
        {
            notification.Id = id;
            lock (Notifications)
            {
                Notifications.Add(notification);
                Shade[id] = notification;
            }
        }

        internal static void CancelNotification(int? id)
        {
            lock (Notifications)
            {
                if (id == null) Shade.Clear();
                else Shade.Remove(id.Value);
            }
        }

        /// <summary>Taps the notification (action null) or one of its actions, by title.</summary>
        public static void TapNotification(int id, string action = null)
        {
            var n = Shade[id];
            var intent = action == null ? n.ContentIntent : n.Actions.First(a => a.Title == action).Intent;
            if (n.AutoCancel && action == null)
                CancelNotification(id);
            intent?.Send();
        }
    }
}
