// Stand-in phone: the system's inputs to the app's background parts (power plugged or unplugged,
// boot completed, the quick-settings tile's click, a reply typed into a notification action) and
// what the system holds for the app (jobs and alarms due, registered receivers, sensor listeners).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace StandIn
{
    public static partial class Phone
    {
        /// <summary>The charger is plugged in (true) or out: ACTION_POWER_CONNECTED / _DISCONNECTED.</summary>
        public static void Power(bool connected) =>
            SendBroadcast(new Intent(connected ? Intent.ActionPowerConnected : Intent.ActionPowerDisconnected));

        /// <summary>What falls due on the phone's clock: "job ID SERVICE at S s" and "alarm TARGET at S s [every S s]".</summary>
        public static List<string> Scheduled()
        {
            var list = new List<string>();
            lock (jobs)
                list.AddRange(jobs.Values.Select(j => "job " + j.Job.Id + " " + j.Job.Service.Type?.Name + " at " + j.Due / 1000 + " s"));
            lock (alarms)
                list.AddRange(alarms.Select(a => "alarm " + ((a.Key as PendingIntent)?.Intent.ComponentType?.Name ?? (a.Key as PendingIntent)?.Intent.Action)
                    + " at " + a.Due / 1000 + " s" + (a.Interval > 0 ? " every " + a.Interval / 1000 + " s" : "")));
            return list;
        }

        /// <summary>How many receivers the app has registered for the action.</summary>
        public static int Registered(string action)
        {
            lock (registered)
                return registered.Count(r => r.Filter.Actions.Contains(action));
        }

        /// <summary>How many listeners the app holds on the sensor type.</summary>
        public static int SensorListeners(Android.Hardware.SensorType type)
        {
            lock (Android.Hardware.SensorManager.Registered)
                return Android.Hardware.SensorManager.Registered.Count(r => r.Sensor.Type == type);
        }

        /// <summary>The phone has (re)started: BOOT_COMPLETED.</summary>
        public static void BootCompleted() => SendBroadcast(new Intent(Intent.ActionBootCompleted));

        /// <summary>The person opens the quick settings and taps the app's tile: the system binds its
        /// TileService, which starts listening, gets the click, and stops listening as the shade closes.</summary>
        public static void TileClick()
        {
            var type = AppTypes.FirstOrDefault(t => typeof(Android.Service.QuickSettings.TileService).IsAssignableFrom(t) && !t.IsAbstract)
                ?? throw new InvalidOperationException("The app has no quick-settings tile");
            var intent = new Intent("android.service.quicksettings.action.QS_TILE") { ComponentType = type };
            OnMain(() =>
            {
                var tile = (Android.Service.QuickSettings.TileService)Running(type, intent);
                tile.OnBind(intent);
                tile.OnStartListening();
                tile.OnClick();
                tile.OnStopListening();
            });
        }

        /// <summary>Taps an action of the notification id in the shade, with text (unless null) typed
        /// into each of its RemoteInputs (as on a watch or in the shade).</summary>
        public static void ReplyNotification(int id, string action, string text)
        {
            Notification.Action a;
            lock (Notifications)
                a = Shade[id].Actions.First(x => x.Title == action);
            Intent fillIn = null;
            if (text != null)
            {
                var results = new Android.OS.Bundle();
                foreach (var input in a.RemoteInputs)
                    results.PutString(input.ResultKey, text);
                fillIn = new Intent();
                fillIn.Extras.Values[RemoteInput.RemoteInputResults] = results;
            }
            a.Intent.Send(Application.Context, 0, fillIn);
        }
    }
}
