// Stand-in of Android.App.ActivityManager and KeyguardManager: the app's running services, and
// the lock screen's state on the phone (StandIn.Phone.Locked / LockSecure).
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App
{
    public class ActivityManager : Java.Lang.Object
    {
        /// <summary>Like Android 8 and later, only the app's own running services.</summary>
        public IList<RunningServiceInfo> GetRunningServices(int maxNum) =>
            StandIn.Phone.Services.Take(maxNum).Select(s => new RunningServiceInfo { Service = new ComponentName(s, s.GetType()) }).ToList();

        public class RunningServiceInfo : Java.Lang.Object
        {
            public ComponentName Service { get; internal set; }
        }

        public class RunningAppProcessInfo : Java.Lang.Object
        {
        }
    }

    public class KeyguardManager : Java.Lang.Object
    {
        public bool IsDeviceLocked => StandIn.Phone.Locked;

        public bool IsKeyguardSecure => StandIn.Phone.LockSecure;

        /// <summary>The phone's screen that asks the person for the lock's credential.</summary>
        public Intent CreateConfirmDeviceCredentialIntent(string title, string description) =>
            StandIn.Phone.LockSecure ? new Intent(StandIn.Phone.ConfirmCredentialAction) : null;
    }
}
