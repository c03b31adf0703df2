// Stand-in of Android.OS.Build: the stand-in phone runs Android 10 (API 29).
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
        R = 30,
    }

    public static class Build
    {
        public static string Manufacturer => "StandIn";
        public static string Model => "AlvaVel stand-in phone";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
            public static string Release => "10";
        }
    }
}
