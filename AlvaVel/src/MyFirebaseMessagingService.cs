using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Telephony;
using Firebase.Messaging;
using SQLite;
using AlvaVel.Common;
using AlvaVel.Helpers;

namespace AlvaVel
{
    /// <summary>
    /// Receives the pushes of the notification hub. The hub delivers the text that
    /// BW0AzureServices.SendRawNotificationAsync sends as the data key "message". A text that
    /// starts with a command of RAWPush or Partneredit is carried out when it is meant for this
    /// device (the recipient field equals the stored DeviceID); any other text is a news message
    /// (ToastMessage, ToastURL) shown as a notification. Every push is logged in MessageDB.db for
    /// AdminMessageView.
    ///
    /// Commands (fields separated by ':', the text of a message may contain more ':'):
    /// REGISTER:device, DEBUG:device:ON|OFF, DIRECTMSG:device:sender:text, GEOPUSH:device:sender,
    /// DELPARTNER:device:sender[:OK], ADDPARTNER:device:sender:name,
    /// PARTNERDEV:device:sender:ALLOW|OK|DENY, LTMODE:device:ON|OFF, CTMODE:device:ON|OFF,
    /// NEWAGB:text, SMSGEO:device, INFO:text, TOASTBROKER:device.
    /// The answers to PARTNERDEV and DELPARTNER go back to the sender the same way (raw
    /// notification) with OK or DENY as last field; there they set PARTNERDEV ("1" accepted, "2"
    /// refused) and PartnerDelRes ("1"), on which Partneredit waits.
    /// </summary>
    [Service(Name = "eu.telrivio.AlvaVel.MyFirebaseMessagingService", Exported = false)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        static readonly string Tag = typeof(MyFirebaseMessagingService) + ": ";
        // The channel MyRegistrationService creates for these messages.
        const string CHANNEL_ID = "fcm_fallback_notification_channel";
        const string CHANNEL_NAME = "FCM Notifications";
        static int NotifyCounter = 5000;
        static readonly object notifyLock = new object();

        public override void OnNewToken(string token)
        {
            // A new FCM token must be registered with the hub again, under the same tags.
            MyRegistrationService.Register(this);
        }

        public override async void OnMessageReceived(RemoteMessage message)
        {
            string text = null;
            try
            {
                if (message.Data != null && message.Data.ContainsKey("message"))
                {
                    text = message.Data["message"];
                }
                if (text == null && message.GetNotification() != null)
                {
                    text = message.GetNotification().Body;
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Info(Tag, ex.Message);
            }

            if (text == null || text.Trim().Length == 0)
            {
                return;
            }
            text = text.Trim();

            SaveMessage(text);

            try
            {
                await HandleMessage(text);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Info(Tag, ex.Message);
                var _Azure = new BW0AzureServices();
                await _Azure.CreateServiceBusMSG("FCM: Fehler bei Nachricht: " + ex.Message, "debug");
            }
        }

        async Task HandleMessage(string text)
        {
            string[] fields = text.Split(':');
            string command = fields[0].Trim();

            switch (command)
            {
                case "REGISTER":
                    await RegisterDevice(fields);
                    break;
                case "DEBUG":
                    await DebugMode(fields);
                    break;
                case "DIRECTMSG":
                    await DirectMessage(fields);
                    break;
                case "GEOPUSH":
                    await GeoPush(fields);
                    break;
                case "DELPARTNER":
                    await DelPartner(fields);
                    break;
                case "ADDPARTNER":
                    await AddPartner(fields);
                    break;
                case "PARTNERDEV":
                    await PartnerDev(fields);
                    break;
                case "LTMODE":
                    await TrackingMode(fields, "LTMODE");
                    break;
                case "CTMODE":
                    await TrackingMode(fields, "CTMODE");
                    break;
                case "NEWAGB":
                    await NewAGB(Rest(fields, 1));
                    break;
                case "SMSGEO":
                    await SMSGeo(fields);
                    break;
                case "INFO":
                    await Info(Rest(fields, 1));
                    break;
                case "TOASTBROKER":
                    await ToastBroker(fields);
                    break;
                default:
                    await NewsMessage(text);
                    break;
            }
        }

        //*********************************************
        //Commands
        //*********************************************

        async Task RegisterDevice(string[] fields)
        {
            var _utils = new utilitys();
            string target = Field(fields, 1);
            string SRNummer = await _utils.Vretrieveset("SRNummer");
            if (await IsMe(target) || (SRNummer != null && SRNummer.Length > 0 && target == SRNummer))
            {
                MyRegistrationService.Register(this);
                await new BW0AzureServices().CreateServiceBusMSG("REGISTER: Gerät " + await MyID() + " wird neu registriert", "debug");
            }
        }

        async Task DebugMode(string[] fields)
        {
            if (!await IsMe(Field(fields, 1)))
            {
                return;
            }
            var _utils = new utilitys();
            if (Field(fields, 2) == "ON")
            {
                await _utils.Vsaveset("DebugSwitch", "1");
                await new BW0AzureServices().CreateServiceBusMSG("DEBUG: Debug für " + await MyID() + " eingeschaltet", "debug");
            }
            else if (Field(fields, 2) == "OFF")
            {
                await new BW0AzureServices().CreateServiceBusMSG("DEBUG: Debug für " + await MyID() + " ausgeschaltet", "debug");
                await _utils.Vsaveset("DebugSwitch", "0");
            }
        }

        async Task DirectMessage(string[] fields)
        {
            if (!await IsMe(Field(fields, 1)))
            {
                return;
            }
            string sender = Field(fields, 2);
            string Message = Rest(fields, 3);
            string name = await PartnerName(sender);

            string title = "Nachricht von " + name;
            Notify(title, Message, MainIntent(null));

            var Speak = await new utilitys().Vretrieveset("SpeachOn");
            if (Speak != null && Speak.Contains("1"))
            {
                var Speach = new TextToSpeechImplementation();
                Speach.Speak(this, title + ": " + Message);
            }
        }

        /// <summary>
        /// The sender asks for this device's position: it goes to the web server and to "geo1"
        /// as POSITION, like the scheduled position push.
        /// </summary>
        async Task GeoPush(string[] fields)
        {
            if (!await IsMe(Field(fields, 1)))
            {
                return;
            }
            var _utils = new utilitys();
            await _utils.Vsaveset("SecretPush", "1");
            var push = new FBExternalPush();
            await push.PushSettingGeoLocationUnchecked(await MyID());
        }

        async Task DelPartner(string[] fields)
        {
            if (!await IsMe(Field(fields, 1)))
            {
                return;
            }
            var _utils = new utilitys();
            string sender = Field(fields, 2);

            if (Field(fields, 3) == "OK")
            {
                // Answer to this device's own request.
                await _utils.Vsaveset("PartnerDelRes", "1");
                return;
            }

            var db_Partner = new DB_Partner();
            await db_Partner.CreateDB();
            string name = await db_Partner.SearchDeviceByID(sender);
            if (name != "Kein Eintrag")
            {
                await db_Partner.DeleteFromDB(name);
                Notify("Partner gelöscht", "Der Partner " + name + " hat die Partnerschaft beendet und wurde gelöscht.", MainIntent(null));
            }

            await new BW0AzureServices().SendRawNotificationAsync("DELPARTNER:" + sender + ":" + await MyID() + ":OK");
        }

        async Task AddPartner(string[] fields)
        {
            if (!await IsMe(Field(fields, 1)))
            {
                return;
            }
            string sender = Field(fields, 2);
            string name = Rest(fields, 3);
            if (sender.Length == 0)
            {
                return;
            }
            if (name.Length == 0)
            {
                name = sender;
            }

            var db_Partner = new DB_Partner();
            await db_Partner.CreateDB();
            if (await db_Partner.SearchDeviceByID(sender) == "Kein Eintrag")
            {
                await db_Partner.SaveToDB(name, sender, "");
                Notify("Neuer Partner", "Der Partner " + name + " wurde hinzugefügt.", MainIntent(null));
            }
        }

        /// <summary>
        /// ALLOW is the request of Partneredit on the other device: it is accepted unless the user
        /// has refused to be located (GeoSearchMe "0"), and the answer goes back as OK or DENY.
        /// </summary>
        async Task PartnerDev(string[] fields)
        {
            if (!await IsMe(Field(fields, 1)))
            {
                return;
            }
            var _utils = new utilitys();
            string sender = Field(fields, 2);
            string state = Field(fields, 3);

            if (state == "OK")
            {
                await _utils.Vsaveset("PARTNERDEV", "1");
                return;
            }
            if (state == "DENY")
            {
                await _utils.Vsaveset("PARTNERDEV", "2");
                return;
            }
            if (state != "ALLOW" || sender.Length == 0)
            {
                return;
            }

            bool allow = true;
            var GeoSearchMe = await _utils.Vretrieveset("GeoSearchMe");
            if (GeoSearchMe != null && GeoSearchMe.Contains("0"))
            {
                allow = false;
            }

            await new BW0AzureServices().SendRawNotificationAsync("PARTNERDEV:" + sender + ":" + await MyID() + ":" + (allow ? "OK" : "DENY"));

            string name = await PartnerName(sender);
            if (allow)
            {
                Notify("Partneranfrage", "Das Gerät " + name + " hat Sie als Partner eingetragen.", MainIntent(null));
            }
            else
            {
                Notify("Partneranfrage", "Die Partneranfrage von " + name + " wurde abgelehnt, weil Ihr Standort nicht freigegeben ist.", MainIntent(null));
            }
        }

        /// <summary>
        /// Live (LTMODE) or continuous (CTMODE) tracking switched from afar. ON needs the live
        /// tracking licence; live tracking ON also stamps LTMODETimer so that LocationUpdate2020
        /// switches it off after 120 minutes.
        /// </summary>
        async Task TrackingMode(string[] fields, string mode)
        {
            if (!await IsMe(Field(fields, 1)))
            {
                return;
            }
            var _utils = new utilitys();
            if (Field(fields, 2) == "ON")
            {
                if (!await LiveTrackingLicense())
                {
                    await new BW0AzureServices().CreateServiceBusMSG(mode + ": keine Live-Tracking-Lizenz auf " + await MyID(), "debug");
                    return;
                }
                await _utils.Vsaveset(mode, "1");
                if (mode == "LTMODE")
                {
                    await _utils.Vsaveset("LTMODETimer", DateTime.UtcNow.Ticks.ToString());
                }
                await _utils.Vsaveset("LSUpdate", "1");
            }
            else if (Field(fields, 2) == "OFF")
            {
                await _utils.Vsaveset(mode, "0");
                if (mode == "LTMODE")
                {
                    await _utils.Vsaveset("LTMODETimer", "0");
                }
                await _utils.Vsaveset("LSUpdate", "1");
            }
        }

        /// <summary>
        /// New terms: AGB "0" makes MainActivity ask for consent again at the next start, and the
        /// text is shown there as Hinweis.
        /// </summary>
        async Task NewAGB(string text)
        {
            var _utils = new utilitys();
            await _utils.Vsaveset("AGB", "0");
            if (text.Length > 2)
            {
                await _utils.Vsaveset("Hinweis", text);
            }
            Notify("Neue Nutzungsbedingungen", text.Length > 0 ? text : "Bitte bestätigen Sie beim nächsten Start die neuen Nutzungsbedingungen.", MainIntent(null));
        }

        /// <summary>
        /// Sends this device's position by SMS to the registered SMS recipients (AlertSMS1..5),
        /// as far as the SMS licence allows.
        /// </summary>
        async Task SMSGeo(string[] fields)
        {
            if (!await IsMe(Field(fields, 1)))
            {
                return;
            }
            var _utils = new utilitys();
            var _Azure = new BW0AzureServices();
            var SMSLic = await _utils.Vretrieveset("SMSAllertLicAktive");
            if (SMSLic == null || !SMSLic.Contains("1"))
            {
                await _Azure.CreateServiceBusMSG("SMSGEO: keine SMS-Lizenz auf " + await MyID(), "debug");
                return;
            }

            string Lalitude = "0";
            string Longitude = "0";
            string Altitude = "0";
            var AllowFineLocation = await _utils.Vretrieveset("AllowFineLocation");
            if (AllowFineLocation != null && AllowFineLocation.Contains("1"))
            {
                try
                {
                    var fusedLocationProviderClient = Android.Gms.Location.LocationServices.GetFusedLocationProviderClient(this);
                    var location = await fusedLocationProviderClient.GetLastLocationAsync();
                    if (location != null)
                    {
                        Lalitude = location.Latitude.ToString().Replace(",", ".");
                        Longitude = location.Longitude.ToString().Replace(",", ".");
                        Altitude = location.Altitude.ToString().Replace(",", ".");
                    }
                }
                catch
                {
                    // location services not availible or accessible
                }
            }

            string SMSText = "Standort auf Anfrage:\r\n";
            SMSText = SMSText + "Lalitude : " + Lalitude + "\r\nLongitude : " + Longitude + "\r\nAltitude : " + Altitude + "\r\n";
            SMSText = SMSText + "\r\n\r\n" + Lalitude + ":" + Longitude + "\r\n\r\n";
            SMSText = SMSText + "Geräte-ID : " + await MyID() + "\r\n\r\n";

            int sent = 0;
            for (int i = 1; i <= 5; i++)
            {
                var number = await _utils.Vretrieveset("AlertSMS" + i.ToString());
                if (number == null || number.Trim().Length == 0)
                {
                    continue;
                }
                int SIM = 0;
                var SIMSet = await _utils.Vretrieveset("SMS" + i.ToString() + "SIM");
                if (SIMSet != null && SIMSet.Contains("1"))
                {
                    SIM = 1;
                }
                try
                {
                    SmsManager smsManager = SIM == 1 ? utilitys.SmsManagerForSecondSim() : SmsManager.Default;
                    var Chunks = smsManager.DivideMessage(SMSText);
                    smsManager.SendMultipartTextMessage(number.Trim(), null, Chunks, null, null);
                    sent++;
                }
                catch (Exception ex)
                {
                    await _Azure.CreateServiceBusMSG("SMSGEO: FEHLER BEI SMS AUSLÖSUNG : " + ex.Message, "debug");
                }
            }
            if (sent > 0)
            {
                await _utils.Vsaveset("smsSend", "1");
            }
        }

        /// <summary>
        /// A notice for everyone: it is shown at once and again in MainActivity's info dialog
        /// (Hinweis) at the next start.
        /// </summary>
        async Task Info(string text)
        {
            if (text.Length == 0)
            {
                return;
            }
            await new utilitys().Vsaveset("Hinweis", text);
            Notify("Information", text, MainIntent(null));
        }

        /// <summary>
        /// New short news: MainActivity opens RSSView for the extra FromBroker, and RSSView then
        /// shows the short news feed once for the setting FromBroker "1".
        /// </summary>
        async Task ToastBroker(string[] fields)
        {
            if (!await IsMe(Field(fields, 1)))
            {
                return;
            }
            await new utilitys().Vsaveset("FromBroker", "1");
            if (await NotifyAllowed())
            {
                Notify("Eilmeldung", "Es liegen neue Kurznachrichten vor.", MainIntent("Broker"));
            }
        }

        /// <summary>
        /// A message without a command is news: the first line is ToastMessage, the whole text
        /// ToastMessageLong (both shown on the lock screen by MainActivity), its first link
        /// ToastURL (opened by WebPageToast and WebPageToastF; "0" when there is none).
        /// </summary>
        async Task NewsMessage(string text)
        {
            var _utils = new utilitys();
            string url = "0";
            foreach (var word in text.Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (word.StartsWith("http://") || word.StartsWith("https://"))
                {
                    url = word;
                    break;
                }
            }
            string shortText = text.Split('\n')[0].Trim();

            VariablenPublic.ToastMessage = shortText;
            VariablenPublic.ToastMessageLong = text;
            VariablenPublic.ToastURL = url;
            await _utils.Vsaveset("ToastMessage", shortText);
            await _utils.Vsaveset("ToastMessageLong", text);
            await _utils.Vsaveset("ToastURL", url);

            if (!await NotifyAllowed())
            {
                return;
            }

            PendingIntent contentIntent;
            if (url.Contains("http"))
            {
                var webintent = new Intent(this, typeof(WebPageToast));
                webintent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                webintent.PutExtra("ToastURL", url);
                contentIntent = PendingIntent.GetActivity(this, NextId(), webintent, PendingIntentFlags.UpdateCurrent);
            }
            else
            {
                contentIntent = MainIntent(null);
            }
            Notify("Neue Nachricht", text, contentIntent);
        }

        //*********************************************
        //Helpers
        //*********************************************

        static string Field(string[] fields, int index)
        {
            if (fields.Length > index)
            {
                return fields[index].Trim();
            }
            return "";
        }

        /// <summary>
        /// The fields from index on, joined again: a message text may contain ':'.
        /// </summary>
        static string Rest(string[] fields, int index)
        {
            if (fields.Length > index)
            {
                return string.Join(":", fields, index, fields.Length - index).Trim();
            }
            return "";
        }

        async Task<string> MyID()
        {
            var DeviceID = await new utilitys().Vretrieveset("DeviceID");
            if (DeviceID != null && DeviceID.Length > 0)
            {
                return DeviceID;
            }
            return VariablenPublic.DeviceHardwareID;
        }

        /// <summary>
        /// True when the recipient field names this device (stored DeviceID or the hardware ID
        /// Partneredit sends).
        /// </summary>
        async Task<bool> IsMe(string target)
        {
            if (target == null || target.Length == 0)
            {
                return false;
            }
            var DeviceID = await new utilitys().Vretrieveset("DeviceID");
            if (DeviceID != null && DeviceID.Length > 0 && target == DeviceID.Trim())
            {
                return true;
            }
            var HardwareID = VariablenPublic.DeviceHardwareID;
            return HardwareID != null && HardwareID.Length > 0 && target == HardwareID.Trim();
        }

        async Task<string> PartnerName(string DeviceID)
        {
            if (DeviceID == null || DeviceID.Length == 0)
            {
                return "unbekannt";
            }
            try
            {
                var db_Partner = new DB_Partner();
                await db_Partner.CreateDB();
                var name = await db_Partner.SearchDeviceByID(DeviceID);
                if (name != null && name != "Kein Eintrag")
                {
                    return name;
                }
            }
            catch
            {
            }
            return DeviceID;
        }

        async Task<bool> LiveTrackingLicense()
        {
            var LTLic = await new utilitys().Vretrieveset("LiveTrackingLicense");
            return LTLic != null && LTLic.Contains("1");
        }

        /// <summary>
        /// MainActivity stores NotifyAllow "1" once the app is set up (licence or first start
        /// done); until then news is stored but not announced.
        /// </summary>
        async Task<bool> NotifyAllowed()
        {
            var NotifyAllow = await new utilitys().Vretrieveset("NotifyAllow");
            return NotifyAllow != null && NotifyAllow.Contains("1");
        }

        static int NextId()
        {
            lock (notifyLock)
            {
                NotifyCounter++;
                return NotifyCounter;
            }
        }

        PendingIntent MainIntent(string FromBroker)
        {
            var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
            if (FromBroker != null)
            {
                intent.PutExtra("FromBroker", FromBroker);
            }
            return PendingIntent.GetActivity(this, NextId(), intent, PendingIntentFlags.UpdateCurrent);
        }

        void Notify(string title, string text, PendingIntent contentIntent)
        {
            try
            {
                var manager = NotificationManager.FromContext(this);
                var bigTextStyle = new Notification.BigTextStyle();
                bigTextStyle.BigText(text);

                Notification notification;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    var channel = new NotificationChannel(CHANNEL_ID, CHANNEL_NAME, NotificationImportance.Default);
                    channel.Description = "Special Messages appear in this channel";
                    manager.CreateNotificationChannel(channel);

                    notification = new Notification.Builder(this, CHANNEL_ID)
                        .SetContentTitle(title)
                        .SetContentText(text)
                        .SetStyle(bigTextStyle)
                        .SetSmallIcon(Resource.Drawable.EUBinaryIcon)
                        .SetContentIntent(contentIntent)
                        .SetAutoCancel(true)
                        .SetChannelId(CHANNEL_ID)
                        .Build();
                }
                else
                {
                    notification = new Notification.Builder(this)
                        .SetContentTitle(title)
                        .SetContentText(text)
                        .SetStyle(bigTextStyle)
                        .SetSmallIcon(Resource.Drawable.EUBinaryIcon)
                        .SetContentIntent(contentIntent)
                        .SetAutoCancel(true)
                        .Build();
                }
                manager.Notify(NextId(), notification);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Info(Tag, ex.Message);
            }
        }

        /// <summary>
        /// Every push goes into MessageDB.db, which AdminMessageView lists newest first.
        /// </summary>
        void SaveMessage(string text)
        {
            try
            {
                string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                var db = new SQLiteConnection(System.IO.Path.Combine(folder, "MessageDB.db"), true);
                db.CreateTable<MessageDB>();
                db.Insert(new MessageDB()
                {
                    Date = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"),
                    Message = text
                });
                db.Close();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Info(Tag, ex.Message);
            }
        }
    }
}
