// Stand-in of the Flic app (the Flic v1 buttons' own app on the phone) that IO.Telrivo.Lib
// talks to: it knows the phone's stand-in v1 buttons, lends one to the app through its grab
// screen, and broadcasts the events of the buttons the app listens to as io.flic.FLICLIB_EVENT.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using IO.Telrivo.Lib;

namespace StandIn
{
    public static class FlicApp
    {
        internal const string ButtonExtra = "button";
        static readonly List<string> buttons = new List<string>();
        static readonly Dictionary<string, int> listened = new Dictionary<string, int>();

        public static bool Installed { get; set; } = true;

        /// <summary>Adds a stand-in v1 button (by its Bluetooth address) that the grab screen can find; with
        /// flags (FlicBroadcastFlags), one the app grabbed before and listens to for those events.</summary>
        public static void AddButton(string address, int grabbedFlags = 0)
        {
            buttons.Add(address);
            if (grabbedFlags != 0)
                Listen(address, grabbedFlags);
        }

        internal static void Listen(string address, int flags) => listened[address] = flags;

        /// <summary>Presses the button for ms milliseconds: down, up, then a single click.</summary>
        public static void Press(string address, int ms)
        {
            Send(address, FlicBroadcastFlags.UpOrDown, i => i.PutExtra("isUp", false));
            Thread.Sleep(ms);
            Send(address, FlicBroadcastFlags.UpOrDown, i => i.PutExtra("isUp", true).PutExtra("timeDiff", ms));
            Send(address, FlicBroadcastFlags.SingleOrDoubleClick, i => i.PutExtra("isSingleClick", true));
        }

        /// <summary>Removes the button from the Flic app; a listening app is told.</summary>
        public static void Remove(string address)
        {
            Send(address, FlicBroadcastFlags.Removed, i => i);
            buttons.Remove(address);
            listened.Remove(address);
        }

        static void Send(string address, int kind, System.Func<Intent, Intent> extras)
        {
            if (listened.TryGetValue(address, out var flags) && (flags & kind) != 0)
                Phone.SendBroadcast(extras(new Intent(FlicBroadcastReceiver.Action).PutExtra(ButtonExtra, address).PutExtra("event", kind)));
        }

        internal static void Reset()
        {
            Installed = true;
            buttons.Clear();
            listened.Clear();
        }

        /// <summary>The Flic app's grab screen: hands the first button not yet lent to the app back as its result.</summary>
        internal class GrabActivity : Activity
        {
            protected override void OnCreate(Bundle savedInstanceState)
            {
                var free = buttons.FirstOrDefault(b => !listened.ContainsKey(b));
                if (free != null)
                    SetResult(Result.Ok, new Intent().PutExtra(ButtonExtra, free));
                Finish();
            }
        }
    }
}
