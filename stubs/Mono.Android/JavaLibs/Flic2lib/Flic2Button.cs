// Stand-in of flic2lib's Java side, alvavel/telrivio/eu/flic2lib/Flic2Button and BatteryLevel: a
// Flic 2 button near the phone (StandIn.Phone.Flic2) with its listeners, battery voltage and ready
// timestamp. A press tells down, then up (and a click, or past a second a hold); the timestamps
// (ms of the phone's uptime) carry how long it was held.
using System;
using System.Threading;
using StandIn;

namespace JavaLibs.alvavel.telrivio.eu.flic2lib
{
    public class Flic2Button : NearbyFlicButton
    {
        const string Self = "(Lalvavel/telrivio/eu/flic2lib/Flic2Button;";
        const string Event = Self + "ZZJZZ)V";
        const int HoldMs = 1000;
        long readyTimestamp;

        public Flic2Button(string bdAddr) : base(bdAddr)
        {
        }

        public string getBdAddr() => Address;

        public long getReadyTimestamp() => readyTimestamp;

        public BatteryLevel getLastKnownBatteryLevel() => new BatteryLevel(Voltage);

        public void addListener(object listener) => Listeners.Add(listener);

        public void connect() => Connect();

        protected override void OnConnected()
        {
            readyTimestamp = Environment.TickCount64;
            Tell("onConnect", Self + ")V", this);
            Tell("onReady", Self + "J)V", this, readyTimestamp);
        }

        protected override void OnDisconnected() => Tell("onDisconnect", Self + ")V", this);

        protected override void OnPressed(int ms)
        {
            long down = Environment.TickCount64;
            Tell("onButtonUpOrDown", Event, this, false, false, down, false, true);
            Thread.Sleep(Math.Min(ms, HoldMs));
            if (ms >= HoldMs)
            {
                Tell("onButtonClickOrHold", Event, this, false, false, down + HoldMs, false, true);
                Thread.Sleep(ms - HoldMs);
            }
            Tell("onButtonUpOrDown", Event, this, false, false, down + ms, true, false);
            if (ms < HoldMs)
                Tell("onButtonClickOrHold", Event, this, false, false, down + ms, true, false);
        }
    }

    public class BatteryLevel
    {
        readonly float voltage;

        public BatteryLevel(float voltage)
        {
            this.voltage = voltage;
        }

        public float getVoltage() => voltage;
    }
}
