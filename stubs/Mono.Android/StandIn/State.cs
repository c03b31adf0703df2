// Stand-in phone: its state (lock screen, permissions) and the system services it hands out.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace StandIn
{
    public static partial class Phone
    {
        /// <summary>The lock screen is shown.</summary>
        public static bool Locked { get; set; }

        /// <summary>The lock screen has a PIN/pattern/password (as set at boot).</summary>
        public static bool LockSecure { get; set; }

        /// <summary>Permissions the person denies; every other one is granted.</summary>
        public static readonly HashSet<string> Denied = new HashSet<string>();

        /// <summary>Every permission the app asked the person for, in order.</summary>
        public static readonly List<string> PermissionRequests = new List<string>();

        static readonly Dictionary<string, Java.Lang.Object> systemServices = new Dictionary<string, Java.Lang.Object>();

        /// <summary>Makes the system service of each name (Context.GetSystemService), once per boot.</summary>
        static readonly Dictionary<string, Func<Java.Lang.Object>> systemServiceFactories = new Dictionary<string, Func<Java.Lang.Object>>
        {
            [Context.ActivityService] = () => new ActivityManager(),
            [Context.AlarmService] = () => new AlarmManager(),
            [Context.JobSchedulerService] = () => new Android.App.Job.JobScheduler(),
            [Context.KeyguardService] = () => new KeyguardManager(),
            [Context.NotificationService] = () => NotificationManager.FromContext(null),
            [Context.PowerService] = () => new Android.OS.PowerManager(),
            [Context.BluetoothService] = () => new Android.Bluetooth.BluetoothManager(),
            [Context.LocationService] = () => new Android.Locations.LocationManager(),
            [Context.SensorService] = () => new Android.Hardware.SensorManager(),
            [Context.TelephonyService] = () => new Android.Telephony.TelephonyManager(),
            [Context.AudioService] = () => new Android.Media.AudioManager(),
        };

        internal static Java.Lang.Object SystemService(string name)
        {
            lock (systemServices)
            {
                if (!systemServices.TryGetValue(name, out var service) && systemServiceFactories.TryGetValue(name, out var make))
                    systemServices[name] = service = make();
                return service;
            }
        }

        /// <summary>Runs JobIntentService work in its service, on a worker thread; a plain service the job scheduler only creates and binds.</summary>
        internal static void EnqueueWork(Intent work)
        {
            ServiceCalls.Add(("work", work));
            Task.Run(() =>
            {
                Service service = null;
                OnMain(() => service = Running(work.ComponentType, work));
                // A service that is no JobIntentService is only bound by the job, as on a phone.
                if (service is AndroidX.Core.App.JobIntentService jobIntentService)
                    jobIntentService.HandleWork(work);
                else
                    OnMain(() => service.OnBind(work));
            });
        }

        static void ResetState()
        {
            Locked = false;
            LockSecure = true;
            Denied.Clear();
            PermissionRequests.Clear();
            lock (systemServices) systemServices.Clear();
        }
    }
}
