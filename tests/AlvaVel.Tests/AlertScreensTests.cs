using System;
using System.Globalization;
using System.Linq;
using AlvaVel.Helpers;
using StandIn;
using Xunit;

namespace AlvaVel.Tests
{
    /// <summary>Jobs 2, 3 and 20 to 31: the alert pipeline and the emergency-settings screens, driven as the start drives them.</summary>
    public class AlertScreensTests : PhoneTest
    {
        const string Contact = "+491701234567";

        static bool Sent(string number, string part = "") => Phone.SmsSent.ToList().Any(s => s.Number == number && s.Text.Contains(part));

        static bool Message(string path, string part) => Phone.Internet.Messages.Any(m => m.PathAndQuery.Contains(path) && m.Text.Contains(part));

        static bool On(string activity) => Phone.Top?.GetType().Name == activity;

        /// <summary>From the drawer through the credential prompt to Emergencysetting.</summary>
        static void OpenEmergencySettings()
        {
            Phone.Menu("nav_info");
            Phone.AnswerDialog("OK");
            Assert.True(Phone.Until(() => Phone.CredentialAsked));
            Phone.Credential(true);
            Assert.True(Phone.Until(() => On("Emergencysetting")));
        }

        /// <summary>The first start, then Emergencysetting's button to one of its screens.</summary>
        static void OpenFromEmergencySettings(string button, string activity)
        {
            FirstStart();
            OpenEmergencySettings();
            Reopen(button, activity);
        }

        /// <summary>From Emergencysetting (below the top screen, or on the screen) its button again.</summary>
        static void Reopen(string button, string activity)
        {
            if (!On("Emergencysetting"))
                Phone.OnMainThread(() => Phone.Top.Finish());
            Assert.True(Phone.Until(() => On("Emergencysetting")));
            Phone.Tap(button);
            Assert.True(Phone.Until(() => On(activity)), activity);
        }

        /// <summary>The pipeline's SMS to AlertSMS1 with the last fix, the bus messages and the hub notification.</summary>
        static void AssertPipelineSent()
        {
            Assert.True(Phone.Until(() => Message("/newsandroid/", "NOTIFY:"), 30000), "no hub notification");
            Assert.True(Sent(Contact, "Lalitude : 48.1\r\nLongitude : 11.5\r\nAltitude : 520"));
            Assert.True(Message("/emergency/", "APOSITION:") && Message("/emergency/", ":48.1:11.5:"));
            Assert.True(Message("/geo1/", "POSITION:") && Message("/newspremium/", "ALARM AUSGELÖST ! ..Jemand sucht Hilfe"));
        }

        [Fact]
        public void StartPageAlarmSendsAfterTheCountdownSetInVoiceCallSettings()
        {
            FirstStart();
            Store("AlertSMS1", Contact);
            Phone.Location(48.1, 11.5, 520);
            OpenEmergencySettings();
            Phone.Tap("button4");
            Assert.True(Phone.Until(() => Phone.FindView<Android.Widget.TextView>("AppSec").Text.Length > 0));
            Phone.Seek("seekBarApp", 0);
            Assert.Equal("0", Setting("AppSec"));
            Phone.OnMainThread(() => Phone.Top.Finish());
            Phone.Back();
            Phone.Menu("nav_Startpage");
            Phone.Tap("imageButton");
            AssertPipelineSent();
            Assert.Contains(Phone.Notifications.ToList(), n => n.Id == 2 && n.Title == Text(Resource.String.NOTI_TimerScharf));
            Assert.Equal("2", Setting("StoppResult"));
        }

        [Fact]
        public void LockScreenButtonSendsThroughAlertButtonWithTheScreenOffAndLocked()
        {
            FirstStart();
            Store("AppSec", "0");
            Store("AlertSMS1", Contact);
            Phone.Location(48.1, 11.5, 520);
            Phone.Screen(false);
            Phone.Lock(true);
            Phone.Launch("MainActivity");
            Assert.True(Phone.Until(() => Phone.FindView("Button").IsShown && Phone.Dialog == null, 20000));

            Phone.Tap("Button");
            AssertPipelineSent();
        }

        [Fact]
        public void AlertButtonSendsTheHelpTextToTheChosenServiceAndTheAlertToTheContacts()
        {
            Phone.Sim(1, Android.Telephony.SimState.Ready);
            FirstStart();
            Store("AppSec", "0");
            Store("AlertSMS1", Contact);
            Store("AlertSMS2", "+491709876543");
            Store("SMS2SIM", "1");
            Store("PolizeiSMS", "110");
            Phone.Location(48.1, 11.5, 520);
            Phone.Launch("AlertButton");
            Phone.Tap("toggle_PD");
            Phone.Tap("RB_Polizei");
            Phone.Type("ALNachricht", "Bin gestürzt");
            Phone.Tap("imageView1");

            AssertPipelineSent();
            Assert.True(Sent("110", "Notruf: Polizei") && Sent("110", "Bin gestürzt"));
            Assert.False(Sent("112"));
            // SIM 1 is the SIM in slot 1, whose subscription id is 2 on this phone.
            Assert.Contains(Phone.SmsSent.ToList(), s => s.Number == "+491709876543" && s.SubscriptionId == 2);
        }

        [Fact]
        public void CancelInTheCountdownSendsNothing()
        {
            FirstStart();
            Store("AppSec", "3");
            Store("AlertSMS1", Contact);
            Phone.Launch("AlertButton");
            Phone.Tap("imageView1");
            Assert.True(Phone.Until(() => On("AlertWaiter")));
            Phone.Tap("button1");
            Assert.True(Phone.Until(() => On("AlertButton")));
            Assert.False(Phone.Until(() => Phone.SmsSent.Any() || Phone.Internet.Messages.Any(m => m.Text.Contains("POSITION")), 9000));
        }

        [Fact]
        public void WithSaveGuardOnlyTheStoredPinOfFiveDigitsCancels()
        {
            FirstStart();
            Store("SaveGuard", "1");
            Store("AppSec", "30");
            Store("AlertSMS1", Contact);
            Phone.Launch("AlertButton");
            Phone.Tap("imageView1");
            Assert.True(Phone.Until(() => On("AlertWaiter")));
            foreach (var (pin, typed, cancels) in new[] { ("12345", "99999", false), ("1234", "1234", false), ("12345", "12345", true) })
            {
                Store("UserPin", pin);
                Phone.Tap("button1");
                Phone.Type("-", typed);
                Phone.AnswerDialog("positive");
                Assert.Equal(cancels, Phone.Until(() => !On("AlertWaiter"), cancels ? 5000 : 1000));
                Assert.Equal(cancels ? "1" : "0", Setting("StoppResult"));
            }
        }

        [Fact]
        public void EmergencySettingsOpensItsFourScreens()
        {
            FirstStart();
            OpenEmergencySettings();
            foreach (var (button, activity) in new[] { ("button1", "SettingGeo"), ("button2", "SettingLocation"), ("button3", "AlertPersonalParameters"), ("button4", "VoiceCallSettings") })
            {
                Phone.Tap(button);
                Assert.True(Phone.Until(() => On(activity)), activity);
                Phone.OnMainThread(() => Phone.Top.Finish());
                Assert.True(Phone.Until(() => On("Emergencysetting")));
            }
        }

        [Fact]
        public void PersonalParametersAreStoredAndShownAgain()
        {
            OpenFromEmergencySettings("button3", "AlertPersonalParameters");
            Phone.Type("editpoltext", "0329 99");
            Phone.Type("helptext", "+4930123456");
            Phone.Type("patname", "Max Muster");
            Phone.Tap("tbluebtooth");
            Phone.Tap("tpolext");
            Assert.Equal(new[] { "0329 99", "+4930123456", "Max Muster", "5" }, new[] { "PolizeiSMS", "HelpSMS", "PatName", "ENPol" }.Select(Setting));

            Reopen("button3", "AlertPersonalParameters");
            Assert.True(Phone.Until(() => Phone.FindView<Android.Widget.EditText>("patname").Text == "Max Muster"));
            Assert.Equal("0329 99", Phone.FindView<Android.Widget.EditText>("editpoltext").Text);
            Assert.True(Phone.FindView<Android.Widget.Switch>("tbluebtooth").Checked && Phone.FindView<Android.Widget.Switch>("tpolext").Checked);
            Assert.False(Phone.FindView<Android.Widget.Switch>("tpolmobil").Checked);
        }

        [Fact]
        public void InGermanyPoliceAndFireNumbersMustHoldA99OrA329()
        {
            var culture = CultureInfo.DefaultThreadCurrentUICulture;
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("de-DE");
            try
            {
                OpenFromEmergencySettings("button3", "AlertPersonalParameters");
                Assert.Equal("de", MainActivity.IMUI);
                // A number is typed a digit at a time: its start stays while the field has the focus.
                Phone.Type("editpoltext", "032");
                Assert.Equal("032", Phone.FindView<Android.Widget.EditText>("editpoltext").Text);
                Assert.DoesNotContain(Text(Resource.String.smsandnoerr), Phone.Toasts);
                Phone.Type("editpoltext", "0329 1");
                Assert.Equal("0329 1", Setting("PolizeiSMS"));
                Phone.Type("editpoltext", "12");
                Assert.Equal("0329 1", Setting("PolizeiSMS"));
                Phone.Type("editpoltext", "110");
                Phone.Type("editfeutext", "112");
                Assert.Equal("", Setting("PolizeiSMS"));
                Assert.Equal("", Phone.FindView<Android.Widget.EditText>("editpoltext").Text);
                Assert.Contains(Text(Resource.String.smsandnoerr), Phone.Toasts);

                Assert.Null(Setting("FeuerwehrSMS"));
                Phone.Type("editfeutext", "1120");
                Phone.Type("editpoltext", "0329 99");
                Assert.Equal("", Setting("FeuerwehrSMS"));
                Phone.Type("editfeutext", "0199 7");
                Assert.Equal("0199 7", Setting("FeuerwehrSMS"));
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentUICulture = culture;
            }
        }

        [Fact]
        public void VoiceCallSettingsAreStoredAndAShortPinSwitchesSaveGuardOff()
        {
            FirstStart();
            Store("SaveGuard", "1");
            OpenEmergencySettings();
            Reopen("button4", "VoiceCallSettings");
            Assert.True(Phone.Until(() => Phone.FindView<Android.Widget.TextView>("AppSec").Text.Length > 0));
            Phone.Tap("toggleVoiceALPage");
            Phone.Type("VoiceALPage", "+4930123456");
            Phone.Seek("seekBarApp", 7);
            Phone.Type("UserPin", "1234");
            Assert.Equal(new[] { "1", "+4930123456", "7", "1234" }, new[] { "toggleVoiceALPage", "VoiceALPage", "AppSec", "UserPin" }.Select(Setting));

            Phone.Back();
            Assert.True(Phone.Until(() => Setting("SaveGuard") == "0" && Setting("UserPin") == ""));
            Reopen("button4", "VoiceCallSettings");
            Assert.True(Phone.Until(() => Phone.FindView<Android.Widget.TextView>("AppSec").Text.StartsWith("7 ")));
            Assert.True(Phone.FindView<Android.Widget.Switch>("toggleVoiceALPage").Checked);
            Assert.Equal("+4930123456", Phone.FindView<Android.Widget.EditText>("VoiceALPage").Text);
        }

        [Fact]
        public void SettingGeoStoresOnlyNumbersWithAPlusAndAlarmsOffStopsTheSensorService()
        {
            OpenFromEmergencySettings("button1", "SettingGeo");
            Assert.True(Phone.Until(() => Phone.FindView<Android.Widget.Switch>("tglAlarm").Checked));
            // Without the SMS and geo licences a finger reaches neither the second number nor the home zone.
            Assert.Throws<InvalidOperationException>(() => Phone.Type("sms2", Contact));
            Assert.Throws<InvalidOperationException>(() => Phone.Check("tglHomeZoneA", true));
            Assert.Null(Setting("AlertSMS2"));
            Phone.Type("sms1", "01701234567");
            Assert.Null(Setting("AlertSMS1"));
            Assert.Contains(Text(Resource.String.txt_missingPhoneTag), Phone.Toasts);
            Phone.Type("sms1", Contact);
            Assert.Equal(Contact, Setting("AlertSMS1"));

            Phone.Tap("tglAlarm");
            Assert.True(Phone.Until(() => Setting("AlertActive") == "0" && Setting("SensorState") == "0"));
            Assert.Contains(Phone.ServiceCalls, c => c.What == "stop" && c.Intent.ComponentType?.Name == "SensorService");

            Reopen("button1", "SettingGeo");
            Assert.True(Phone.Until(() => Phone.FindView<Android.Widget.EditText>("sms1").Text == Contact));
            Assert.False(Phone.FindView<Android.Widget.Switch>("tglAlarm").Checked);

            // Another switch leaves the alarm off: the alert page says so and sends nothing.
            Phone.Tap("tglARestart");
            Store("AppSec", "0");
            Phone.Launch("AlertButton");
            Phone.Tap("imageView1");
            Assert.True(Phone.Until(() => Phone.Toasts.Contains(Text(Resource.String.ALP24)), 20000));
            Assert.False(Sent(Contact));
        }

        [Fact]
        public void SettingLocationStopsTheSensorServiceBehindItsLicenceGate()
        {
            FirstStart();
            Store("SensorState", "1");
            OpenEmergencySettings();
            Reopen("button2", "SettingLocation");
            Assert.True(Phone.Until(() => Setting("SensorState") == "0"));
            Assert.Contains(Phone.ServiceCalls, c => c.What == "stop" && c.Intent.ComponentType?.Name == "SensorService");
            Assert.DoesNotContain(Phone.ServiceCalls, c => c.What == "start" && c.Intent.ComponentType?.Name == "SensorService");
            Assert.False(Phone.FindView("switch1").Enabled);
        }

        const string Partner = "02FC00000002-PARTNER";

        /// <summary>SettingGeo's recipient row with no partner left opens Partneredit: a partner added by its
        /// push shows the row, its removal by push leaves it with no partner.</summary>
        static void OpenPartneredit()
        {
            string me = Setting("DeviceID");
            Push("ADDPARTNER:" + me + ":" + Partner + ":Anna");
            OpenEmergencySettings();
            Reopen("button1", "SettingGeo");
            Assert.True(Phone.Until(() => Phone.FindView("textToastE").IsShown));
            Push("DELPARTNER:" + me + ":" + Partner);
            Assert.True(Phone.Until(() => Phone.Notifications.ToList().Any(n => n.Title == "Partner gelöscht")));
            Phone.Tap("textToastE");
            Assert.True(Phone.Until(() => On("Partneredit")));
            Assert.Contains("Keinen Partnergeräte Registriert.", Phone.Toasts);
        }

        [Fact]
        public void PartnerIsSavedOnlyWhenThePartnersPushAccepts()
        {
            FirstStart();
            OpenPartneredit();
            Assert.False(Phone.FindView("editPartnerDevice").IsShown);
            Phone.Type("editPartner", "Bert");
            lock (Phone.BarcodesToScan)
                Phone.BarcodesToScan.Enqueue(Partner);
            Phone.Tap("scanbtn");
            Assert.True(Phone.Until(() => Message("/newsandroid/", "PARTNERDEV:" + Partner + ":" + Setting("DeviceID") + ":ALLOW")));
            Assert.True(Phone.Until(() => Phone.Dialog?.Message?.StartsWith(Text(Resource.String.waitconfirmpartner)) == true));
            Assert.Equal("Kein Eintrag", new DB_Partner().SearchDeviceByID(Partner).Result);

            Push("PARTNERDEV:" + Setting("DeviceID") + ":" + Partner + ":OK");
            Assert.True(Phone.Until(() => Phone.Rows(Phone.FindView<Android.Widget.AdapterView>("ListPers")).SequenceEqual(new[] { "Bert" }), 8000));
            Assert.Equal(Partner, new DB_Partner().SearchDeviceByName("Bert").Result);
        }

        [Fact]
        public void AfterTheFifthUnansweredRequestPartnersAreRefusedForADay()
        {
            FirstStart();
            Store("PARTNERDEVCount", "5");
            Store("PARTNERDEVTime", DateTime.UtcNow.AddHours(-1).Ticks.ToString());
            OpenPartneredit();
            Assert.True(Phone.Until(() => Phone.Dialog?.Message?.Contains("23,00") == true || Phone.Dialog?.Message?.Contains("23.00") == true));
            Assert.False(Phone.FindView("scanbtn").Enabled);

            Phone.AnswerDialog("positive");
            Store("PARTNERDEVTime", DateTime.UtcNow.AddHours(-25).Ticks.ToString());
            Phone.OnMainThread(() => Phone.Top.Finish());
            Phone.Tap("textToastE");
            Assert.True(Phone.Until(() => On("Partneredit") && Setting("PARTNERDEVCount") == "0" && Setting("PARTNERDEVTime") == "0"));
            Assert.True(Phone.FindView("scanbtn").Enabled);
            Assert.Null(Phone.Dialog);
        }

        [Fact]
        public void EncryptedSmsGoesOutAndComesBackDecryptedAndDeleted()
        {
            FirstStart();
            Phone.Menu("nav_SenderSMSUser");
            Phone.Type("EmpfaengerBox", Contact);
            Phone.Type("MessageBox", "Hallo Partner");
            Phone.Tap("button1");
            var sms = Assert.Single(Phone.SmsSent);
            Assert.StartsWith("EUSCrypt:", sms.Text);
            Assert.DoesNotContain("Hallo", sms.Text);

            Assert.True(Phone.Until(() => Phone.Services.Any(s => s.GetType().Name == "LocationUpdate2020"), 20000));
            Phone.Settle(); // the service registers the SMS receiver as it starts
            Phone.ReceiveSms(Contact, sms.Text);
            Phone.Menu("nav_SenderSMSUser");
            var grid = Phone.FindView<Android.Widget.AdapterView>("gridview");
            Assert.True(Phone.Until(() => Phone.Rows(grid).Count == 1 && Phone.Rows(grid)[0].StartsWith("Hallo Partner | " + Contact)));
            Phone.Pick("gridview", 0);
            Assert.Contains("Hallo Partner", Phone.Dialog.Message);
            Phone.AnswerDialog("löschen");
            Assert.True(Phone.Until(() => !grid.IsShown));
        }

        [Fact]
        public void AdminPushConsoleStaysClosedWithoutAdminLicence()
        {
            FirstStart();
            Phone.Menu("nav_about");
            Assert.True(Phone.Until(() => Phone.FindView("textView8").IsShown));
            Phone.Tap("textView8");
            Phone.Tap("textView5");
            Assert.True(On("MainActivity"));
        }

        [Fact]
        public void LocationNoticeStoresRemindMeAndCancelRefusesBeingLocated()
        {
            FirstStart();
            Phone.Denied.Add(Android.Manifest.Permission.AccessFineLocation);
            Phone.Menu("nav_about");
            Assert.True(Phone.Until(() => Phone.Dialog?.ContentView?.FindViewById(Resource.Id.RemindMe) != null));
            Phone.Tap("RemindMe");
            Assert.True(Phone.Until(() => Setting("Show_LocationNotice_fine") == "1"));
            Phone.AnswerDialog("neutral");
            Assert.True(Phone.Until(() => Setting("GeoSearchMe") == "0"));
            Assert.Equal("0", Setting("TrackingOn"));
        }
    }
}
