// Stand-in of Android.Util.Log: each line goes to the phone's logcat (StandIn.Phone.Logcat).
namespace Android.Util
{
    public static class Log
    {
        static int Write(string level, string tag, string msg)
        {
            StandIn.Phone.Logcat.Enqueue(level + "/" + tag + ": " + msg);
            return 0;
        }

        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Debug(string tag, string format, params object[] args) => Write("D", tag, string.Format(format, args));
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
    }
}
