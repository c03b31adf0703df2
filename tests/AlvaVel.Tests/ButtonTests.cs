using System.Linq;
using AlvaVel.Common;
using AlvaVel.Helpers;
using Android.Content;
using IO.Telrivo.Lib;
using StandIn;
using Xunit;

namespace AlvaVel.Tests
{
    /// <summary>Jobs 17, 36, 37 and 38: pairing the buttons in nav_BT, and their presses in the background after a boot.</summary>
    public class ButtonTests : PhoneTest
    {
        const string Contact = "+4917012345678", FlicV1 = "02:00:00:00:FA:01";

        static bool Notified(int id)
        {
            lock (Phone.Notifications) return Phone.Notifications.Any(n => n.Text?.StartsWith(Text(id)) == true);
        }

        static bool Said(string text)
        {
            lock (Phone.Spoken) return Phone.Spoken.Any(s => s.Text.Trim() == text);
        }

        static int Played(string asset)
        {
            lock (Phone.SoundsPlayed) return Phone.SoundsPlayed.Count(s => s.Source == "asset:" + asset);
        }

        static bool Toasted(int id)
        {
            lock (Phone.Toasts) return Phone.Toasts.Contains(Text(id));
        }

        static bool Texted(string start = "")
        {
            lock (Phone.SmsSent) return Phone.SmsSent.Any(s => s.Number == Contact && s.Text.StartsWith(start));
        }

        /// <summary>The settings the app's screens left, then a reboot: StartReceiver starts the background services.</summary>
        static void Boot(params (string Key, string Value)[] settings)
        {
            var store = new utilitys();
            foreach (var (key, value) in settings.Concat(new[] { ("AlertActive", "1"), ("AlertSMS1", Contact), ("SMS1SIM", "0"), ("BlueSec", "0") }))
                store.Vsaveset(key, value).Wait();
            Phone.SendBroadcast(new Intent(Intent.ActionBootCompleted));
        }

        /// <summary>True once the app has enabled the BLE button's notifications and read its battery (three reads).</summary>
        static System.Func<bool> Connected(string address)
        {
            int reads = 0;
            GattClientObserver.Instance.CharacteristicRead += (gatt, c, status) => reads += gatt.Device.Address == address ? 1 : 0;
            return () =>
            {
                lock (Phone.BleWrites) return reads >= 3 && Phone.BleWrites.Any(w => w.Address == address && w.Descriptor != null);
            };
        }

        [Fact]
        public void NavBtPairsAFlicV1AFlic2AndAnITagAndAScanWithNoneNearEndsAsTheCodeSays()
        {
            FirstStart();
            Phone.Menu("nav_BT");
            // The screen takes taps once its wait for the background location grant (11 s) is over.
            Assert.True(Phone.Until(() => Phone.Dialog?.Message == Text(Resource.String.Menu_C_11), 30000));
            Phone.AnswerDialog("positive");
            Phone.AnswerDialog(Text(Resource.String.Continue)); // the location notice

            Phone.Tap("tgbtnFlicButton");
            Assert.True(Phone.Until(() => Toasted(Resource.String.button_no_paired)));
            FlicApp.AddButton(FlicV1);
            Phone.Tap("tgbtnFlicButton");
            Assert.True(Phone.Until(() => Toasted(Resource.String.button_paired)));

            Phone.Tap("tgbtnFlicButtonv2");
            Assert.True(Phone.Until(() => Notified(Resource.String.BTOfferMessage)));
            string flic2 = Phone.Flic2.Find();
            Phone.Tap("tgbtnFlicButtonv2");
            Assert.True(Phone.Until(() => Setting("Flic2Button") == flic2 && Phone.Services.Any(s => s is Flic2StartupService)));

            Phone.Tap("toggleButton");
            string itag = Phone.BleButton("iTAG");
            Phone.Tap("tgbtnSearchDevice");
            Assert.True(Phone.Until(() => Phone.Dialog?.Message?.StartsWith(Text(Resource.String.BTDevice_3) + "iTAG") == true));
            Phone.AnswerDialog("positive");
            Assert.True(Phone.Until(() => Phone.FindView<Android.Widget.TextView>("txtdevice").Text.Contains(": iTAG ")));
            Assert.Equal(itag, Setting("BTDeviceMac"));
            Assert.Equal("", Setting("Flic2Button"));
        }

        [Fact]
        public void TheStoredITagConnectsAtBootTwoQuickPressesRunThePipelineAThirdSpeaksTheBattery()
        {
            string itag = Phone.BleButton("iTAG");
            Phone.BleBattery(itag, 77);
            var connected = Connected(itag);
            Boot(("BTDeviceActive", "1"), ("BTDeviceName", "iTAG"), ("BTDeviceMac", itag));
            Assert.True(Phone.Until(connected, 20000));

            Phone.BlePress(itag);
            Assert.True(Phone.Until(() => Setting("BTPress") != null));
            Phone.BlePress(itag);
            Assert.True(Phone.Until(() => Notified(Resource.String.NotifyAlert)));
            Phone.BlePress(itag);
            Assert.True(Phone.Until(() => Said(Text(Resource.String.Batterielevel) + "77 %")));
            Assert.True(Phone.Until(() => Texted() && Toasted(Resource.String.PanicDoneToast), 30000));
        }

        [Fact]
        public void TheStoredFlic2ConnectsAtBootAShortPressPlaysTheBingALongOneRunsThePipeline()
        {
            Boot(("Flic2Button", Phone.Flic2.Find(paired: true)));
            Assert.True(Phone.Until(() => Notified(Resource.String.BTFlicConnected), 20000));

            Phone.Flic2.Press(500);
            Assert.True(Phone.Until(() => Played("bingsound.wav") == 1));
            Assert.False(Notified(Resource.String.BTAlertDone));
            Phone.Flic2.Press(5000);
            Assert.True(Phone.Until(() => Notified(Resource.String.BTAlertDone)));
            Assert.True(Phone.Until(() => Texted() && Toasted(Resource.String.PanicDoneToast), 30000));
        }

        [Fact]
        public void AFlicV1ShortPressDoesNothingALongOneRunsThePipeline()
        {
            FlicApp.AddButton(FlicV1, FlicBroadcastFlags.UpOrDown | FlicBroadcastFlags.Removed);
            Boot();

            FlicApp.Press(FlicV1, 300);
            FlicApp.Press(FlicV1, 3500);
            Assert.True(Phone.Until(() => Texted() && Toasted(Resource.String.AlertTransfer), 30000));
            lock (Phone.Notifications)
            {
                Assert.Single(Phone.Notifications, n => n.Text == Text(Resource.String.AlertSMS));
                Assert.DoesNotContain(Phone.Notifications, n => n.Text.StartsWith(Text(Resource.String.RemoteButtonPressed)));
            }
        }

        [Fact]
        public void WithoutTheSmsPermissionAFlicV1LongPressStillSendsThePosition()
        {
            Phone.Denied.Add(Android.Manifest.Permission.SendSms);
            FlicApp.AddButton(FlicV1, FlicBroadcastFlags.UpOrDown);
            Boot();

            FlicApp.Press(FlicV1, 3500);
            Assert.True(Phone.Until(() => Phone.Internet.Messages.ToList().Any(m => m.PathAndQuery.Contains("/emergency/") && m.Text.Contains("APOSITION:")), 30000));
            Assert.Empty(Phone.SmsSent);
        }

        [Fact]
        public void WithAntiTheftOnAFlic2DisconnectCountsDownThenTextsAndLoopsTheSirenUntilItIsBack()
        {
            Boot(("Flic2Button", Phone.Flic2.Find(paired: true)), ("BTAntiTheftService", "1"), ("AppSec", "0"));
            Assert.True(Phone.Until(() => Notified(Resource.String.BTFlicConnected), 20000));

            Phone.Flic2.Disconnect();
            Assert.True(Phone.Until(() => Texted(Text(Resource.String.smsAlertMessage)) && Played("alert1.wav") > 0, 20000));
            Phone.Flic2.Connect();
            Assert.True(Phone.Until(() => Setting("FLB2Connected") == "1"));
            int sirens = Played("alert1.wav");
            // The loop plays once more on its next 5 s tick, then sees the button back and ends.
            Assert.True(Phone.Until(() => Played("alert1.wav") > sirens));
        }

        [Fact]
        public void PressLengthsAndCodesPickTheirBranch()
        {
            string valrt = Phone.BleButton("V.ALRT");
            var connected = Connected(valrt);
            FlicApp.AddButton(FlicV1, FlicBroadcastFlags.UpOrDown);
            Boot(("Flic2Button", Phone.Flic2.Find(paired: true)), ("BTDeviceActive", "1"), ("BTDeviceName", "V.ALRT"));
            Assert.True(Phone.Until(() => Notified(Resource.String.BTFlicConnected) && connected(), 20000));

            // Flic 2, 2 to 4.8 s: the battery from LastKnownBatteryLevel (3.0 V is 100 %).
            Phone.Flic2.Press(3000);
            Assert.True(Phone.Until(() => Said(Text(Resource.String.BTLowVal) + "100 " + Text(Resource.String.BTLowLevelper))));
            // At 2.4 V (2100 to 2440 mV) the battery is nearly empty.
            Phone.Flic2.Battery(2.4f);
            Phone.Flic2.Press(3000);
            Assert.True(Phone.Until(() => { lock (Phone.Spoken) return Phone.Spoken.Any(s => s.Text.EndsWith(Text(Resource.String.BTLowMat))); }));
            // Flic v1, 0.6 to 3 s: the press counter.
            FlicApp.Press(FlicV1, 1000);
            Assert.True(Phone.Until(() => Notified(Resource.String.RemoteButtonPressed)));
            // V.ALRT: 1 then 0 within 4 s speaks the battery and acknowledges (RECEIVED_ACK, CANCEL_ACK); 4 is the fall reset.
            string before = Setting("BTPress");
            Phone.BlePress(valrt, 1);
            Assert.True(Phone.Until(() => Setting("BTPress") != before));
            Phone.BlePress(valrt, 0);
            Assert.True(Phone.Until(() => Said(Text(Resource.String.Batterielevel) + "100 %")));
            Assert.True(Phone.Until(() =>
            {
                lock (Phone.BleWrites)
                    return Phone.BleWrites.Where(w => w.Characteristic == VALRTConstants.ACK_DETECT.ToString() && w.Descriptor == null).Select(w => w.Value[0]).SequenceEqual(new byte[] { 1, 2 });
            }));
            Phone.BlePress(valrt, 4);
            Assert.True(Phone.Until(() => Notified(Resource.String.FallReset)));
            Assert.False(Notified(Resource.String.NotifyAlert));
        }
    }
}
