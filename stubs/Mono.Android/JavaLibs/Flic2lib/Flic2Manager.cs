// Stand-in of flic2lib's Java side, alvavel/telrivio/eu/flic2lib/Flic2Manager: the manager of
// the Flic 2 buttons paired with the app. A scan pairs and connects the first new button near the
// phone (StandIn.Phone.Flic2) and reports, after the call, through the app's Flic2ScanCallback.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace JavaLibs.alvavel.telrivio.eu.flic2lib
{
    public class Flic2Manager
    {
        const string Button = "Lalvavel/telrivio/eu/flic2lib/Flic2Button;";
        const int ResultSuccess = 0, ResultFailedNoNewButtonsFound = 4;
        static readonly Flic2Manager instance = new Flic2Manager();

        public static void init(object context, object handler)
        {
        }

        public static Flic2Manager initAndGetInstance(object context, object handler) => instance;

        public static Flic2Manager getInstance() => instance;

        public List<object> getButtons() => Phone.Flic2.All.Where(b => b.Paired).ToList<object>();

        /// <summary>Scans from the manager's (main) thread after the call, as the library does.</summary>
        public void startScan(object callback) => Phone.Post(() => Scan(callback));

        void Scan(object callback)
        {
            foreach (var paired in Phone.Flic2.InRange.Where(b => b.Paired))
                Jvm.Call(callback, "onDiscoveredAlreadyPairedButton", "(" + Button + ")V", paired);
            var button = (Flic2Button)Phone.Flic2.InRange.FirstOrDefault(b => !b.Paired);
            if (button == null)
            {
                Jvm.Call(callback, "onComplete", "(II" + Button + ")V", ResultFailedNoNewButtonsFound, 0, null);
                return;
            }
            Jvm.Call(callback, "onDiscovered", "(Ljava/lang/String;)V", button.getBdAddr());
            button.Paired = true;
            button.connect();
            Jvm.Call(callback, "onConnected", "()V");
            Jvm.Call(callback, "onComplete", "(II" + Button + ")V", ResultSuccess, 0, button);
        }

        public void stopScan()
        {
        }
    }
}
