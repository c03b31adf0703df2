using System.Collections.Generic;
using Alvavel.Telrivio.EU.Flic2lib;
using IO.Telrivo.Poiclib;
using StandIn;
using Xunit;

namespace AlvaVel.Tests
{
    /// <summary>The two Flic binding libraries, through their own code, on the stand-in JNI and Java sides.</summary>
    public class FlicLibraryTests : PhoneTest
    {
        class Listener : Flic2ButtonListener
        {
            public readonly List<string> Events = new List<string>();
            public readonly List<long> UpDownTimes = new List<long>();
            public Flic2Button Button;

            public override void OnButtonUpOrDown(Flic2Button button, bool wasQueued, bool lastQueued, long timestamp, bool isUp, bool isDown)
            {
                base.OnButtonUpOrDown(button, wasQueued, lastQueued, timestamp, isUp, isDown);
                Button = button;
                Events.Add(isUp ? "up" : "down");
                UpDownTimes.Add(timestamp);
            }

            public override void OnButtonClickOrHold(Flic2Button button, bool wasQueued, bool lastQueued, long timestamp, bool isClick, bool isHold)
            {
                base.OnButtonClickOrHold(button, wasQueued, lastQueued, timestamp, isClick, isHold);
                Events.Add(isClick ? "click" : "hold");
            }

            public override void OnDisconnect(Flic2Button button)
            {
                base.OnDisconnect(button);
                Events.Add("disconnect");
            }
        }

        class ScanCallback : Java.Lang.Object, IFlic2ScanCallback
        {
            public readonly List<string> Events = new List<string>();
            public Flic2Button Button;

            public void OnComplete(int result, int subCode, Flic2Button button)
            {
                Events.Add("complete " + result);
                Button = button;
            }

            public void OnConnected() => Events.Add("connected");
            public void OnDiscovered(string bdAddr) => Events.Add("discovered " + bdAddr);
            public void OnDiscoveredAlreadyPairedButton(Flic2Button button) => Events.Add("already paired");
        }

        class WizardCallback : FlicScanWizard.Callback
        {
            public FlicButton Button;

            public override void OnCompleted(FlicScanWizard wizard, FlicButton button) => Button = button;
        }

        static Flic2Button PairFlic2Button(ScanCallback callback)
        {
            var manager = Flic2Manager.InitAndGetInstance(Android.App.Application.Context, new Android.OS.Handler());
            manager.StartScan(callback);
            Assert.True(Phone.Until(() => callback.Button != null));
            return Assert.Single(manager.Buttons);
        }

        [Fact]
        public void Flic2ScanCompletesWithTheFoundButton()
        {
            string address = Phone.Flic2.Find();
            var callback = new ScanCallback();

            var button = PairFlic2Button(callback);

            Assert.Equal(new[] { "discovered " + address, "connected", "complete " + Flic2ScanCallback.ResultSuccess }, callback.Events);
            Assert.Same(button, callback.Button);
            Assert.Equal(address, button.BdAddr);
        }

        [Fact]
        public void Flic2ListenerGetsThePressWithItsHoldTimeAndTheDisconnect()
        {
            Phone.Flic2.Find();
            var button = PairFlic2Button(new ScanCallback());
            var listener = new Listener();
            button.AddListener(listener);

            Phone.Flic2.Press(300);
            Phone.Flic2.Disconnect();

            Assert.Equal(new[] { "down", "up", "click", "disconnect" }, listener.Events);
            Assert.Equal(300, listener.UpDownTimes[1] - listener.UpDownTimes[0]);
            Assert.True(listener.UpDownTimes[0] >= button.ReadyTimestamp);
            Assert.Same(button, listener.Button);
        }

        [Fact]
        public void PoiclibButtonEventsReachTheirHandlers()
        {
            Phone.FlicV1.Find();
            FlicManager.Init(Android.App.Application.Context, "app-id", "app-secret");
            var wizard = new WizardCallback();
            FlicManager.Manager.ScanWizard.Start(wizard);
            var upOrDown = new List<ButtonUpOrDownEventArgs>();
            object sender = null;
            wizard.Button.ButtonUpOrDown += (s, e) => { sender = s; upOrDown.Add(e); };
            bool clicked = false;
            wizard.Button.ButtonSingleOrDoubleClick += (s, e) => clicked = e.P3;

            Phone.FlicV1.Press(100);

            Assert.Equal(2, upOrDown.Count);
            Assert.True(upOrDown[0].P4);
            Assert.True(upOrDown[1].P3);
            Assert.Same(wizard.Button, sender);
            Assert.True(clicked);
        }
    }
}
