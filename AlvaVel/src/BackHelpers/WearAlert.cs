/*
 * Android intent service that raises an alarm. On each intent it reloads geofence and alert
 * settings from the key-value store behind Vretrieveset, works out a position, and then posts a
 * high-priority notification. WearAlertSender takes the fused provider's last location, or else
 * the Store* values saved on earlier runs. It measures the distance to the stored geofence centre
 * in metres and writes position and distance back to the store. When the geofence switch is on it
 * shows a toast, may push a raw NOTIFY command, and may call SendAlert. SendAlert texts the
 * registered numbers through SendRegisteredSMS and SendSMS, then posts HPOSITION and POSITION
 * messages with retries. State passes between these methods both through public fields and through
 * stored keys, so the Store* values SendAlert falls back on are the ones WearAlertSender last
 * saved.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Util;
using Android.Gms.Location;
using Android.Content.Res;
using Android.Graphics;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using SQLite;
using InTheHand.Forms;
using System;
using AlvaVel;


namespace AlvaVel.BackHelpers
{
    /// <summary>
    /// Registered under a fixed service name, guarded by the job-scheduler bind permission and
    /// exported, so the system can start it with an intent addressed to that name.
    /// </summary>
    [Service(Name = "eu.telrivio.AlvaVel.WearAlert",
        Permission = "android.permission.BIND_JOB_SERVICE", Exported = true)]
    public class WearAlert : IntentService

    {
        static readonly string Tag = typeof(WearAlert) + ": ";
        static readonly int MY_JOB_ID = 201002;
        const string TAG = "GeoService";
        /// <summary>
        /// Set to true once the geofence branch of WearAlertSender has posted its toast. It is
        /// never reset in this class, so it stays true for the life of the instance.
        /// </summary>
        public bool ToastNotifySend;
        /// <summary>
        /// Geofence settings are kept as strings. The switches count as on whenever the stored text
        /// contains "1", so "1" and "10" both enable them. WearAlertSender fills all of these
        /// fields, with defaults when a key is missing.
        /// </summary>
        public string GeoFenceSet;
        public string GeoFenceAktiv;
        public string GeoFenceSMS;
        public string GeoFenceToast;
        public string GeoFenceLali1;
        public string GeoFenceLong1;
        public string GeoFenceR1;
        public string GeoFenceR2;
        public string GeoFenceR3;
        public string GeoMSGID;
        public string AlertSMSText;
        /// <summary>
        /// Current position in degrees, filled by WearAlertSender and overwritten by SendAlert's
        /// fallback path. Zero in both coordinates is treated as "no position", and the geofence
        /// actions are skipped in that case.
        /// </summary>
        public double LalitudeNow = 0;
        public double LongitudeNow = 0;
        public double AltitudeNow = 0;
        public bool setGeo = false;
        public double _Entfernung;
        /// <summary>
        /// Distance to the geofence centre in metres: the kilometre result of
        /// GetDistanceBetweenTwoPoints multiplied by 1000.
        /// </summary>
        public double Entfernung;
        /// <summary>
        /// Speed is held as text because it is either Location.Speed.ToString() or the stored
        /// StoreSpeed string.
        /// </summary>
        public string Speed;
        public bool DualSIM;
        public string TrackingOn;
        public static void EnqueueWork(Context context, Intent work)
        {
            var thisclass = Java.Lang.Class.FromType(typeof(WearAlert));
        }



        private string BadageControl = "G";
        private string GeoFTrigger = "";
        private string errorMessage = "";
        private string GeoFenceDetailMessage = "no Info P1";
        public string SBLalitude = "0";
        public string SBLongitude = "0";
        public string DeviceID = "0";
        public string GeoSearchMe = "0";
        public string GeoLicenseAktiv = "0";
        public bool SRRestRead = true;
        private List<GFList> _GFList = new List<GFList>();
        Android.Gms.Location.FusedLocationProviderClient fusedLocationProviderClient;



        /// <summary>
        /// Cancelled in OnDestroy when one exists, so that any work tied to its token stops along
        /// with the service.
        /// </summary>
        private CancellationTokenSource _cts;

        public override void OnDestroy()
        {
            if (_cts != null)
            {
                _cts.Cancel();
            }

            base.OnDestroy();
        }

        /// <summary>
        /// IntentService calls this on its worker thread. Because the method is async void, the
        /// base class only waits until the first await, so the service may finish while
        /// WearAlertSender is still running. Any exception thrown after an await cannot be caught
        /// by the caller.
        /// </summary>
        protected override async void OnHandleIntent(Intent intent)
        {
            var _Utils = new BW0utilitys();


            var DeviceIDA = await _Utils.Vretrieveset("DeviceID");
            if (DeviceIDA != null)

            {
                DeviceIDA.ToString();
            }


            var ReceiverIDA = await _Utils.Vretrieveset("ReceiverID");
            if (ReceiverIDA != null)

            {
                ReceiverIDA.ToString();
            }



            int notifyID = 2;
            var name = "BrokerChannel";

            var CHANNEL_ID = "Push_Channel_01";

            Java.Lang.ICharSequence nameX = new Java.Lang.String(name);
            var AzureServices = new BW0AzureServices();
            // Settings, location and alert dispatch are all completed first. The notification is
            // posted only after WearAlertSender returns, whether or not any alert was actually
            // sent.
            await WearAlertSender();

            var NotifyEvent = "Es wurde ein Alarm ausgelöst. In Abhängigkeit der Konfiguration, werden entsprechende Empfänger benachrichtigt.";
            var bigTextStyle = new Notification.BigTextStyle();
            bigTextStyle.BigText(NotifyEvent);

            // Notification channels exist from Android 8 (API 26) on, so only that branch creates
            // one and binds the builder to CHANNEL_ID. Creating a channel whose id already exists
            // does not make a second channel.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var notificationChannel = new NotificationChannel(CHANNEL_ID, nameX, NotificationImportance.High);
                notificationChannel.EnableLights(true);
                notificationChannel.EnableVibration(true);

                Notification notification = new Notification.Builder(this, CHANNEL_ID)
                                .SetContentTitle("Alarm ausgelöst über Werabele")
                                .SetContentText(NotifyEvent)
                                .SetCategory(Notification.CategoryAlarm)
                                .SetColorized(true)
                                .SetAutoCancel(true)
                                .SetStyle(bigTextStyle)
                                .SetLargeIcon(BitmapFactory.DecodeResource(Resources, Resource.Drawable.sosbutton))
                                .SetSmallIcon(Resource.Drawable.sosbutton)
                                .SetChannelId(CHANNEL_ID)
                                .Build();

                NotificationManager notificationManager = (NotificationManager)GetSystemService(NotificationService);
                notificationManager.CreateNotificationChannel(notificationChannel);
                // The fixed id 2 makes every alarm replace the previous notification rather than
                // stack up. SetAutoCancel removes it when the user taps it.
                notificationManager.Notify(notifyID, notification);
            }
            else
            { // Android < 8 Oreo Version
                Notification notification = new Notification.Builder(this)
                                .SetContentTitle("Alarm ausgelöst über Werabele")
                                .SetContentText(NotifyEvent)
                                .SetCategory(Notification.CategoryAlarm)
                                .SetAutoCancel(true)
                                .SetStyle(bigTextStyle)
                                .SetLargeIcon(BitmapFactory.DecodeResource(Resources, Resource.Drawable.sosbutton))
                                .SetSmallIcon(Resource.Drawable.sosbutton)
                                .Build();

                NotificationManager notificationManager = (NotificationManager)GetSystemService(NotificationService);
                notificationManager.Notify(notifyID, notification);
            }


        }




        /// <summary>
        /// Always returns true; the outcome shows only in the fields, the stored keys and the
        /// messages it sends. The settings load first, then the position, then the distance, then
        /// the stored values, and last the alert dispatch. The distance and the alert checks need
        /// the fields filled by the earlier steps.
        /// </summary>
        public async Task<bool> WearAlertSender()
        {
            var _Utils = new BW5utilitys();
            var _Azure = new BW5AzureServices();
            var _Conv = new BW5CharConverters();
            Android.Content.Res.Resources res = Resources;

            // The GeoFenceSet key acts as an "already configured" marker. If it is present, each
            // setting is read with its own default. If it is absent, every geofence field is set
            // to "0" in the else branch.
            var LOC_ValueA = await _Utils.Vretrieveset("GeoFenceSet");
            if (LOC_ValueA != null)
            {
                // The same key is read a second time; its value, or "0" if that read comes back
                // null, becomes GeoFenceSet.
                var LOC_ValueB = await _Utils.Vretrieveset("GeoFenceSet");
                if (LOC_ValueB != null)
                {
                    GeoFenceSet = LOC_ValueB.ToString();
                }
                else
                {
                    GeoFenceSet = "0";
                }


                var LOC_ValueC = await _Utils.Vretrieveset("GeoFenceAktiv");
                if (LOC_ValueC != null)
                {
                    GeoFenceAktiv = LOC_ValueC.ToString();
                }
                else
                {
                    GeoFenceAktiv = "0";
                }

                var LOC_ValueD = await _Utils.Vretrieveset("GeoFenceSMS");
                if (LOC_ValueD != null)
                {
                    GeoFenceSMS = LOC_ValueD.ToString();
                }
                else
                {
                    GeoFenceSMS = "0";
                }

                var LOC_ValueE = await _Utils.Vretrieveset("GeoFenceToast");
                if (LOC_ValueE != null)
                {
                    GeoFenceToast = LOC_ValueE.ToString();
                }
                else
                {
                    GeoFenceToast = "0";
                }

                var LOC_ValueF = await _Utils.Vretrieveset("GeoFenceLali1");
                if (LOC_ValueF != null)
                {
                    GeoFenceLali1 = LOC_ValueF.ToString();
                }
                else
                {
                    // These fallback coordinates match the ones the location fallback below uses
                    // when StoreLalitude/StoreLongitude are missing.
                    GeoFenceLali1 = "34.761347";
                }


                var LOC_ValueG = await _Utils.Vretrieveset("GeoFenceLong1");
                if (LOC_ValueG != null)
                {
                    GeoFenceLong1 = LOC_ValueG.ToString();
                }
                else
                {
                    GeoFenceLong1 = "-40.973976";
                }
                var LOC_ValueH = await _Utils.Vretrieveset("GeoFenceR1");
                if (LOC_ValueH != null)
                {
                    GeoFenceR1 = LOC_ValueH.ToString();
                }
                else
                {
                    GeoFenceR1 = "100";
                }


                var LOC_ValueI = await _Utils.Vretrieveset("GeoFenceR2");
                if (LOC_ValueI != null)
                {
                    GeoFenceR2 = LOC_ValueI.ToString();
                }
                else
                {
                    GeoFenceR2 = "500";
                }

                var LOC_ValueK = await _Utils.Vretrieveset("GeoFenceR3");
                if (LOC_ValueK != null)
                {
                    GeoFenceR3 = LOC_ValueK.ToString();
                }
                else
                {
                    GeoFenceR3 = "100";
                }

                var LOC_ValueL = await _Utils.Vretrieveset("GeoMSGID");
                if (LOC_ValueL != null)
                {
                    GeoMSGID = LOC_ValueL.ToString();
                }
                else
                {
                    GeoMSGID = "";
                }


                var LOC_ValueM = await _Utils.Vretrieveset("AlertSMSText");
                if (LOC_ValueM != null)
                {
                    AlertSMSText = LOC_ValueM.ToString();
                }
                else
                {
                    // With no stored text, the localized Alertmessage1 resource becomes the
                    // message sent in NOTIFY commands.
                    AlertSMSText = res.GetString(Resource.String.Alertmessage1);
                }



            }
            else  // Initialwert
            {
                GeoFenceSet = "0";
                GeoFenceAktiv = "0";
                GeoFenceSMS = "0";
                GeoFenceToast = "0";
                GeoFenceLali1 = "0";
                GeoFenceLong1 = "0";
                GeoFenceR1 = "0";
                GeoFenceR2 = "0";
                GeoFenceR3 = "0";
                // Only the geofence fields are zeroed here. A GeoFenceAktiv of "0" means the alert
                // branch at the end cannot run for an unconfigured device.
                GeoMSGID = "0";
            }

            bool AllowFineLocation = false;
            var ALLOC_ValueAA = await _Utils.Vretrieveset("AllowFineLocation");
            if (ALLOC_ValueAA != null)
            {
                // Fine location is used only when the stored flag contains "1". Otherwise the
                // position is forced to 0/0, which also disables the geofence actions below.
                if (ALLOC_ValueAA.Contains("1"))
                {
                    AllowFineLocation = true;
                }
            }

            if (AllowFineLocation == true)
            {
                try
                {
                    fusedLocationProviderClient = Android.Gms.Location.LocationServices.GetFusedLocationProviderClient(this);
                    // GetLastLocationAsync returns the cached fix and can be null, for example
                    // when no fix has been obtained yet. The null case falls through to the stored
                    // last position.
                    Location location = await fusedLocationProviderClient.GetLastLocationAsync(); //çonfigur erzeugt häufig Null Ref.

                    if (location != null)
                    {
                        LalitudeNow = location.Latitude;
                        LongitudeNow = location.Longitude;
                        AltitudeNow = location.Altitude;
                        Speed = location.Speed.ToString();

                        // The live fix is saved under LalitudeNow/LongitudeNow. The Store* keys
                        // that the fallback reads are written further down, for both live and
                        // fallback positions.
                        await _Utils.Vsaveset("LalitudeNow", LalitudeNow.ToString());
                        await _Utils.Vsaveset("LongitudeNow", LongitudeNow.ToString());
                    }
                    else // Fall back LastLoc
                    {
                        // Each stored value falls back to a fixed literal when missing. The
                        // strings go through _Conv.ConvertToDouble, so their parse rules decide
                        // the result for text that is not numeric.
                        var StoreLalitudeA = await _Utils.Vretrieveset("StoreLalitude");
                        var StoreLalitude = "34.761347";
                        if (StoreLalitudeA != null)
                        {
                            StoreLalitude = StoreLalitudeA.ToString();
                        }

                        var StoreLongitudeA = await _Utils.Vretrieveset("StoreLongitude");
                        var StoreLongitude = "-40.973976";
                        if (StoreLongitudeA != null)
                        {
                            StoreLongitude = StoreLongitudeA.ToString();
                        }

                        var StoreAltitudeA = await _Utils.Vretrieveset("StoreAltitude");
                        var StoreAltitude = "0";
                        if (StoreAltitudeA != null)
                        {
                            StoreAltitude = StoreAltitudeA.ToString();
                        }


                        var StoreSpeedA = await _Utils.Vretrieveset("StoreSpeed");
                        var StoreSpeed = "0";
                        if (StoreSpeedA != null)
                        {
                            StoreSpeed = StoreSpeedA.ToString();
                        }

                        LalitudeNow = _Conv.ConvertToDouble(StoreLalitude);
                        LongitudeNow = _Conv.ConvertToDouble(StoreLongitude);
                        AltitudeNow = _Conv.ConvertToDouble(StoreAltitude);
                        Speed = StoreSpeed;
                    }
                }
                catch
                {
                    // Any exception from the provider lands here. The position fields then keep
                    // whatever they held before, which is 0 on a fresh instance, so the geofence
                    // branch is skipped.
                    await _Azure.CreateServiceBusMSG("GeofenceTransition 1082 Null Reference Location", "debug");
                }
            }
            else  // ende-> nur wenn Genauigkeit aktiv wird auch mitgegeben
            {
                LalitudeNow = 0;
                LongitudeNow = 0;
                AltitudeNow = 0;
                Speed = "0";
            }

            bool AlertActive = false;
            // Active only with a "1" stored, as SendAlert requires before it posts positions.
            var LOC_Value = await _Utils.Vretrieveset("AlertActive");
            if (LOC_Value != null && LOC_Value.Contains("1"))
            {
                AlertActive = true;
            }

            var GeoFenceLali1I = _Conv.ConvertToDouble(GeoFenceLali1);
            var GeoFenceLong1I = _Conv.ConvertToDouble(GeoFenceLong1);
            // Both sides are in decimal degrees. Example: the current position 0,1 against a
            // centre at 0,0 gives about 111.19 km, which becomes about 111190 m on the next line.
            Entfernung = GetDistanceBetweenTwoPoints(LalitudeNow, LongitudeNow, GeoFenceLali1I, GeoFenceLong1I);
            Entfernung = (1000 * Entfernung); // Umrechnung in Meter



            // "{0,5:0.00}" rounds to two decimals and left-pads to width 5, so 3.5 becomes " 3.50"
            // and 111190.0 becomes "111190.00".
            var CAlt = string.Format("{0,5:0.00}", AltitudeNow);
            var CEntf = string.Format("{0,5:0.00}", Entfernung);
            // These stored values are what the fallback paths here and in SendAlert read on the
            // next run when no live fix is available.
            await _Utils.Vsaveset("StoreLalitude", LalitudeNow.ToString());
            await _Utils.Vsaveset("StoreLongitude", LongitudeNow.ToString());
            await _Utils.Vsaveset("Entfernung", CEntf.ToString());
            await _Utils.Vsaveset("StoreAltitude", CAlt.ToString());
            // Speed is a string, and the numeric pattern does not apply to strings, so this only
            // pads it to width 5.
            var CSpe = string.Format("{0,5:0.00}", Speed);
            await _Utils.Vsaveset("StoreSpeed", CSpe.ToString());

            // Runs whenever the geofence switch contains "1" and a non-zero position is known. The
            // distance is stored but not compared with GeoFenceR1–R3 in this method.
            if (GeoFenceAktiv.Contains("1") && LalitudeNow != 0 && LongitudeNow != 0)
            {

                // A toast needs a Looper thread, and IntentService work runs on a background
                // thread, so the toast is posted to the main looper. Any failure inside it is
                // ignored so that it cannot stop the alert.
                var uiHandler = new Handler(Looper.MainLooper);
                uiHandler.Post(() =>
                {
                    try
                    {
                        Android.Widget.Toast.MakeText(this, "Homezone verlassen - Alarme werden ausgelöst", Android.Widget.ToastLength.Long).Show();
                    }
                    catch
                    {
                        // nichts tun
                    }

                });

                ToastNotifySend = true;

                // The push command needs both the toast switch and a non-empty GeoMSGID. GeoMSGID
                // is "" only when its key is missing in the configured branch.
                if (GeoFenceToast.Contains("1") && GeoMSGID.Length > 0)
                {
                    var DeviceIDA = await _Utils.Vretrieveset("DeviceID");
                    if (DeviceIDA != null)
                    {
                        DeviceID = DeviceIDA.ToString();
                    }

                    // Colon-separated fields: NOTIFY, message id, alert text, distance in metres,
                    // and device id. A colon inside AlertSMSText or an id would add extra fields
                    // for whoever splits this string.
                    var CommCommand = "NOTIFY:" + GeoMSGID + ":" + AlertSMSText + ":" + CEntf.ToString() + ":" + DeviceID;
                    await _Azure.SendRawNotificationAsync(CommCommand);

                }


                // SMS and position alarms need both the AlertActive flag and the geofence SMS
                // switch. The debug message is sent after SendAlert has finished, retries
                // included.
                if (AlertActive && GeoFenceSMS.ToString().Contains("1"))
                {
                    await SendAlert(); //SMS
                    await _Azure.CreateServiceBusMSG("SMS-BModul: SMS Alarm ausgelöst", "debug");
                }


            }

            return true;
        }

        /// <summary>
        /// Reloads every setting it needs from the store rather than using the fields, so it works
        /// even when called on its own. Position strings come from the live fix, the stored last
        /// position, or "0" when fine location is off. The SMS goes out first, then the position
        /// messages with retries. Always returns true.
        /// </summary>
        public async Task<bool> SendAlert()
        {
            var _Azure = new BW5AzureServices();
            var _utilitys = new BW5utilitys();
            var _Conv = new BW5CharConverters();

            bool AllowFineLocation = false;
            var LOC_ValueAA = await _utilitys.Vretrieveset("AllowFineLocation");
            if (LOC_ValueAA != null)
            {
                if (LOC_ValueAA.Contains("1"))
                {
                    AllowFineLocation = true;
                }
            }


            // + Ergänzung um letzte gesicherte Position
            var myAltitude = "";
            var myLalitude = "";
            var myLongitude = "";

            if (AllowFineLocation == true)
            {
                // The flag lets the debug report be awaited outside the catch block. If the
                // provider throws, the position strings stay empty and the SMS and position
                // messages carry blank coordinates.
                int ErrFlag = 0;
                try
                {
                    fusedLocationProviderClient = Android.Gms.Location.LocationServices.GetFusedLocationProviderClient(this);
                    Location location = await fusedLocationProviderClient.GetLastLocationAsync(); //çonfigur erzeugt häufig Null Ref.

                    // The live fix is formatted with double.ToString, which follows the device
                    // culture. The fallback passes the stored strings through unchanged.
                    if (location != null)
                    {
                        myAltitude = location.Altitude.ToString();
                        myLalitude = location.Latitude.ToString();
                        myLongitude = location.Longitude.ToString();
                    }
                    else // Fall back LastLoc
                    {


                        var StoreLalitudeA = await _utilitys.Vretrieveset("StoreLalitude");
                        var StoreLalitude = "34.761347";
                        if (StoreLalitudeA != null)
                        {
                            StoreLalitude = StoreLalitudeA.ToString();
                        }

                        var StoreLongitudeA = await _utilitys.Vretrieveset("StoreLongitude");
                        var StoreLongitude = "-40.973976";
                        if (StoreLongitudeA != null)
                        {
                            StoreLongitude = StoreLongitudeA.ToString();
                        }

                        var StoreAltitudeA = await _utilitys.Vretrieveset("StoreAltitude");
                        var StoreAltitude = "0";
                        if (StoreAltitudeA != null)
                        {
                            StoreAltitude = StoreAltitudeA.ToString();
                        }

                        // The fallback also updates the shared position fields, so later code on
                        // this instance sees the stored position.
                        LalitudeNow = _Conv.ConvertToDouble(StoreLalitude);
                        LongitudeNow = _Conv.ConvertToDouble(StoreLongitude);
                        AltitudeNow = _Conv.ConvertToDouble(StoreAltitude);


                        myAltitude = StoreAltitude;
                        myLalitude = StoreLalitude;
                        myLongitude = StoreLongitude;
                    }
                }
                catch
                {
                    ErrFlag = 1;
                }

                if (ErrFlag == 1)
                {
                    await _Azure.CreateServiceBusMSG("GeofenceTransition 1188 Null Reference Location", "debug");
                }

            }
            else   // wenn coarse
            {
                myAltitude = "0";
                myLalitude = "0";
                myLongitude = "0";

            }

            // "unknown" is the device id sent when no DeviceID setting exists.
            string DeviceID = "unknown";
            string GeoSearchMe = "0";
            var uDevID = await _utilitys.Vretrieveset("DeviceID");
            if (uDevID != null)
            {
                DeviceID = uDevID.ToString();
            }
            var uSerchMe = await _utilitys.Vretrieveset("GeoSearchMe");
            if (uSerchMe != null)
            {
                GeoSearchMe = uSerchMe.ToString();
            }

            var uMsgID = await _utilitys.Vretrieveset("GeoMSGID");
            if (uMsgID != null)
            {
                uMsgID.ToString();
            }

            var Entfernung = await _utilitys.Vretrieveset("Entfernung");
            if (Entfernung != null)
            {
                Entfernung.ToString();
            }
            var LOC_ValueE = await _utilitys.Vretrieveset("DualSIM");
            // DualSIM only ever goes from false to true here. The SIM used per recipient is chosen
            // in SendRegisteredSMS from the SMSnSIM keys.
            if (LOC_ValueE != null && LOC_ValueE.Contains("1"))
            {
                DualSIM = true;
            }


            bool AlertActive = false;
            var LOC_Value = await _utilitys.Vretrieveset("AlertActive");
            if (LOC_Value != null && LOC_Value.ToString().Contains("1"))
            {
                AlertActive = true;
            }

            string AlertSMSText = "";
            var LOC_ValueB = await _utilitys.Vretrieveset("AlertSMSText");
            if (LOC_ValueB != null)
            {
                AlertSMSText = LOC_ValueB.ToString();
            }


            // SMS is sent only when this key contains "1", independent of AlertActive, which
            // controls the position messages.
            var SMSAllertLicAktive = "0"; // SMS-Versand ist ein dedizierter Schalter
            var LOC_ValueCC = await _utilitys.Vretrieveset("SMSAllertLicAktive");
            if (LOC_ValueCC != null && LOC_ValueCC.ToString().Contains("1"))
            {
                SMSAllertLicAktive = "1";
            }

            // Debug SMS………..
            _Azure.CreateServiceBusMSG("Geofence Status: SMSLizenz = " + SMSAllertLicAktive, "debug");

            bool AlertSendPos = false;
            var LOC_ValueD = await _utilitys.Vretrieveset("AlertSendPos");
            if (LOC_ValueD != null && LOC_ValueD.ToString().Contains("1"))
            {
                AlertSendPos = true;
            }

            bool AlertSendID = false;
            var LOC_ValueE1 = await _utilitys.Vretrieveset("AlertSendID");
            if (LOC_ValueE1 != null && LOC_ValueE1.ToString().Contains("1"))
            {
                AlertSendID = true;
            }


            // Example: text "Help", AlertSendPos on, position 48.1/11.5/520, and AlertSendID on.
            // The message becomes "Alarm ausgelöst:Help", then lines "Lalitude : 48.1", "Longitude
            // : 11.5" and "Altitude : 520", then "48.1:11.5" set apart by blank lines, then
            // "Geräte-ID : " plus the id.
            if (SMSAllertLicAktive == "1")
            {
                var SMSText = "Alarm ausgelöst:" + AlertSMSText;
                SMSText = SMSText + "\r\n";

                if (AlertSendPos == true)
                {
                    SMSText = SMSText + "Lalitude : " + myLalitude.ToString() + "\r\nLongitude : " + myLongitude.ToString() + "\r\nAltitude : " + myAltitude.ToString() + "\r\n";
                    // The coordinate pair is repeated as a bare "lat:long" line between blank
                    // lines, apart from the labelled lines above.
                    SMSText = SMSText + "\r\n\r\n" + myLalitude.ToString() + ":" + myLongitude.ToString() + "\r\n\r\n";
                }

                if (AlertSendID == true)
                {
                    SMSText = SMSText + "Geräte-ID : " + DeviceID + "\r\n\r\n";
                }


                await SendRegisteredSMS(SMSText);
            }

            if (AlertActive == true)
            {
                int retrycount = 0;
                bool tFlag = false;
                bool aFlag = false;
                bool pFlag = false;

                // Up to 10 attempts with 10 s between failures. A success sets retrycount to 10 to
                // leave the loop at once. If every attempt fails, the 10th failure raises
                // retrycount to 10 and ends the loop after about 100 s of waiting.
                do
                {
                    aFlag = await _Azure.CreateServiceBusMSG("HPOSITION:" + DeviceID.ToString() + ":" + myLalitude.ToString() + ":" + myLongitude.ToString() + ":" + GeoSearchMe.ToString(), "emergency");

                    if ((aFlag == false) && (retrycount < 10))
                    {
                        await Task.Delay(10000);
                        retrycount++;
                    }
                    else
                    {
                        retrycount = 10;
                    }

                } while (retrycount < 10);

                retrycount = 0;
                // A one-second gap separates the emergency message from the geo1 message. The
                // second loop follows the same retry rule.
                await Task.Delay(1000);
                do
                {
                    // Same fields as HPOSITION (device id, latitude, longitude, GeoSearchMe) but
                    // sent to the "geo1" channel instead of "emergency".
                    pFlag = await _Azure.CreateServiceBusMSG("POSITION:" + DeviceID.ToString() + ":" + myLalitude.ToString() + ":" + myLongitude.ToString() + ":" + GeoSearchMe.ToString(), "geo1");
                    if (pFlag == false && retrycount < 10)
                    {
                        await Task.Delay(10000);
                        retrycount++;
                    }
                    else
                    {
                        retrycount = 10;
                    }
                }
                while (retrycount < 10);


                if (tFlag == false || aFlag == false || pFlag == false)
                {
                    await Task.Delay(3500);
                }
            }

            return true;
        }

        /// <summary>
        /// SIM 0 uses the default SmsManager and SIM 1 the manager returned by
        /// SmsManagerForSecondSim. For any other value no message is sent, but "smsSend" is still
        /// saved. Failures are caught and reported as a debug message, so the method always returns
        /// true.
        /// </summary>
        public async Task<bool> SendSMS(string ReceiverID, string SMSMessage, int SIM)
        {
            var _Utils = new BW5utilitys();

            try
            {
                if (SIM == 0)
                {
                    var smsManager = Android.Telephony.SmsManager.Default;
                    // DivideMessage splits the text into parts that each fit one SMS. Sending them
                    // as a multipart message lets short and long texts use the same call.
                    var Chunks = smsManager.DivideMessage(SMSMessage);
                    smsManager.SendMultipartTextMessage(ReceiverID, null, Chunks, null, null); // Automatisch lang und Kurz
                }

                if (SIM == 1)
                {
                    var smsManager = Helpers.utilitys.SmsManagerForSecondSim();
                    var Chunks = smsManager.DivideMessage(SMSMessage);
                    smsManager.SendMultipartTextMessage(ReceiverID, null, Chunks, null, null); // Automatisch lang und Kurz
                }
                await _Utils.Vsaveset("smsSend", "1");

            }
            catch (Exception ex)
            {
                var AzureServices = new BW5AzureServices();
                await AzureServices.CreateServiceBusMSG("SMS-BModul: FEHLER BEI SMS AUSLÖSUNG : " + ex.Message.ToString(), "debug");
            }

            await Task.Delay(10);
            return true;

        }


        /// <summary>
        /// Reads recipient numbers AlertSMS1 to AlertSMS5, each defaulting to "". An empty number
        /// is skipped; for the others, the matching SMSnSIM flag picks SIM 1 when it contains "1".
        /// Recipients are texted one after another in order 1 to 5.
        /// </summary>
        public async Task<bool> SendRegisteredSMS(string Message)
        {
            var _Utils = new BW5utilitys();
            string AlertSMS1 = "";
            var AlertSMS1A = await _Utils.Vretrieveset("AlertSMS1");
            if (AlertSMS1A != null)
            {
                AlertSMS1 = AlertSMS1A.ToString();
            }

            string AlertSMS2 = "";
            var AlertSMS2A = await _Utils.Vretrieveset("AlertSMS2");
            if (AlertSMS2A != null)
            {
                AlertSMS2 = AlertSMS2A.ToString();
            }

            string AlertSMS3 = "";
            var AlertSMS3A = await _Utils.Vretrieveset("AlertSMS3");
            if (AlertSMS3A != null)
            {
                AlertSMS3 = AlertSMS3A.ToString();
            }

            string AlertSMS4 = "";
            var AlertSMS4A = await _Utils.Vretrieveset("AlertSMS4");
            if (AlertSMS4A != null)
            {
                AlertSMS4 = AlertSMS4A.ToString();
            }

            string AlertSMS5 = "";
            var AlertSMS5A = await _Utils.Vretrieveset("AlertSMS5");
            if (AlertSMS5A != null)
            {
                AlertSMS5 = AlertSMS5A.ToString();
            }




            if (AlertSMS1 != "" && AlertSMS1 != null)
            {

                int SIM = 0;
                // The null-conditional read makes a missing SMS1SIM key count as false, which
                // keeps SIM 0.
                if (((await _Utils.Vretrieveset("SMS1SIM"))?.Contains("1") == true))
                {
                    SIM = 1;
                }


                await SendSMS(AlertSMS1, Message, SIM);
            }

            if (AlertSMS2 != "" && AlertSMS1 != null)
            {
                int SIM = 0;
                if (((await _Utils.Vretrieveset("SMS2SIM"))?.Contains("1") == true))
                {
                    SIM = 1;
                }

                await SendSMS(AlertSMS2, Message, SIM);
            }

            if (AlertSMS3 != "" && AlertSMS1 != null)
            {
                int SIM = 0;
                if (((await _Utils.Vretrieveset("SMS3SIM"))?.Contains("1") == true))
                {
                    SIM = 1;
                }

                await SendSMS(AlertSMS3, Message, SIM);
            }

            if (AlertSMS4 != "" && AlertSMS1 != null)
            {
                int SIM = 0;
                if (((await _Utils.Vretrieveset("SMS4SIM"))?.Contains("1") == true))
                {
                    SIM = 1;
                }

                await SendSMS(AlertSMS4, Message, SIM);
            }

            if (AlertSMS5 != "" && AlertSMS1 != null)
            {
                int SIM = 0;
                if (((await _Utils.Vretrieveset("SMS5SIM"))?.Contains("1") == true))
                {
                    SIM = 1;
                }

                await SendSMS(AlertSMS5, Message, SIM);
            }

            return true;

        }



        /// <summary>
        /// Spherical law of cosines. The central angle is converted to degrees, times 60 gives
        /// nautical miles, times 1.1515 statute miles, and times 1.609344 kilometres. Example: 0,0
        /// to 0,1 gives an angle of 1°, so 60 × 1.1515 = 69.09 miles, or about 111.19 km.
        /// </summary>
        public static double GetDistanceBetweenTwoPoints(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            double dlo;

            // Only the longitude difference enters the cosine term, so the sign of dlo does not
            // matter.
            dlo = (longitude1 - longitude2);

            var result = ConvertRadiansToDecimalDegrees(
                Math.Acos(Math.Sin(ConvertDecimalDegreesToRadians(latitude1)) * Math.Sin(ConvertDecimalDegreesToRadians(latitude2)) +
                (Math.Cos(ConvertDecimalDegreesToRadians(latitude1)) * Math.Cos(ConvertDecimalDegreesToRadians(latitude2)) *
                Math.Cos(ConvertDecimalDegreesToRadians(dlo)))) * 60 * 1.1515) * 1.609344;

            return result;
        }


        private static double ConvertDecimalDegreesToRadians(double degree)
        {
            return (degree * Math.PI / (180.0));
        }
        private static double ConvertRadiansToDecimalDegrees(double radian)
        {
            return (radian / Math.PI) * 180.0;
        }

    }


    /// <summary>
    /// SQLite row for a logged distance sample. Id is assigned by the database on insert.
    /// </summary>
    public class GFLogData
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public double Distance { get; set; }
        public string TimeTick { get; set; }
        public bool Valid { get; set; }
    }


    /// <summary>
    /// In-memory counterpart of GFLogData without the key. The service keeps a list of these in
    /// _GFList.
    /// </summary>
    public class GFList
    {
        public double Distance { get; set; }
        public string TimeTick { get; set; }
        public bool Valid { get; set; }
    }



    /// <summary>
    /// Binder that hands a bound client the GeofenceTransitionsIntentService instance it was
    /// created with. IsBound is only a flag for callers to set; nothing here changes it.
    /// </summary>
    public class GeofenceTransitionsIntentServiceBinder : Binder
    {
        protected GeofenceTransitionsIntentService service;
        public GeofenceTransitionsIntentService Service
        {
            get
            {
                return service;
            }
        }
        public bool IsBound { get; set; }
        public GeofenceTransitionsIntentServiceBinder(GeofenceTransitionsIntentService service)
        {
            this.service = service;
        }
    }



}
