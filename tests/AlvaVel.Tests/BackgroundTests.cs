using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Hardware;
using AlvaVel.BackHelpers;
using AlvaVel.Common;
using AlvaVel.Helpers;
using AlvaVel.Services;
using StandIn;
using Xunit;

namespace AlvaVel.Tests
{
    /// <summary>Jobs 32 to 35 and 39 to 48: the background parts, set going by the phone's inputs and broadcasts.</summary>
    public class BackgroundTests : PhoneTest
    {

        static bool Running(string service) => Phone.Services.Any(s => s.GetType().Name == service);

        static bool Started(string service) => Phone.ServiceCalls.Any(c => c.What == "start" && c.Intent.ComponentType?.Name == service);

        static bool Due(string name) => Phone.Scheduled().Any(s => s.Contains(" " + name + " "));

        static bool Posted(string title) => Phone.Notifications.ToList().Any(n => n.Title == title);


        /// <summary>The first start, then the phone restarts: BOOT_COMPLETED brings up the location service,
        /// which registers its receivers last.</summary>
        static void StartedAndBooted()
        {
            FirstStart();
            Phone.BootCompleted();
            Assert.True(Phone.Until(() => Phone.Registered(Intent.ActionScreenOn) > 0));
        }

        [Fact]
        public async Task BootSchedulesTheJobsAndAlarmsAndTheyRunWhenDue()
        {
            FirstStart();
            var partners = new DB_Partner();
            await partners.CreateDB();
            await partners.SaveToDB("Anna", "DEV-42", "+4917055");
            Phone.BootCompleted();
            Assert.True(Phone.Until(() => Running("LocationUpdate2020") && new[] { "ServiceJob", "WebJob", "BackgroundReceiver", "ProviderChangeReceiver" }.All(Due)));
            Assert.Null(Setting("WebJobTick"));

            Phone.Wait(TimeSpan.FromMinutes(16));
            Assert.True(Phone.Until(() => Setting("SJTick") != null && Setting("WebJobTick") != null));
            Assert.Contains(Phone.Broadcasts.ToList(), b => b.ComponentType?.Name == "BackgroundReceiver");
            Assert.Contains(Phone.Broadcasts.ToList(), b => b.ComponentType?.Name == "ProviderChangeReceiver");
            string me = Setting("DeviceID");
            Assert.True(Phone.Until(() => Phone.Internet.Requests.Any(r => r.Uri.ToString().Contains("requester.aspx?DeviceID=DEV-42"))
                && Phone.Internet.Requests.Any(r => r.Uri.ToString().Contains("/AppSender/default.aspx?DeviceID=" + me))));

            // A second boot sets the same two alarms again: each replaces its own, as on a phone.
            Phone.BootCompleted();
            Assert.True(Phone.Until(() => Phone.Scheduled().Contains("alarm BackgroundReceiver at 990 s every 1800 s")));
            Assert.Single(Phone.Scheduled(), s => s.StartsWith("alarm BackgroundReceiver "));
            Assert.Single(Phone.Scheduled(), s => s.StartsWith("alarm ProviderChangeReceiver "));
        }

        [Fact]
        public void ScheduledWorkFollowsItsSwitches()
        {
            Store("SJ", "0");
            Phone.BootCompleted();
            // The boot brings up the location service, which no start has run before.
            Assert.True(Phone.Until(() => Running("LocationUpdate2020") && new[] { "ServiceJob", "WebJob", "BackgroundReceiver", "ProviderChangeReceiver" }.All(Due)));
            Phone.LocationProvider("gps", false);
            Phone.LocationProvider("network", false);
            Phone.Wait(TimeSpan.FromMinutes(16));
            Assert.True(Phone.Until(() => Started("ServiceBinderListner")));
            Assert.Null(Setting("SJTick"));

            int locationStarts = Phone.ServiceCalls.Count(c => c.What == "start" && c.Intent.ComponentType?.Name == "LocationUpdate2020");
            Phone.LocationProvider("gps", true);
            Phone.Wait(TimeSpan.FromSeconds(30));
            Assert.True(Phone.Until(() => Phone.ServiceCalls.Count(c => c.What == "start" && c.Intent.ComponentType?.Name == "LocationUpdate2020") > locationStarts));
        }

        [Fact]
        public void SensorServiceRestartedRunsOnTheSensorsButAFallStopsAtTheLicence()
        {
            FirstStart();
            Phone.Power(false);
            Assert.True(Phone.Until(() => Setting("PowerState") == "0"));
            Assert.False(Phone.Until(() => Started("SensorService"), 1000)); // SensorState is off without the licences

            Phone.SendBroadcast(new Intent("eu.telrivio.AlvaVel.RestartSensorService"));
            Assert.True(Phone.Until(() => Running("SensorService") && Setting("SensorServiceStarted") == "1"));
            Assert.Equal("15", Setting("SensorAccelermin")); // the built-in threshold is stored for later starts
            Assert.Equal(1, Phone.SensorListeners(SensorType.Accelerometer));
            Assert.Equal(1, Phone.SensorListeners(SensorType.MagneticField));

            foreach (var (type, z) in new[] { (SensorType.Accelerometer, 9.8f), (SensorType.MagneticField, 40f), (SensorType.MagneticField, 45f), (SensorType.Accelerometer, 30f), (SensorType.Accelerometer, 9.8f) })
                Phone.Sensor(type, 0, 0, z);
            // A fall needs MagneticSensor and writes rows only with MessureDB: both are set only behind the licences.
            Assert.False(Phone.Until(() => Posted(Text(Resource.String.MovingDetection)), 2000));
            Assert.False(File.Exists(Path.Combine(Phone.FilesFolder, "Moving.db")));

            Phone.Power(true);
            Assert.True(Phone.Until(() => Setting("PowerState") == "1" && !Running("SensorService") && Setting("SensorServiceStarted") == "0"));
            Assert.Equal(0, Phone.SensorListeners(SensorType.Accelerometer));
        }

        [Fact]
        public void TileOpensTheAlertPageWhenLockedAndTheAppWhenNot()
        {
            Phone.Locked = true;
            Phone.TileClick();
            Assert.True(Phone.Until(() => Phone.Top?.GetType().Name == "AlertButton"));

            Phone.Locked = false;
            Phone.TileClick();
            Assert.True(Phone.Until(() => Phone.Top?.GetType().Name == "MainActivity" && Phone.Dialog != null && Phone.DialogButtons(Phone.Dialog).Count() == 2, 20000));
        }

        [Fact]
        public void ScreenOnOpensTheAlertPageOnlyWithButtonGui()
        {
            StartedAndBooted();
            StartAlertActivityS._Started = false;
            Store("ButtonGUI", "0");
            Phone.SendBroadcast(new Intent(Intent.ActionScreenOn));
            Assert.False(Phone.Until(() => Phone.Top.GetType().Name == "AlertButton", 1500));

            Store("ButtonGUI", "1");
            Phone.SendBroadcast(new Intent(Intent.ActionScreenOn));
            Assert.True(Phone.Until(() => Phone.Top.GetType().Name == "AlertButton"));
        }

        [Fact]
        public void LocationFixesAreStoredButTrackingAndTheHomeZoneAlarmStopAtTheirLicences()
        {
            StartedAndBooted();
            Phone.Location(52.52, 13.40);
            Assert.True(Phone.Until(() => Setting("StoreLalitude") == "52.52" && Setting("StoreLongitude") == "13.4"));
            Phone.Location(48.14, 11.58);
            Assert.True(Phone.Until(() => Setting("StoreLalitude") == "48.14"));
            Assert.True(double.Parse(Setting("Entfernung"), System.Globalization.CultureInfo.InvariantCulture) > 100);

            // TrackingOn, LTMODE/CTMODE and GeoFenceAktiv are set only behind the licences.
            Assert.False(Phone.Until(() => Phone.Internet.Messages.Any(m => m.PathAndQuery.StartsWith("/geo1/"))
                || Started("GeofenceTransitionsIntentService") || Posted(Text(Resource.String.alarm1)), 1500));
            using (var db = new SQLite.SQLiteConnection(Path.Combine(Phone.FilesFolder, "TrackDatabase.db")))
                Assert.Equal(0, db.Table<AlvaVel.Common.GpsLogData>().Count());

            // The next boot starts the running service again; it keeps its one screen and power receiver.
            Phone.BootCompleted();
            Phone.Wait(TimeSpan.FromSeconds(10));
            Assert.True(Phone.Until(() => Started("LocationUpdate2020")));
            Assert.False(Phone.Until(() => Phone.Registered(Intent.ActionScreenOn) > 1, 1500));
            Assert.Equal(1, Phone.Registered(Intent.ActionPowerConnected));
        }

        [Fact]
        public void StopActionOfTheCountdownEndsItUnlessSaveGuardAsksAPin()
        {
            FirstStart();
            Store("BlueSec", "30");
            Store("SaveGuard", "1");
            Store("UserPin", "12345");
            Phone.Launch("AlertButton");
            Phone.Tap("imageView1");
            Assert.True(Phone.Until(() => Phone.Top.GetType().Name == "AlertWaiter" && Phone.Shade.ContainsKey(2)));
            string stop = Phone.Shade[2].Actions.Single().Title;

            Phone.ReplyNotification(2, stop, "12345"); // the action takes no typed PIN, so SaveGuard refuses it
            Assert.False(Phone.Until(() => Phone.Top.GetType().Name != "AlertWaiter", 1500));

            Store("SaveGuard", "0");
            Phone.ReplyNotification(2, stop, null);
            Assert.True(Phone.Until(() => Phone.Top.GetType().Name != "AlertWaiter", 5000));
        }

        static bool Debug(string part) => Phone.Internet.Messages.Any(m => m.PathAndQuery.StartsWith("/debug/") && m.Text.Contains(part));

        [Fact]
        public void PushRegistrationAndEachPushCommand()
        {
            FirstStart();
            Assert.True(Phone.Until(() => Phone.HubRegistrations.Any(r => r.Tags.Contains("EUSP"))));
            string me = Setting("DeviceID");
            Store("AlertSMS1", "+4917012");

            // For another device, or without its state: nothing changes.
            Push("DEBUG:02FC00000009-OTHER:ON");
            Push("DEBUG:" + me);
            Assert.False(Phone.Until(() => Setting("DebugSwitch") == "1", 1500));

            Push("DEBUG:" + me + ":ON");
            Assert.True(Phone.Until(() => Setting("DebugSwitch") == "1" && Debug("DEBUG: Debug für " + me + " eingeschaltet")));

            Push("PARTNERDEV:" + me + ":DEV-7:ALLOW");
            Assert.True(Phone.Until(() => Phone.Internet.Messages.Any(m => m.Text.Contains("PARTNERDEV:DEV-7:" + me + ":OK")) && Posted("Partneranfrage")));
            Push("PARTNERDEV:" + me + ":DEV-7:OK");
            Assert.True(Phone.Until(() => Setting("PARTNERDEV") == "1"));

            // Live tracking and the position SMS stop at their licences.
            Push("LTMODE:" + me + ":ON");
            Push("SMSGEO:" + me);
            Assert.True(Phone.Until(() => Debug("LTMODE: keine Live-Tracking-Lizenz") && Debug("SMSGEO: keine SMS-Lizenz")));
            Assert.NotEqual("1", Setting("LTMODE"));
            Assert.Empty(Phone.SmsSent);
            Push("LTMODE:" + me + ":OFF");
            Assert.True(Phone.Until(() => Setting("LTMODE") == "0" && Setting("LTMODETimer") == "0" && Setting("LSUpdate") == "1"));

            Push("ADDPARTNER:" + me + ":DEV-8:Anna");
            Assert.True(Phone.Until(() => Posted("Neuer Partner") && new DB_Partner().SearchDeviceByID("DEV-8").Result == "Anna"));
            Push("DIRECTMSG:" + me + ":DEV-8:Hallo: bin da");
            Assert.True(Phone.Until(() => Phone.Notifications.ToList().Any(n => n.Title == "Nachricht von Anna" && n.Text == "Hallo: bin da")));
            Push("GEOPUSH:" + me + ":DEV-8");
            Assert.True(Phone.Until(() => Phone.Internet.Requests.Any(r => r.Uri.ToString().Contains("/AppSender/default.aspx?DeviceID=" + me))
                && Phone.Internet.Messages.Any(m => m.PathAndQuery.StartsWith("/geo1/") && m.Text.Contains("POSITION:" + me + ":"))));
            Push("DELPARTNER:" + me + ":DEV-8");
            Assert.True(Phone.Until(() => Posted("Partner gelöscht") && Phone.Internet.Messages.Any(m => m.Text.Contains("DELPARTNER:DEV-8:" + me + ":OK"))));
            Assert.Equal("Kein Eintrag", new DB_Partner().SearchDeviceByID("DEV-8").Result);

            Push("NEWAGB:Neue Regeln");
            Assert.True(Phone.Until(() => Setting("AGB") == "0" && Setting("Hinweis") == "Neue Regeln" && Posted("Neue Nutzungsbedingungen")));
            Push("INFO:Wartung heute");
            Assert.True(Phone.Until(() => Setting("Hinweis") == "Wartung heute" && Posted("Information")));
            Push("DEBUG:" + me + ":OFF");
            Assert.True(Phone.Until(() => Setting("DebugSwitch") == "0" && Debug("DEBUG: Debug für " + me + " ausgeschaltet")));
        }

        [Fact]
        public async Task LostSettingsAreRestoredAndTheDumpUploadedOnlyWithDebugOn()
        {
            var settings = new utilitys();
            foreach (var debug in new[] { "0", "1" })
            {
                Store("DebugSwitch", debug);
                Store("AlertSMS1", "+4917012");
                await settings.VcheckConsistency(true);
                File.WriteAllText(Path.Combine(Phone.FilesFolder, "VARDumpLog.log"), "dump");
                Store("AlertSMS1", null);
                await settings.VcheckConsistency(false);
                Assert.Equal("+4917012", Setting("AlertSMS1"));
                Assert.Equal(debug == "1", Phone.Until(() => Phone.Internet.Requests.Any(r => r.Uri.ToString().Contains("/upload/upload.aspx")), 2000));
            }
        }

        [Fact]
        public void AppCurrentStartsAndBindsTheLongRunningServicesAndSaysWhenConnected()
        {
            Store("SensorState", "1");
            Store("BTDeviceActive", "1");
            var app = App.Current;
            // Each connection logs as it raises its Connected event; each service property is the running service it bound.
            Assert.True(Phone.Until(() => Phone.Logcat.Count(l => l == "D/App: Service Connected") == 4));
            Assert.Same(Phone.Services.OfType<LocationUpdate2020>().Single(), app.LocationUpdateService);
            Assert.Same(Phone.Services.OfType<ServiceBinderListner>().Single(), app.ServiceBinderListner);
            Assert.Same(Phone.Services.OfType<SensorService>().Single(), app.SensorService);
            Assert.Same(Phone.Services.OfType<BluetoothConnectionHandler>().Single(), app.BTDeviceService);
        }
    }
}
