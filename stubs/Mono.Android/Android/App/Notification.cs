// Stand-in of Android.App.Notification, its Builder, Action, WearableExtender and styles,
// NotificationChannel, NotificationManager and RemoteInput: a posted notification is recorded on
// the phone (StandIn.Phone.Notifications) with its channel, title, text and actions.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;

namespace Android.App
{
    public enum NotificationImportance
    {
        Low = 2,
        Default = 3,
        High = 4,
    }

    public class Notification : Java.Lang.Object
    {
        public const string CategoryAlarm = "alarm";
        public const string CategoryService = "service";
        public const string CategoryStatus = "status";
        public const string CategorySystem = "sys";

        public int Id { get; internal set; }
        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public string Category { get; internal set; }
        public bool Ongoing { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
        public PendingIntent FullScreenIntent { get; internal set; }
        public List<Action> Actions { get; } = new List<Action>();

        public override string ToString() => $"[{ChannelId}] {Title}: {Text}";

        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();

            public Builder(Context context) { }

            public Builder(Context context, string channelId)
            {
                n.ChannelId = channelId;
            }

            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetLargeIcon(Bitmap icon) => this;
            public Builder SetChannelId(string channelId) { n.ChannelId = channelId; return this; }
            public Builder SetCategory(string category) { n.Category = category; return this; }
            public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
            public Builder SetOngoing(bool ongoing) { n.Ongoing = ongoing; return this; }
            public Builder SetColor(int argb) => this;
            public Builder SetColorized(bool colorize) => this;
            public Builder SetTimeoutAfter(long durationMs) => this;
            public Builder SetStyle(Style style) => this;
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetFullScreenIntent(PendingIntent intent, bool highPriority) { n.FullScreenIntent = intent; return this; }
            public Builder Extend(WearableExtender extender) { n.Actions.AddRange(extender.Actions); return this; }
            public Notification Build() => n;
        }

        public class Action : Java.Lang.Object
        {
            public string Title { get; private set; }
            public PendingIntent Intent { get; private set; }
            public List<RemoteInput> RemoteInputs { get; } = new List<RemoteInput>();

            public override string ToString() => Title;

            public class Builder : Java.Lang.Object
            {
                readonly Action a = new Action();

                public Builder(int icon, string title, PendingIntent intent)
                {
                    a.Title = title;
                    a.Intent = intent;
                }

                public Action Build() => a;
            }
        }

        public class WearableExtender : Java.Lang.Object
        {
            internal readonly List<Action> Actions = new List<Action>();

            public WearableExtender AddAction(Action action) { Actions.Add(action); return this; }
            public WearableExtender SetHintContentIntentLaunchesActivity(bool hint) => this;
        }

        public abstract class Style : Java.Lang.Object
        {
        }

        public class BigTextStyle : Style
        {
            public BigTextStyle BigText(string text) => this;
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance)
            : this(id, name.ToString(), importance)
        {
        }

        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; set; }
        public string Description { get; set; }
        public int LightColor { get; set; }

        public void EnableLights(bool lights) { }
        public void EnableVibration(bool vibration) { }
        public void SetVibrationPattern(long[] pattern) { }
    }

    public class NotificationManager : Java.Lang.Object
    {
        static readonly NotificationManager instance = new NotificationManager();

        public static NotificationManager FromContext(Context context) => instance;

        public void CreateNotificationChannel(NotificationChannel channel) => StandIn.Phone.Channels[channel.Id] = channel;

        public void Notify(int id, Notification notification) => StandIn.Phone.PostNotification(id, notification);
    }

    /// <summary>A free-text answer a notification action asks for (e.g. on a watch).</summary>
    public class RemoteInput : Java.Lang.Object
    {
        public string ResultKey { get; private set; }
        public string Label { get; private set; }

        public static Bundle GetResultsFromIntent(Intent intent) => intent.Extras.Values.TryGetValue(RemoteInputResults, out var b) ? b as Bundle : null;

        internal const string RemoteInputResults = "android.remoteinput.resultsData";

        public class Builder : Java.Lang.Object
        {
            readonly RemoteInput r = new RemoteInput();

            public Builder(string resultKey)
            {
                r.ResultKey = resultKey;
            }

            public Builder SetLabel(string label) { r.Label = label; return this; }
            public RemoteInput Build() => r;
        }
    }
}
