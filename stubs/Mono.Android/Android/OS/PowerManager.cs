// Stand-in of Android.OS.PowerManager: a wake lock is held once acquired; the app is not
// exempt from battery optimisation until the person says so.
namespace Android.OS
{
    public enum WakeLockFlags
    {
        Partial = 1,
        Full = 26,
    }

    public class PowerManager : Java.Lang.Object
    {
        public static bool IgnoringBatteryOptimizations { get; set; }

        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock();

        public bool IsIgnoringBatteryOptimizations(string packageName) => IgnoringBatteryOptimizations;

        public class WakeLock : Java.Lang.Object
        {
            public bool IsHeld { get; private set; }

            public void Acquire() => IsHeld = true;

            public void SetReferenceCounted(bool value) { }
        }
    }
}
