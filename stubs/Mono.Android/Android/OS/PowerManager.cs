// Stand-in of Android.OS.PowerManager: a wake lock is held from its acquires to as many releases
// (one when it is not reference counted); the app is not exempt from battery optimisation until
// the person says so.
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
            int count;
            bool referenceCounted = true;

            public bool IsHeld => count > 0;

            public void Acquire() => count = referenceCounted ? count + 1 : 1;

            /// <summary>As on a phone, releasing a reference-counted lock more often than it was acquired throws.</summary>
            public void Release()
            {
                if (referenceCounted && count == 0)
                    throw new Java.Lang.RuntimeException("WakeLock under-locked");
                count = referenceCounted ? count - 1 : 0;
            }

            public void SetReferenceCounted(bool value) => referenceCounted = value;
        }
    }
}
