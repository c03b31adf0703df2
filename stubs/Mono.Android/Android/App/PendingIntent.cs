// Stand-in of Android.App.PendingIntent: an intent kept to be sent later (by a notification,
// an alarm); Send starts the activity or service, or sends the broadcast, it was made for. Two of
// the same kind and request code, with intents equal by Intent.FilterEquals, are the same one.
using System;
using Android.Content;

namespace Android.App
{
    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 1073741824,
        UpdateCurrent = 134217728,
    }

    public class PendingIntent : Java.Lang.Object
    {
        enum Kind { Activity, Service, Broadcast }

        readonly Kind kind;
        readonly int requestCode;

        PendingIntent(Kind kind, int requestCode, Intent intent)
        {
            this.kind = kind;
            this.requestCode = requestCode;
            Intent = intent;
        }

        public Intent Intent { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(Kind.Activity, requestCode, intent);

        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(Kind.Service, requestCode, intent);

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(Kind.Broadcast, requestCode, intent);

        public override bool Equals(object obj) => obj is PendingIntent other && other.kind == kind && other.requestCode == requestCode && other.Intent.FilterEquals(Intent);

        public override int GetHashCode() => HashCode.Combine(kind, requestCode, Intent.Action, Intent.ComponentType);

        public void Send() => Send(Application.Context, 0, null);

        /// <summary>Sends the intent, with the extras of fillIn (e.g. a RemoteInput reply) added.</summary>
        public void Send(Context context, int code, Intent fillIn)
        {
            if (fillIn != null)
                foreach (var kv in fillIn.Extras.Values)
                    Intent.Extras.Values[kv.Key] = kv.Value;
            switch (kind)
            {
                case Kind.Activity: Application.Context.StartActivity(Intent); break;
                case Kind.Service: Application.Context.StartService(Intent); break;
                default: Application.Context.SendBroadcast(Intent); break;
            }
        }
    }
}
