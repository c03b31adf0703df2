// Stand-in of Firebase.Messaging: topic subscriptions (recorded in StandIn.Phone.PushTopics), the
// messaging service the phone hands each push to (StandIn.Phone.Push), and the pushed message.
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public class FirebaseMessaging : Java.Lang.Object
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public Android.Gms.Tasks.Task SubscribeToTopic(string topic)
        {
            StandIn.Phone.SubscribeTopic(topic, true);
            return Android.Gms.Tasks.Task.FromResult(null);
        }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification notification;

        internal RemoteMessage(string from, IDictionary<string, string> data, string title, string body)
        {
            From = from;
            Data = data;
            MessageId = System.Guid.NewGuid().ToString("N");
            SentTime = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            if (title != null || body != null)
                notification = new Notification(title, body);
        }

        public IDictionary<string, string> Data { get; }

        public string From { get; }

        public string MessageId { get; }

        public long SentTime { get; }

        /// <summary>The notification part, or null for a data-only push.</summary>
        public Notification GetNotification() => notification;

        public class Notification : Java.Lang.Object
        {
            internal Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }

            public string Body { get; }
        }
    }

    public class FirebaseMessagingService : Android.App.Service
    {
        public override Android.OS.IBinder OnBind(Android.Content.Intent intent) => null;

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }
}
