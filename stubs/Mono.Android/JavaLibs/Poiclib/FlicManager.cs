// Stand-in of poiclib's Java side, io/flic/poiclib/FlicManager and FlicScanWizard: the manager of
// the Flic v1 buttons the app talks to directly over Bluetooth. The scan wizard pairs and connects
// the first new button near the phone (StandIn.Phone.FlicV1) and reports through its Callback.
using System.Linq;
using StandIn;

namespace JavaLibs.io.flic.poiclib
{
    public class FlicManager
    {
        static readonly FlicManager manager = new FlicManager();

        public static void init(object appContext, string appId, string appSecret)
        {
        }

        public static FlicManager getManager() => manager;

        public FlicScanWizard getScanWizard() => new FlicScanWizard();
    }

    public class FlicScanWizard
    {
        const string Wizard = "(Lio/flic/poiclib/FlicScanWizard;";
        const int NoButtonsFoundDuringScan = 2;

        public void start(object callback)
        {
            var button = (FlicButton)Phone.FlicV1.InRange.FirstOrDefault(b => !b.Paired);
            if (button == null)
            {
                Jvm.Call(callback, "onFailed", Wizard + "I)V", this, NoButtonsFoundDuringScan);
                return;
            }
            button.Paired = true;
            button.connect();
            Jvm.Call(callback, "onCompleted", Wizard + "Lio/flic/poiclib/FlicButton;)V", this, button);
        }

        /// <summary>The base class of the app's scan callbacks, doing nothing.</summary>
        public class Callback
        {
            public void onBLEConnected(object wizard, string bdAddr) { }
            public void onCompleted(object wizard, object button) { }
            public void onDiscovered(object wizard, string bdAddr, int rssi, bool isPrivateMode, int revision) { }
            public void onFailed(object wizard, int flicScanWizardErrorCode) { }
            public void shouldIgnoreOrAcceptButton(object wizard, string bdAddr, object acceptCallback) { }
        }
    }
}
