// Stand-in phone: the display turning on or off and the keyguard, with the broadcasts a phone sends for them.
using Android.Content;

namespace StandIn
{
    public static partial class Phone
    {
        /// <summary>The display turns on or off: Display.State follows, and SCREEN_ON/SCREEN_OFF is broadcast.</summary>
        public static void Screen(bool on)
        {
            Android.Views.Display.ScreenState = on ? Android.Views.DisplayState.On : Android.Views.DisplayState.Off;
            SendBroadcast(new Intent(on ? Intent.ActionScreenOn : Intent.ActionScreenOff));
        }

        /// <summary>The keyguard shows (on), or the person unlocks it (off: USER_PRESENT is broadcast).</summary>
        public static void Lock(bool on)
        {
            Locked = on;
            if (!on)
                SendBroadcast(new Intent(Intent.ActionUserPresent));
        }
    }
}
