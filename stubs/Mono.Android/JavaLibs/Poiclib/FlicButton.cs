// Stand-in of poiclib's Java side, io/flic/poiclib/FlicButton: a Flic v1 button near the phone
// (StandIn.Phone.FlicV1) with its event listeners. A press tells down, then up (its timeDiff the
// ms it was held), then a click or (from a second on) a hold.
using System.Threading;
using StandIn;

namespace JavaLibs.io.flic.poiclib
{
    public class FlicButton : NearbyFlicButton
    {
        const string Self = "(Lio/flic/poiclib/FlicButton;";
        const string Event = Self + "ZIZZ)V";
        const int HoldMs = 1000;

        public FlicButton(string bdAddr) : base(bdAddr)
        {
        }

        public string getBdAddr() => Address;

        public void connect() => Connect();

        public void addEventListener(object listener) => Listeners.Add(listener);

        public void removeEventListener(object listener) => Listeners.Remove(listener);

        protected override void OnConnected()
        {
            Tell("onConnect", Self + ")V", this);
            Tell("onReady", Self + ")V", this);
        }

        protected override void OnDisconnected() => Tell("onDisconnect", Self + "IZ)V", this, 0, true);

        protected override void OnPressed(int ms)
        {
            bool hold = ms >= HoldMs;
            Tell("onButtonUpOrDown", Event, this, false, 0, false, true);
            Thread.Sleep(ms);
            Tell("onButtonUpOrDown", Event, this, false, ms, true, false);
            Tell("onButtonClickOrHold", Event, this, false, 0, !hold, hold);
            if (!hold)
                Tell("onButtonSingleOrDoubleClick", Event, this, false, 0, true, false);
            Tell("onButtonSingleOrDoubleClickOrHold", Self + "ZIZZZ)V", this, false, 0, !hold, false, hold);
        }
    }
}
