// Stand-in phone: the activity stack and the delivery of broadcasts to the app's receivers.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace StandIn
{
    public static partial class Phone
    {
        static readonly List<Activity> activities = new List<Activity>();

        /// <summary>The activity stack, the top (visible) one last.</summary>
        public static IReadOnlyList<Activity> Activities => activities;

        /// <summary>Every broadcast sent, in order.</summary>
        public static readonly List<Intent> Broadcasts = new List<Intent>();

        /// <summary>Intents the app started that no activity of its own answers (calls, settings, share, web).</summary>
        public static readonly List<Intent> ExternalActivities = new List<Intent>();

        internal static void StartActivity(Intent intent, Activity caller, int requestCode)
        {
            if (intent.ComponentType == null)
            {
                ExternalActivities.Add(intent);
                if (caller != null && requestCode >= 0)
                    ExternalRequest(intent, caller, requestCode);
                return;
            }
            OnMain(() => Launch(intent, caller, requestCode));
        }

        static void Launch(Intent intent, Activity caller, int requestCode)
        {
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType, true);
            activity.Intent = intent;
            activity.Caller = requestCode >= 0 ? caller : null;
            activity.RequestCode = requestCode;
            activities.LastOrDefault()?.Pause();
            activities.Add(activity);
            activity.Create();
            if (!activity.IsFinishing)
                activity.Resume();
        }

        internal static void FinishActivity(Activity activity) => OnMain(() =>
        {
            bool wasTop = activities.LastOrDefault() == activity;
            activities.Remove(activity);
            activity.Pause();
            activity.Destroy();
            activity.DeliverResult();
            if (wasTop)
                activities.LastOrDefault()?.Resume();
        });

        static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> registered = new List<(BroadcastReceiver, IntentFilter)>();

        internal static void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (registered) registered.Add((receiver, filter));
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (registered) registered.RemoveAll(r => r.Receiver == receiver);
        }

        /// <summary>Delivers the intent to every receiver registered for its action and every one the app declares for it.</summary>
        public static void SendBroadcast(Intent intent)
        {
            Broadcasts.Add(intent);
            if (intent.ComponentType != null)
            {
                OnMain(() => ((BroadcastReceiver)Activator.CreateInstance(intent.ComponentType, true)).OnReceive(Application.Context, intent));
                return;
            }
            List<BroadcastReceiver> live;
            lock (registered) live = registered.Where(r => r.Filter.Actions.Contains(intent.Action)).Select(r => r.Receiver).ToList();
            foreach (var receiver in live)
                OnMain(() => receiver.OnReceive(Application.Context, intent));
            var receivers = AppTypes
                .Where(t => !t.IsAbstract && typeof(BroadcastReceiver).IsAssignableFrom(t)
                    && t.IsDefined(typeof(BroadcastReceiverAttribute), false)
                    && t.GetCustomAttributes(typeof(IntentFilterAttribute), false).Cast<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)));
            foreach (var type in receivers)
                OnMain(() => ((BroadcastReceiver)Activator.CreateInstance(type, true)).OnReceive(Application.Context, intent));
        }
    }
}
