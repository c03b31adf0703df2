/*
 * Runs as a foreground Android service whose timer periodically reads a stored distance from a
 * home point, compares it with two radii (R1 inner, R2 outer) and the previous reading, and reacts
 * to the result. Each timer tick goes PerformBackgroundWork → GeofenceUpdatesCheck →
 * CheckDespedencyServices. GeofenceUpdatesCheck logs samples to a local SQLite table and posts
 * colour-coded status notifications through SendNotification. When the distance is beyond R1, it
 * starts the alarm path: a full-screen notification, the AlertButton activity, AlertSender
 * (position, distance, toast, push message) and SendAlert (SMS through SendRegisteredSMS/SendSMS,
 * Service Bus position messages). State is shared through settings read and written with
 * BW5utilitys, such as the "0"/"1" flags SendAlarm, smsSend and toastSend and the keys Entfernung,
 * LastEntfernung and ToastMsgID, and through instance fields such as SRRestRead and
 * ToastNotifySend.
 */
using Android.App;
using Android.Content;
using Android.Gms.Location;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Widget;
using AlvaVel.Common;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Location = Android.Locations.Location;

namespace AlvaVel.BackHelpers
{
    /// <summary>
    /// Exported under a fixed Java class name and guarded by the BIND_JOB_SERVICE permission, so
    /// outside callers must hold that permission to start or bind it.
    /// </summary>
    [Service(Exported = true, Enabled = true, Permission = "android.permission.BIND_JOB_SERVICE", Name = "eu.telrivio.AlvaVel.Services.GeofenceTransitionsIntentService")]
    public class GeofenceTransitionsIntentService : Service
    {
        private const string TAG = "GeoService";
        /// <summary>
        /// Colour key that SendNotification reads on each call: "G" selects green, "Y" yellow and
        /// "R" red for the icon, accent and light; GeofenceUpdatesCheck sets it just before each
        /// notification.
        /// </summary>
        private string BadageControl = "G";
        /// <summary>
        /// Filled by GetGeofenceTransitionDetails with the comma-joined request ids of the
        /// triggering geofences.
        /// </summary>
        private string GeoFTrigger = "";
        private string errorMessage = "";
        private string GeoFenceDetailMessage = "no Info P1";

        /// <summary>
        /// In-memory guard for AlertSender. It is set after the first alert toast of an excursion
        /// and cleared when the distance is back within R1. It is not persisted, so a new service
        /// instance starts with false.
        /// </summary>
        public bool ToastNotifySend;
        public string SBLalitude = "0";
        public string SBLongitude = "0";
        public string DeviceID = "0";
        public string GeoSearchMe = "0";
        public string GeoFenceAktiv = "0";
        public string GeoFenceSet;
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
        /// Position last resolved by AlertSender or SendAlert: the fused last location, the stored
        /// fallback, or zeros when fine location is not allowed.
        /// </summary>
        public double LalitudeNow;
        public double LongitudeNow;
        public double AltitudeNow;
        public bool setGeo = false;
        /// <summary>
        /// Entfernung holds the distance in metres from the home point, computed in AlertSender.
        /// </summary>
        public double _Entfernung;
        public double Entfernung;
        public string GeoLicenseAktiv = "0";
        public string TrackingOn = "0";
        private string ADMLicense = "0";
        private string Altitude;
        private string Speed;
        private string GEntfernung;
        private string LastEntfernung;
        private string SendAlarm;
        private string TMSGID;
        private string toastSend;
        private string smsSend;
        private bool DualSIM;
        /// <summary>
        /// Set when the full-screen alarm is posted on Android 8.1+; the next "home zone left"
        /// status notification is then skipped once and the flag cleared, so the user does not get
        /// both.
        /// </summary>
        public bool HomeZoneverlassenToast = false;
        /// <summary>
        /// True means the geofence settings must be reloaded from storage. It starts true and is
        /// set again whenever "GFUpdate" contains "1". GeofenceUpdatesCheck and
        /// StartLocationServices both read it, and each clears it after loading.
        /// </summary>
        public bool SRRestRead = true;

        /// <summary>
        /// Distance samples waiting to be inserted into GeoFDatabase.db; items stay here across
        /// ticks until the database file exists.
        /// </summary>
        private List<GFList> _GFList = new List<GFList>();

        /// <summary>
        /// Extra key that carries the notification id on the wear action intent; EXTRA_ACTION_REPLY
        /// is the key of the reply remote input.
        /// </summary>
        public const string REQUEST_CODE = "request_code";
        public const string EXTRA_ACTION_REPLY = "extra_action_reply";

        /// <summary>
        /// Start intent kept from OnStartCommand and handed to GeofenceUpdatesCheck on every timer
        /// tick.
        /// </summary>
        Android.Content.Intent intent;
        Android.App.Notification notification;

        /// <summary>
        /// Rebuilt by each SendNotification call; tapping the status notification opens
        /// AlertButton.
        /// </summary>
        Android.Content.Intent intenttoast;
        Android.App.PendingIntent pendingIntenttoast;

        private static readonly object _syncLock = new object();
        /// <summary>
        /// Counts acquisitions made by SetWakeLock.
        /// </summary>
        int wakelockcount = 0;

        /// <summary>
        /// Stays true until the "GFS" setting contains "0"; after that PerformBackgroundWork stops
        /// running the dependency checks for this instance.
        /// </summary>
        private bool ServiceStart = true;
        /// <summary>
        /// 0 when idle, 1 while a GeofenceUpdatesCheck is in flight; it is swapped atomically so
        /// overlapping timer callbacks skip the check instead of running it twice.
        /// </summary>
        private int checkRunning = 0;

        /// <summary>
        /// Obtained afresh in AlertSender and SendAlert before each last-location query.
        /// </summary>
        private FusedLocationProviderClient fusedLocationProviderClient;

        /// <summary>
        /// Runs for every start request: it logs, keeps the intent, goes foreground and arms or
        /// re-arms the timer. NotSticky means the system does not recreate the service after a kill
        /// unless a start is pending; other code, such as the receiver of the broadcast sent in
        /// OnDestroy, has to restart it.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent _intent, StartCommandFlags flags, int startId)
        {
            BW5AzureServices _Azure = new BW5AzureServices();
            _Azure.CreateServiceBusMSG("GeofenceService started", "debug");
            intent = _intent;
            // Goes foreground before any other work. A service started with StartForegroundService
            // must call StartForeground within a few seconds, or the system stops it.
            StartForeGroundNotify();
            InitializeBackgroundWork();

            return StartCommandResult.NotSticky;
        }

        /// <summary>
        /// Builds the ongoing "service running" notification and promotes the service to the
        /// foreground with it; tapping it opens AlertButton with a cleared task.
        /// </summary>
        private void StartForeGroundNotify()
        {
            const int notificationId = 10;

            string NOTIFICATION_CHANNEL_NAME = "ServiceChannel";
            String NOTIFICATION_CHANNEL_ID = "Service_channel_01";
            Java.Lang.ICharSequence name = new Java.Lang.String(NOTIFICATION_CHANNEL_NAME);

            var resources = this.Resources;
            var FNotificationIntent = new Intent(this, typeof(AlertButton));
            FNotificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
            PendingIntent FPendingIntent = PendingIntent.GetActivity(this, 0, FNotificationIntent, PendingIntentFlags.UpdateCurrent);

            // Android 8+ requires a channel; it is created before StartForeground posts a
            // notification on it. Older versions build the same notification without a channel.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationChannel FNotificationChannel = new NotificationChannel(NOTIFICATION_CHANNEL_ID, name, NotificationImportance.High);
                FNotificationChannel.EnableLights(false);
                FNotificationChannel.EnableVibration(false);

                notification = new Notification.Builder(this, NOTIFICATION_CHANNEL_ID)
                    .SetSmallIcon(Resource.Drawable.EUS_Premium_Icon)
                    .SetContentTitle(Resources.GetString(Resource.String.app_name))
                    .SetContentText(resources.GetString(Resource.String.geostart))
                    .SetChannelId(NOTIFICATION_CHANNEL_ID)
                    .SetCategory(Notification.CategoryService)
                    .SetContentIntent(FPendingIntent)
                    .SetOngoing(true)
                    .Build();

                var notificationManager = NotificationManager.FromContext(this);
                notificationManager.CreateNotificationChannel(FNotificationChannel);
            }
            else
            {
                notification = new Notification.Builder(this)
                    .SetSmallIcon(Resource.Drawable.EUS_Premium_Icon)
                    .SetContentTitle(Resources.GetString(Resource.String.app_name))
                    .SetContentText(resources.GetString(Resource.String.geostart))
                    .SetContentIntent(FPendingIntent)
                    .SetCategory(Notification.CategoryService)
                    .SetOngoing(true)
                    .Build();

                var notificationManager = NotificationManager.FromContext(this);
            }
            // Id 10 differs from id 2, which the alarm and status notifications use, so those
            // never replace this ongoing notification.
            StartForeground(notificationId, notification);
        }

        /// <summary>
        /// Timer callback, run on a thread-pool thread. It runs one geofence check and then the
        /// dependency checks. Any exception is reported to Service Bus so the timer keeps running.
        /// </summary>
        private async void PerformBackgroundWork(object state)
        {
            try
            {
                // Pushes the next callback 50 s out while this tick awaits. Example: a tick at t=0
                // that takes 8 s finishes at t=8, and the finally block reschedules it, so the
                // next tick runs at t=23.
                tmrBackgroundInitializer.Change(50000, 50000);
                // Sets the flag to 1 only if it was 0. If an earlier check is still awaiting, this
                // tick skips the check but still runs the dependency checks.
                if (System.Threading.Interlocked.CompareExchange(ref checkRunning, 1, 0) == 0)
                {
                    try
                    {
                        await GeofenceUpdatesCheck(intent);
                    }
                    finally
                    {
                        // Reset in finally so an exception inside the check does not block every
                        // later tick.
                        System.Threading.Interlocked.Exchange(ref checkRunning, 0);
                    }
                }
                // GeofenceUpdatesCheck just above may have cleared ServiceStart from the "GFS"
                // setting.
                if (ServiceStart)
                {
                    await CheckDespedencyServices();
                }
            }
            catch (Exception EX)
            {
                BW5AzureServices _Azure2 = new BW5AzureServices();
                _Azure2.CreateServiceBusMSG("GeofenceService: " + EX.ToString(), "debug");
            }
            finally
            {
                // Restores the 15 s period. The null-conditional call matters because OnDestroy
                // nulls this field before disposing the timer.
                tmrBackgroundInitializer?.Change(TotalMillisecondsTmrForBackground, TotalMillisecondsTmrForBackground);
            }
        }

        /// <summary>
        /// Base timer period and first delay: 15000 ms, that is 15 s.
        /// </summary>
        private long TotalMillisecondsTmrForBackground = 15000;
        /// <summary>
        /// Creates the periodic timer (first run after 15 s) or resets its schedule, stamps
        /// "GFSTick" with the current UTC ticks, and checks the AllowFineLocation setting before
        /// starting geofence updates.
        /// </summary>
        private async void InitializeBackgroundWork()
        {
            BW5AzureServices _Azure = new BW5AzureServices();
            try
            {
                // The timer is created once per instance; later start commands only reset its due
                // time and period.
                if (tmrBackgroundInitializer == null)
                {
                    tmrBackgroundInitializer = new System.Threading.Timer(new System.Threading.TimerCallback(PerformBackgroundWork), null, TotalMillisecondsTmrForBackground, TotalMillisecondsTmrForBackground);
                }
                else
                {
                    tmrBackgroundInitializer.Change(TotalMillisecondsTmrForBackground, TotalMillisecondsTmrForBackground);
                }

                BW5utilitys _Utils = new BW5utilitys();
                // GeofenceUpdatesCheck reads this stamp and writes it again after each check.
                await _Utils.Vsaveset("GFSTick", DateTime.UtcNow.Ticks.ToString());

                bool AllowFineLocation = false;
                string VarXR = await _Utils.Vretrieveset("AllowFineLocation");
                if (VarXR != null)
                {
                    // Any "1" in the stored text enables fine location; a missing key leaves it
                    // disabled.
                    if (VarXR.Contains("1"))
                        AllowFineLocation = true;
                }

                if (AllowFineLocation)
                {
                    StartGeofenceUpdates(this);
                }
                else
                {
                    await _Azure.CreateServiceBusMSG("GeofenceService: Ortungsdienste deaktiviert - Start nicht möglich", "debug");
                }
    
            }
            catch (Exception EX)
            {
                await _Azure.CreateServiceBusMSG("GeofenceService: " + EX.ToString(), "debug");
            }
        }

        /// <summary>
        /// The wake lock is not reference counted, so it is acquired only when not already held,
        /// and a single Release in GeofenceUpdatesCheck frees it. Exceptions are swallowed, for
        /// example when wakelock was never created.
        /// </summary>
        public void SetWakeLock()
        {
            try
            {
                if (!wakelock.IsHeld)
                {
                    wakelock.Acquire();
                    wakelockcount = wakelockcount + 1;
                    Android.Util.Log.Info(TAG, "WakeLock Armed");
                }
            }
            catch
            {
            }
        }

        private System.Threading.Timer tmrBackgroundInitializer;

        /// <summary>
        /// Each bind creates a new GeofenceTransitionsIntentServiceBinder around this instance and
        /// replaces the one kept in binder.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            BW5AzureServices _Azure = new BW5AzureServices();
            _Azure.CreateServiceBusMSG("Geofence-Client now bound to service", "debug");
            binder = new GeofenceTransitionsIntentServiceBinder(this);
            return binder;
        }

        Location location;

        private IBinder binder;

        private void StartGeofenceUpdates(GeofenceTransitionsIntentService geofenceTransitionsIntentService)
        {
           
        }

        /// <summary>
        /// Core per-tick decision. It reloads the settings and the stored distance and flags, logs
        /// a distance sample, and returns early when the geofence is inactive. It then either
        /// clears the alarm flags (inside R1) or runs the alarm path (beyond R1). Finally it
        /// classifies the move from LastEntfernung to the current distance and posts at most a few
        /// status notifications, deduplicated by ToastMsgID, before saving the distance as the next
        /// LastEntfernung.
        /// </summary>
        public async Task GeofenceUpdatesCheck(Intent intent)
        {
            bool Entered = false;
            bool Exited = false;
            bool Home = false;
            bool OutSide = false;
            BW5AzureServices _Azure = new BW5AzureServices();
            BW5utilitys _Utils = new BW5utilitys();

            var res = Resources;

            string VarX = await _Utils.Vretrieveset("GFUpdate");
            if (VarX != null)
            {
                if (VarX.Contains("1"))
                    SRRestRead = true;
            }

            if (SRRestRead)
            {
                string VarX1 = await _Utils.Vretrieveset("GeoFenceAktiv");
                if (VarX1 != null) { GeoFenceAktiv = VarX1.ToString(); } else { GeoFenceAktiv = "0"; }
                string VarX2 = await _Utils.Vretrieveset("GeoFenceR1");
                if (VarX2 != null) { GeoFenceR1 = VarX2.ToString(); } else { GeoFenceR1 = "100"; }
                string VarX3 = await _Utils.Vretrieveset("GeoFenceR2");
                if (VarX3 != null) { GeoFenceR2 = VarX3.ToString(); } else { GeoFenceR2 = "500"; }
                SRRestRead = false;
            }

            // Any "0" in "GFS" turns ServiceStart off for the rest of this instance's life;
            // nothing here turns it back on.
            string VarXR = await _Utils.Vretrieveset("GFS");
            if (VarXR != null)
            {
                if (VarXR.Contains("0"))
                    ServiceStart = false;
            }

            // Code of the last status notification posted: "000" home, "200" entered the outer
            // band, "300" left the home zone, "400" moved further out. The checks below compare it
            // so that the same message is not repeated on consecutive ticks.
            string TMSGIDVar = await _Utils.Vretrieveset("ToastMsgID");
            if (TMSGIDVar != null)
            {
                TMSGID = TMSGIDVar.ToString();
            }
            else
            {
                TMSGID = "0";
            }

            // Distance in metres last written by AlertSender as padded text. LastEntfernung is the
            // value this method saved at the end of the previous tick.
            string EntfernungVar = await _Utils.Vretrieveset("Entfernung");
            if (EntfernungVar != null)
            {
                GEntfernung = EntfernungVar.ToString();
            }
            else
            {
                GEntfernung = "0";
            }

            string LastEntfernungVar = await _Utils.Vretrieveset("LastEntfernung");
            if (LastEntfernungVar != null)
            {
                LastEntfernung = LastEntfernungVar.ToString();
            }
            else
            {
                LastEntfernung = "0";
            }

            // Per-excursion "0"/"1" flags. The inside-R1 branch below resets all three to "0" so
            // the next exit raises a fresh alarm.
            string SendAlarmVar = await _Utils.Vretrieveset("SendAlarm");
            if (SendAlarmVar != null)
            {
                SendAlarm = SendAlarmVar.ToString();
            }
            else
            {
                SendAlarm = "0";
            }

            string smsSendVar = await _Utils.Vretrieveset("smsSend");
            if (smsSendVar != null)
            {
                smsSend = smsSendVar.ToString();
            }
            else
            {
                smsSend = "0";
            }

            string toastSendVar = await _Utils.Vretrieveset("toastSend");
            if (toastSendVar != null)
            {
                toastSend = toastSendVar.ToString();
            }
            else
            {
                toastSend = "0";
            }

            // Parses with the current culture. The padded text from AlertSender, such as " 3.20"
            // for 3.2 m, parses because leading blanks are allowed.
            double _GEntfernung = Convert.ToDouble(GEntfernung);
            double _LastEntfernung = Convert.ToDouble(LastEntfernung);
            double _R1 = Convert.ToDouble(GeoFenceR1);
            double _R2 = Convert.ToDouble(GeoFenceR2);

            string stick = "";
            string GFSTick = await _Utils.Vretrieveset("GFSTick");
            if (GFSTick != null)
            {
                stick = GFSTick.ToString();
            }
            else
            {
                stick = "1000";
            }

            // One tick is 100 ns, so a 15 s gap of 150,000,000 ticks gives 0.25 minutes. A missing
            // stamp counts from tick 1000.
            long tick = DateTime.UtcNow.Ticks;
            long store = Convert.ToInt64(stick);
            long diftick = tick - store;
            TimeSpan TickIntervall = new TimeSpan(diftick);
            double SMin = TickIntervall.TotalMinutes;

            // Sample logging runs only while the geofence is active. Failures are swallowed by the
            // outer catch so they never stop the decisions below.
            if (GeoFenceAktiv.Contains("1"))
            {
                try
                {
                    // Each tick appends one sample carrying the previous GFSTick stamp, not the
                    // current time.
                    _GFList.Add(new GFList
                    {
                        Distance = _GEntfernung,
                        TimeTick = stick,
                        Valid = true
                    });
                    String _SQLName = "GeoFDatabase.db";
                    string _dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    // Existence is checked before the connection is opened, because opening the
                    // connection creates the file. On a first run the table is created and this
                    // sample stays buffered until the next tick.
                    bool locFileExists = System.IO.File.Exists(_dbPath + "/" + _SQLName);
                    SQLiteConnection db = new SQLiteConnection(Path.Combine(_dbPath, "GeoFDatabase.db"));

                    if (locFileExists == true)
                    {
                        try
                        {
                            if (_GFList.Count >= 1)
                            {
                                foreach (var item in _GFList)
                                {
                                    GFLogData _Itm = new GFLogData
                                    {
                                        Distance = item.Distance,
                                        TimeTick = item.TimeTick,
                                        Valid = item.Valid
                                    };
                                    db.Insert(_Itm);
                                }

                                // The buffer is emptied once the whole list has been inserted.
                                _GFList.Clear();
                            }
                        }
                        catch
                        {
                            await _Azure.CreateServiceBusMSG("GeofenceService: Exeption on SQL Writing ", "debug");
                        }
                    }
                    else
                    {
                        db.CreateTable<GFLogData>();
                    }

                    // Trimming is all-or-nothing: once the table reaches 200 rows it is emptied,
                    // so it holds at most about 200 samples.
                    if (db.Table<GFLogData>().Count() >= 200)
                    {
                        try
                        {
                            db.DeleteAll<GFLogData>();
                        }
                        catch
                        {
                            await _Azure.CreateServiceBusMSG("GeofenceService: Exeption on SQL Delete", "debug");
                        }
                    }

                    db.Close();
                }
                catch
                {
                }
            }

            try
            {
                await _Azure.CreateServiceBusMSG("GeofenceService: Entfernung = " + _GEntfernung.ToString(), "debug");
                await _Azure.CreateServiceBusMSG("GeofenceService: Radius 1   = " + _R1.ToString(), "debug");
                await _Azure.CreateServiceBusMSG("GeofenceService: Alarm Flag = " + SendAlarm.ToString(), "debug");
            }
            catch
            {
            }

            // Re-stamps GFSTick after the check so the next tick measures from here.
            await _Utils.Vsaveset("GFSTick", DateTime.UtcNow.Ticks.ToString());


            // An inactive geofence ends the tick after logging. Neither the flags nor
            // LastEntfernung change, so the next comparison uses the last reading taken while the
            // geofence was active.
            if (GeoFenceAktiv.Contains("0"))
            {
                return;
            }

            // Inside R1, for example distance 40 with R1=100, counts as home. The per-excursion
            // flags, ToastNotifySend and GeoTrigger are cleared and PollTimer is set to 10000 for
            // other readers.
            if (_GEntfernung <= _R1)
            {
                PowerManager.WakeLock homeLock = null;
                try
                {
                    PowerManager _powerManager = (PowerManager)GetSystemService(Android.Content.Context.PowerService);
                    // A short partial wake lock keeps the CPU awake while the flags are written;
                    // failures to acquire it are ignored.
                    homeLock = _powerManager.NewWakeLock(WakeLockFlags.Partial, "GeofenceService");
                    homeLock.Acquire();
                }
                catch
                {
                }
                Home = true;
                await _Utils.Vsaveset("SendAlarm", "0");
                await _Utils.Vsaveset("smsSend", "0");
                await _Utils.Vsaveset("toastSend", "0");
                await _Utils.Vsaveset("PollTimer", "10000");
                ToastNotifySend = false;
                await _Utils.Vsaveset("GeoTrigger", "0");

                try
                {
                    if (homeLock != null && homeLock.IsHeld)
                        homeLock.Release();
                    // Also frees the service wake lock that SetWakeLock may have taken while the
                    // device was outside.
                    if (wakelock.IsHeld)
                        wakelock.Release();
                }
                catch
                {
                }
            }
            else
            {
                // Beyond R1, for example distance 130 with R1=100. GeoTrigger is raised on every
                // such tick.
                await _Utils.Vsaveset("GeoTrigger", "1");
                if (SendAlarm.Contains("0"))
                {
                    // SendAlarm is set to "1" before the slow alarm steps, so the full alarm runs
                    // once per excursion; only the inside-R1 branch resets it to "0".
                    await _Utils.Vsaveset("SendAlarm", "1");

                    var pm2 = (PowerManager)GetSystemService(Android.Content.Context.PowerService);
                    PowerManager.WakeLock wl2 = pm2.NewWakeLock(WakeLockFlags.Partial, "GeofenceJob");
                    wl2.Acquire();

                    Intent notificationIntent = new Intent(Android.App.Application.Context, typeof(AlvaVel.Common.AlertButton));
                    notificationIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);

                    int NOTIFICATION_ID = 2;
                    string NOTIFICATION_CHANNEL_NAME = "GeoChannel";
                    String NOTIFICATION_CHANNEL_ID = "Geo_channel_01";
                    Java.Lang.ICharSequence name = new Java.Lang.String(NOTIFICATION_CHANNEL_NAME);

                    // The full-screen alarm notification is posted only on Android 8.1+. On older
                    // versions the directly started activity below is the only visible alarm.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.OMr1)
                    {
                        // OneShot lets the full-screen intent be used once.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, 0, notificationIntent, PendingIntentFlags.OneShot);

                        NotificationManager notificationManager = NotificationManager.FromContext(Android.App.Application.Context);
                        NotificationChannel FNotificationChannel = new NotificationChannel(NOTIFICATION_CHANNEL_ID, name, NotificationImportance.High);
                        FNotificationChannel.EnableLights(true);
                        FNotificationChannel.EnableVibration(true);
                        notificationManager.CreateNotificationChannel(FNotificationChannel);

                        Notification notification = new Notification.Builder(Android.App.Application.Context, NOTIFICATION_CHANNEL_ID)
                        .SetContentTitle(res.GetString(Resource.String.alarm1))
                        .SetContentText(res.GetString(Resource.String.alarm1_1))
                        .SetCategory(Notification.CategoryAlarm)
                        .SetFullScreenIntent(pendingIntent, true)
                        .SetColorized(true)
                        .SetColor((int)Android.Graphics.Color.Yellow)
                        .SetAutoCancel(true)
                        .SetSmallIcon(Resource.Drawable.ic_message1)
                        .SetChannelId(NOTIFICATION_CHANNEL_ID)
                        .Build();

                        // Uses id 2, the same id SendNotification uses, so a later status
                        // notification replaces this alarm in the shade.
                        notificationManager.Notify(NOTIFICATION_ID, notification);

                        HomeZoneverlassenToast = true;

                    }

                    // The activity is started directly on every version; NewTask is required when
                    // starting an activity from a service context.
                    StartActivity(notificationIntent);

                    Task.Delay(1000);

                    // The partial wake lock covers the alert sending and is released in finally
                    // even if sending throws.
                    try
                    {
                        await AlertSender();
                        await SetAlertStatus();
                    }
                    finally
                    {
                        wl2.Release();
                        wl2.Dispose();
                    }

                }

                // Catch-up sending. AlertSender writes "1" into toastSend and SendSMS writes "1"
                // into smsSend, so when the alarm above already sent both, this call is skipped.
                // Otherwise AlertSender runs on every outside tick, refreshing the stored position
                // and distance, while ToastNotifySend keeps its toast and sends from repeating.
                if (smsSend.Contains("0") || toastSend.Contains("0"))
                {
                    try
                    {
                        SetWakeLock();
                    }
                    catch
                    {
                    }
                    await AlertSender();
                }
            }

            // The rules below run in order and later matches override earlier ones. Example with
            // R1=100, R2=500: last 80 and now 300 matches only this rule, giving "left the home
            // zone" (Home and Exited).
            if (_LastEntfernung <= _R1 && _GEntfernung > _R1 && _GEntfernung < _R2)
            {
                Home = true;
                OutSide = false;
                Exited = true;
                Entered = false;
            }

            // Moving further out beyond R2. Example: last 400 and now 700 gives OutSide and
            // Exited. If now is beyond R2 but not greater than last, for example last 800 and now
            // 700, no rule matches and all four flags stay false.
            if (_GEntfernung > _R2 && _GEntfernung > _LastEntfernung)
            {
                Home = false;
                OutSide = true;
                Exited = true;
                Entered = false;
            }

            // Coming back into the band between R1 and R2 from further out. Example: last 600 and
            // now 400 gives OutSide and Entered.
            if (_LastEntfernung > _GEntfernung && _GEntfernung <= _R2 && _GEntfernung > _R1)
            {
                Home = false;
                OutSide = true;
                Entered = true;
                Exited = false;
            }

            if (_GEntfernung < _R1 && _GEntfernung < _LastEntfernung)
            {
                Home = true;
                OutSide = false;
                Exited = false;
                Entered = true;
            }

            // Any reading within R1 ends as plain Home with no transition, overriding every rule
            // above.
            if (_GEntfernung <= _R1)
            {
                Home = true;
                OutSide = false;
                Entered = false;
                Exited = false;
            }

            // Settled at home: posts the green "home" message once, then stores "000" so later
            // home ticks stay silent until another code is stored.
            if (Home && !OutSide & !Entered && !Exited && !TMSGID.Contains("000"))
            {
                BadageControl = "G";
                SendNotification(res.GetString(Resource.String.alarm2));
                await _Utils.Vsaveset("ToastMsgID", "000");
            }

            if (Entered)
            {
                if (Home)
                {
                    BadageControl = "G";
                    if (!TMSGID.Contains("000"))
                    {
                        SendNotification(res.GetString(Resource.String.alarm3) + res.GetString(Resource.String.alarm3_1));
                        await _Utils.Vsaveset("ToastMsgID", "000");
                    }
                    await _Azure.CreateServiceBusMSG("GeofenceTransmission: Homezone betreten", "debug");

                }
                // Back inside the outer band: yellow message once per "200" code, and the poll
                // interval is set to 20000 for other readers.
                if (OutSide)
                {
                    BadageControl = "Y";
                    if (!TMSGID.Contains("200"))
                    {
                        SendNotification(res.GetString(Resource.String.alarm4));
                        await _Utils.Vsaveset("ToastMsgID", "200");
                        await _Utils.Vsaveset("PollTimer", "20000");

                    }
                    await _Azure.CreateServiceBusMSG("GeofenceTransmission: Outside betreten", "debug");
                }
            }

            if (Exited)
            {
                // Just left the home zone into the band: yellow message unless the full-screen
                // alarm already covered it. SendAlarm is forced to "1" either way.
                if (Home)
                {
                    BadageControl = "Y";
                    if (!TMSGID.Contains("300"))
                    {
                        if (!HomeZoneverlassenToast)
                        {
                            SendNotification(res.GetString(Resource.String.alarm3) + res.GetString(Resource.String.alarm3_2));
                            await _Utils.Vsaveset("ToastMsgID", "300");
                        }
                        else
                        {
                            HomeZoneverlassenToast = false;
                        }
                    }
                    await _Utils.Vsaveset("SendAlarm", "1");
                    await _Azure.CreateServiceBusMSG("GeofenceTransmission: HomeZone verlassen", "debug");
                }
                // Moving further out: red message once per "400" code, and PollTimer set to 20000
                // on every such tick.
                if (OutSide)
                {
                    BadageControl = "R";
                    if (!TMSGID.Contains("400"))
                    {
                        SendNotification(res.GetString(Resource.String.alarm3) + res.GetString(Resource.String.alarm3_3));

                        await _Utils.Vsaveset("ToastMsgID", "400");
                    }
                    await _Utils.Vsaveset("PollTimer", "20000");
                    await _Azure.CreateServiceBusMSG("GeofenceTransmission: Outside verlassen", "debug");
                }
            }

            // Saved for the next tick's comparison. This is skipped when the geofence is inactive,
            // because of the early return above.
            await _Utils.Vsaveset("LastEntfernung", _GEntfernung.ToString());
        }

        Android.OS.PowerManager.WakeLock wakelock;
        /// <summary>
        /// Creates the service wake lock once per instance. SetReferenceCounted(false) means one
        /// Release frees it however many times Acquire was called.
        /// </summary>
        public override void OnCreate()
        {
            base.OnCreate();
            var powerManager = (PowerManager)this.GetSystemService(Context.PowerService);
            wakelock = powerManager.NewWakeLock(WakeLockFlags.Partial, "GeofenceServiceWakelock");
            wakelock.SetReferenceCounted(false);
            var _Azure = new BW5AzureServices();
            _Azure.CreateServiceBusMSG("OnCreate called in the GeoFence Service", "debug");
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The field is detached before the timer is disposed, so a callback that is still
            // running sees null in its finally block instead of changing a disposed timer.
            var timer = tmrBackgroundInitializer;
            tmrBackgroundInitializer = null;
            timer?.Dispose();
            var _Azure = new BW5AzureServices();
            // Announces the termination with a custom action; whatever receiver handles that
            // action is expected to restart the service.
            Intent broadcastIntent = new Intent("eu.telrivio.AlvaVel.RestartGeofenceService");
            this.SendBroadcast(broadcastIntent);

            _Azure.CreateServiceBusMSG("GeofenceService has been terminated", "debug");
        }

        private System.Timers.Timer _timer;

        /// <summary>
        /// Maps the transition code to display text through GetTransitionString and stores the
        /// comma-joined request ids of the triggering geofences in GeoFTrigger as a side effect.
        /// </summary>
        String GetGeofenceTransitionDetails(Context context, int geofenceTransition, IList<IGeofence> triggeringGeofences)
        {
            string geofenceTransitionString = GetTransitionString(geofenceTransition);

            // Get the Ids of each geofence that was triggered.
            List<string> Ftriggers = new List<string>();
            foreach (IGeofence FGGeofence in triggeringGeofences)
            {
                Ftriggers.Add(FGGeofence.RequestId);
            }
            var ffstatus = string.Join(", ", Ftriggers);
            GeoFTrigger = ffstatus.ToString();
            return geofenceTransitionString;
        }

        /// <summary>
        /// Fire-and-forget: callers do not wait, so it may still be running when they save
        /// ToastMsgID. It re-reads the geofence and licence flags, takes the colour and icon from
        /// BadageControl, adds a wearable "OK" action, and posts the notification only when both
        /// flags contain "1". A full wake lock is held until the end.
        /// </summary>
        async void SendNotification(string notificationDetails)
        {
            BW5utilitys _Utils = new BW5utilitys();

            string VarXF = await _Utils.Vretrieveset("GeoFenceAktiv");
            if (VarXF != null) { GeoFenceAktiv = VarXF.ToString(); } else { GeoFenceAktiv = "0"; }

            string VarXG = await _Utils.Vretrieveset("GeoLicenseAktiv");
            if (VarXG != null) { GeoLicenseAktiv = VarXG.ToString(); } else { GeoLicenseAktiv = "0"; }

            PowerManager powerManager = (PowerManager)GetSystemService(Android.Content.Context.PowerService);
            var wakelock = powerManager.NewWakeLock(WakeLockFlags.Full, "NotificationTask");
            wakelock.Acquire();

            var _resources = Resources;
            int NOTIFICATION_ID = 2;
            string NOTIFICATION_CHANNEL_NAME = "GeoChannel";
            String NOTIFICATION_CHANNEL_ID = "Geo_channel_01";
            Java.Lang.ICharSequence name = new Java.Lang.String(NOTIFICATION_CHANNEL_NAME);
            var colorSet = Android.Graphics.Color.Green;
            var icon = Resource.Drawable.EUS_Premium_Icon;

            var colorRGB = Android.Graphics.Color.Rgb(0, 255, 0);
            // The checks run in G, Y, R order, so with a multi-letter key the last matching letter
            // wins; the values set here are single letters.
            if (BadageControl.Contains("G"))
            {
                colorSet = Android.Graphics.Color.Green;
                icon = Resource.Drawable.ic_message;
                colorRGB = Android.Graphics.Color.Rgb(0, 255, 0);
            }
            if (BadageControl.Contains("Y"))
            {
                colorSet = Android.Graphics.Color.Yellow;
                icon = Resource.Drawable.ic_message1;
                colorRGB = Android.Graphics.Color.Rgb(255, 255, 0);
            }

            if (BadageControl.Contains("R"))
            {
                colorSet = Android.Graphics.Color.Red;
                icon = Resource.Drawable.ic_message2;
                colorRGB = Android.Graphics.Color.Rgb(255, 0, 0);
            }

            // Same id and channel as the full-screen alarm, so each status notification replaces
            // the previous one instead of stacking.
            int NOTIFICATION_GEO_ID = 2;
            string GeoOKTitle = _resources.GetString(Resource.String.geook);

            var remoteIntent = new Intent(this, typeof(WearAlert))
                .AddFlags(ActivityFlags.IncludeStoppedPackages)
                .PutExtra(REQUEST_CODE, NOTIFICATION_GEO_ID);
            // Request code 2 with UpdateCurrent reuses the same PendingIntent slot and refreshes
            // its extras on each call.
            var remotePendingIntent = PendingIntent.GetService(this, NOTIFICATION_GEO_ID, remoteIntent, PendingIntentFlags.UpdateCurrent);

            RemoteInput geofence_remoteInput = new RemoteInput.Builder(EXTRA_ACTION_REPLY)
                .SetLabel(GeoOKTitle)
                .Build();

            /* Wear action */
            Notification.Action geofencing_action = new Notification.Action.Builder(Resource.Drawable.finger,
                                                                             _resources.GetString(Resource.String.geook),
                                                                             remotePendingIntent)
                                                                             .Build();

            Notification.WearableExtender geofencingWearableExtender = new Notification.WearableExtender()
                .AddAction(geofencing_action);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                geofencingWearableExtender.SetHintContentIntentLaunchesActivity(true);
            }

            intenttoast = new Intent(this, typeof(AlertButton));
            intenttoast.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
            // UpdateCurrent together with OneShot lets tapping the notification open AlertButton
            // once.
            pendingIntenttoast = PendingIntent.GetActivity(this, 0, intenttoast, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.OneShot);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationChannel FNotificationChannel = new NotificationChannel(NOTIFICATION_CHANNEL_ID, name, NotificationImportance.High);

                FNotificationChannel.EnableVibration(false);
                FNotificationChannel.LightColor = (int)colorRGB;
                FNotificationChannel.EnableLights(true);
                FNotificationChannel.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });
                 
                Notification notification = new Notification.Builder(this, NOTIFICATION_CHANNEL_ID)
                    .SetContentTitle(_resources.GetString(Resource.String.nmgmsg))
                    .SetContentText(notificationDetails)
                    .SetContentIntent(pendingIntenttoast)
                    .SetSmallIcon(icon)
                    .SetChannelId(NOTIFICATION_CHANNEL_ID)
                    .SetCategory(Notification.CategoryStatus)
                    .SetAutoCancel(true)
                    .SetColor((int)colorSet)
                    .Extend(geofencingWearableExtender)
                    .Build();

                // Built regardless, but posted only when both the geofence and the licence flags
                // contain "1"; otherwise it is dropped.
                if (GeoFenceAktiv.Contains("1") && GeoLicenseAktiv.Contains("1"))
                {
                    var notificationManager = NotificationManager.FromContext(this);
                    notificationManager.CreateNotificationChannel(FNotificationChannel);

                    notificationManager.Notify(NOTIFICATION_ID, notification);
                }
            }
            else
            {
                Notification notification = new Notification.Builder(this)
                    .SetContentTitle(_resources.GetString(Resource.String.nmgmsg))
                    .SetContentText(notificationDetails)
                    .SetContentIntent(pendingIntenttoast)
                    .SetSmallIcon(icon)
                    .SetCategory(Notification.CategoryStatus)
                    .SetAutoCancel(true)
                    .SetColor((int)colorSet)
                    .Extend(geofencingWearableExtender)
                    .Build();

                if (GeoFenceAktiv.Contains("1") && GeoLicenseAktiv.Contains("1"))
                {
                    var notificationManager = NotificationManager.FromContext(this);
                    notificationManager.Notify(NOTIFICATION_ID, notification);
                }
            }

            wakelock.Release();
            wakelock.Dispose();
        }

        /// <summary>
        /// Returns the localized text for enter or exit, and an error text for any other transition
        /// code.
        /// </summary>
        private string GetTransitionString(int transitionType)
        {
            var resources = this.Resources;
            switch (transitionType)
            {
                case Geofence.GeofenceTransitionEnter:
                    return resources.GetString(Resource.String.e_in);
                case Geofence.GeofenceTransitionExit:
                    return resources.GetString(Resource.String.alarm3) + resources.GetString(Resource.String.alarm3_2);
                default:
                    return resources.GetString(Resource.String.err);
            }
        }

        /// <summary>
        /// Shows a long toast only when the stored "ADMLicense" contains "1". The toast is posted
        /// to the main looper because timer callbacks run on thread-pool threads that have no
        /// looper.
        /// </summary>
        public async void SendToast(string message)
        {
            string VarXC = "0";
            BW5utilitys _Utils = new BW5utilitys();
            string VarXA = await _Utils.Vretrieveset("ADMLicense");
            if (VarXA != null) { VarXC = VarXA.ToString(); } else { VarXC = "0"; }
            if (VarXC.Contains("1"))
            {
                new Handler(Looper.MainLooper).Post(() => {

                    try
                    {
                        Toast.MakeText(this, message, ToastLength.Long).Show();
                    }
                    catch
                    {
                    }
                });
            }
        }

        // ***************************************************************************

        public async Task<bool> CheckDespedencyServices()
        {
            // Both calls are async void and not awaited, so this method returns after the 1 ms
            // delay without waiting for them.
            StartLocationServices();
            StartServiceBinder();
            await System.Threading.Tasks.Task.Delay(1);

            return true;
        }

        /// <summary>
        /// Keeps the location tracking service alive. When licensed and geofencing or tracking is
        /// on, it compares the minutes since "LCSTick" with "UpdateIntervalInMilliseconds". It
        /// starts LocationUpdate2020 if the interval has passed and that service is not running,
        /// and otherwise broadcasts a restart request after more than one minute.
        /// </summary>
        public async void StartLocationServices()
        {
            BW5utilitys _Utils = new BW5utilitys();

            // Shares SRRestRead with GeofenceUpdatesCheck, which also clears it; whichever reads
            // it first after it is set loads its settings.
            if (SRRestRead)
            {
                string VarXF = await _Utils.Vretrieveset("GeoFenceAktiv");
                if (VarXF != null) { GeoFenceAktiv = VarXF.ToString(); } else { GeoFenceAktiv = "0"; }

                string VarXG = await _Utils.Vretrieveset("GeoLicenseAktiv");
                if (VarXG != null) { GeoLicenseAktiv = VarXG.ToString(); } else { GeoLicenseAktiv = "0"; }

                string VarXH = await _Utils.Vretrieveset("TrackingOn");
                if (VarXH != null) { TrackingOn = VarXH.ToString(); } else { TrackingOn = "0"; }

                string VarXA = await _Utils.Vretrieveset("ADMLicense");
                if (VarXA != null) { ADMLicense = VarXA.ToString(); } else { ADMLicense = "0"; }
                SRRestRead = false;
            }

            

            if (GeoLicenseAktiv.Contains("1"))
            {
                bool IStart = true;
                if (GeoFenceAktiv.Contains("1") || TrackingOn.Contains("1"))
                {
                    string LCSTick = DateTime.UtcNow.Ticks.ToString();

                    // A missing LCSTick counts as now, giving 0 elapsed minutes, so neither start
                    // nor broadcast happens on that pass.
                    string LCSTickVar = await _Utils.Vretrieveset("LCSTick");
                    if (LCSTickVar != null)
                    {
                        LCSTick = LCSTickVar.ToString();
                    }

                    long topick = DateTime.UtcNow.Ticks;
                    long storepick = Convert.ToInt64(LCSTick);
                    long difpick = topick - storepick;
                    TimeSpan timespanpick = new TimeSpan(difpick);
                    double Min = timespanpick.TotalMinutes;

                    string pP = await _Utils.Vretrieveset("UpdateIntervalInMilliseconds");

                    double MIN = Convert.ToDouble(pP) / 1000 / 60;

                    if (Min > MIN && !IsServiceRunning(typeof(AlvaVel.Common.LocationUpdate2020)))
                    {
                        try
                        {
                            var locationintent2 = new Intent(Android.App.Application.Context, typeof(AlvaVel.Common.LocationUpdate2020));
                            Android.App.Application.Context.StartForegroundService(locationintent2);
                            // Clearing IStart after a successful start skips the restart broadcast
                            // below in the same pass.
                            IStart = false;
                        }
                        catch
                        {
                        }
                    }

                    // Example: 3 minutes elapsed with a 5-minute interval skips the start above
                    // but still sends the restart broadcast.
                    if (Min > 1 & IStart)
                    {
                        Intent broadcastIntent = new Intent("eu.telrivio.AlvaVel.RestartLocationService");
                        this.SendBroadcast(broadcastIntent);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when any running service's short class name occurs in the text form of the
        /// given type.
        /// </summary>
        public bool IsServiceRunning(System.Type ClassTypeof)
        {
            Android.App.Application.Context.GetSystemService("activity").Class.GetResource("UserPoweerService");
            ActivityManager _activityManager = (ActivityManager)this.ApplicationContext.GetSystemService(Context.ActivityService);
            
            // On Android 8 and later this list contains only the calling app's own services, which
            // covers the LocationUpdate2020 check.
            foreach (ActivityManager.RunningServiceInfo service in _activityManager.GetRunningServices(Int32.MaxValue))
            {
                if (ClassTypeof.ToString().Contains(service.Service.ShortClassName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads "SBSTick" through this class's own Vretrieveset and turns it into elapsed minutes;
        /// a missing stamp counts as now, giving 0.
        /// </summary>
        public async void StartServiceBinder()
        {
            var stick = "";
            string SBSTick = await Vretrieveset("SBSTick");
            if (SBSTick != null)
            {
                stick = SBSTick.ToString();
            }
            else
            {
                stick = DateTime.UtcNow.Ticks.ToString();
            }

            long tick = DateTime.UtcNow.Ticks;
            long store = Convert.ToInt64(stick);
            long diftick = tick - store;
            TimeSpan TickIntervall = new TimeSpan(diftick);
            double SMin = TickIntervall.TotalMinutes;
        }

        /// <summary>
        /// Writes one string under the "NEUSP" preferences file in multi-process mode. thisLock
        /// serializes writes from this instance. Apply queues the write and Commit writes
        /// synchronously, both for the same edit.
        /// </summary>
        public async Task<bool> Vsaveset(string VarName, string value)
        {
            var result = await Task.Run(() =>
            {
                lock (thisLock)
                {
                    var preferences = Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                    var prefEditor1 = preferences.Edit();
                    prefEditor1.PutString(VarName, value);
                    prefEditor1.Apply();
                    prefEditor1.Commit();
                    prefEditor1.Dispose();
                    return true;
                }
            
            });

            return result;
        }

        /// <summary>
        /// Returns null when the key is absent; callers treat null as "unset" and pick their own
        /// default.
        /// </summary>
        public async Task<string> Vretrieveset(string VarName)
        {
            var result = await Task.Run(() =>
            {
                var preferences = Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                return preferences.GetString(VarName, null);
            });

            return result;
        }

        private object thisLock = new object();
        /// <summary>
        /// Resets the in-memory toast guard and the stored trigger and SMS flags.
        /// </summary>
        private async void ClearAlertStatus()
        {
            BW5utilitys _Utils = new BW5utilitys();
            ToastNotifySend = false;
            await _Utils.Vsaveset("GeoTrigger", "0");
            await _Utils.Vsaveset("smsSend", "0");
        }

        /// <summary>
        /// Marks the geofence trigger as raised in storage.
        /// </summary>
        private async Task<bool> SetAlertStatus()
        {
            BW5utilitys _Utils = new BW5utilitys();
            await _Utils.Vsaveset("GeoTrigger", "1");
            return true;
        }

        /// <summary>
        /// Loads the geofence settings, resolves the current position, computes and stores the
        /// distance in metres from the home point, and stores position, altitude and speed. When
        /// the alert gate passes, it shows a toast once per excursion, sends a push message if
        /// toasts are enabled and not yet sent, and calls SendAlert for SMS if enabled and not yet
        /// sent.
        /// </summary>
        public async Task<bool> AlertSender()
        {
            BW5utilitys _Utils = new BW5utilitys();
            BW5AzureServices _Azure = new BW5AzureServices();
            BW5CharConverters _Conv = new BW5CharConverters();
            var res = Resources;


            // Settings are loaded only once "GeoFenceSet" exists. Otherwise everything is zeroed,
            // so GeoFenceAktiv "0" makes the alert gate below fail; AlertSMSText keeps its
            // previous value in that case.
            string GeoFenceSetVar = await _Utils.Vretrieveset("GeoFenceSet");
            if (GeoFenceSetVar != null)
            {
                string VarX = await _Utils.Vretrieveset("GeoFenceSet");
                if (VarX != null) { GeoFenceSet = VarX.ToString(); } else { GeoFenceSet = "0"; }
                string VarX1 = await _Utils.Vretrieveset("GeoFenceAktiv");
                if (VarX1 != null) { GeoFenceAktiv = VarX1.ToString(); } else { GeoFenceAktiv = "0"; }
                string VarX2 = await _Utils.Vretrieveset("GeoFenceSMS");
                if (VarX2 != null) { GeoFenceSMS = VarX2.ToString(); } else { GeoFenceSMS = "0"; }
                string VarX3 = await _Utils.Vretrieveset("GeoFenceToast");
                if (VarX3 != null) { GeoFenceToast = VarX3.ToString(); } else { GeoFenceToast = "0"; }
                string VarX4 = await _Utils.Vretrieveset("GeoFenceLali1");
                // Fallback home coordinates used when the key is unset are the same literals used
                // for the stored-position fallback below.
                if (VarX4 != null) { GeoFenceLali1 = VarX4.ToString(); } else { GeoFenceLali1 = "34.761347"; }
                string VarX5 = await _Utils.Vretrieveset("GeoFenceLong1");
                if (VarX5 != null) { GeoFenceLong1 = VarX5.ToString(); } else { GeoFenceLong1 = "-40.973976"; }
                string VarX6 = await _Utils.Vretrieveset("GeoFenceR1");
                if (VarX6 != null) { GeoFenceR1 = VarX6.ToString(); } else { GeoFenceR1 = "100"; }
                string VarX7 = await _Utils.Vretrieveset("GeoFenceR2");
                if (VarX7 != null) { GeoFenceR2 = VarX7.ToString(); } else { GeoFenceR2 = "500"; }
                string VarX8 = await _Utils.Vretrieveset("GeoFenceR3");
                if (VarX8 != null) { GeoFenceR3 = VarX8.ToString(); } else { GeoFenceR3 = "100"; }
                string VarX9 = await _Utils.Vretrieveset("GeoMSGID");
                if (VarX9 != null) { GeoMSGID = VarX9.ToString(); } else { GeoMSGID = ""; }
                string VarX10 = await _Utils.Vretrieveset("AlertSMSText");
                if (VarX10 != null) { AlertSMSText = VarX10.ToString(); } else { AlertSMSText = res.GetString(Resource.String.alarm0); }
            }
            else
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
                GeoMSGID = "0";
            }

            bool AllowFineLocation = false;
            string VarXR = await _Utils.Vretrieveset("AllowFineLocation");
            if (VarXR != null)
            {
                if (VarXR.Contains("1"))
                    AllowFineLocation = true;
            }

            if (AllowFineLocation)
            {
                try
                {

                    // The last known location can be null, for example before any fix; the stored
                    // position, or the fallback literals, are used then.
                    fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(this);
                    Location loc = await fusedLocationProviderClient.GetLastLocationAsync();

                    if (loc == null)
                    {
                        string StoreLalitude;
                        string SLA2 = await _Utils.Vretrieveset("StoreLalitude");
                        if (SLA2 != null)
                        {
                            StoreLalitude = SLA2.ToString();
                        }
                        else
                        {
                            StoreLalitude = "34.761347";
                        }

                        string StoreLongitude;
                        string SLO2 = await _Utils.Vretrieveset("StoreLongitude");
                        if (SLO2 != null)
                        {
                            StoreLongitude = SLO2.ToString();
                        }
                        else
                        {
                            StoreLongitude = "-40.973976";
                        }

                        string StoreAltitude;
                        string SAT = await _Utils.Vretrieveset("StoreAltitude");
                        if (SAT != null)
                        {
                            StoreAltitude = SAT.ToString();
                        }
                        else
                        {
                            StoreAltitude = "0";
                        }

                        string SSpe;
                        string SSpeM = await _Utils.Vretrieveset("StoreSpeed");
                        if (SSpeM != null)
                        {
                            SSpe = SSpeM.ToString();
                        }
                        else
                        {
                            SSpe = "0";
                        }

                        LalitudeNow = _Conv.ConvertToDouble(StoreLalitude);
                        LongitudeNow = _Conv.ConvertToDouble(StoreLongitude);
                        AltitudeNow = _Conv.ConvertToDouble(StoreAltitude);
                        Speed = SSpe;
                    }
                    else
                    {

                        LalitudeNow = loc.Latitude;
                        LongitudeNow = loc.Longitude;
                        AltitudeNow = loc.Altitude;
                        Speed = loc.Speed.ToString();
                        // Saved only when a live fix was obtained, for other readers of these
                        // keys.
                        await _Utils.Vsaveset("LalitudeNow", LalitudeNow.ToString());
                        await _Utils.Vsaveset("LongitudeNow", LongitudeNow.ToString());
                    }
                }
                catch
                {
                    // Exceptions while resolving the position are only logged; the fields keep
                    // their previous values.
                    await _Azure.CreateServiceBusMSG("GeofenceTransition 1082 Null Reference Location", "debug");
                }
            }
            else
            {
                // Without fine-location permission the position is zero, which makes the alert
                // gate below fail, so no toast, push message or SMS is sent.
                LalitudeNow = 0;
                LongitudeNow = 0;
                AltitudeNow = 0;
                Speed = "0";

            }

            bool AlertActive = false;
            string VarXS = await _Utils.Vretrieveset("AlertActive");
            if (VarXS != null && VarXS.Contains("1"))
            {
                AlertActive = true;
            }

            double Lali1 = _Conv.ConvertToDouble(GeoFenceLali1);
            double Long1 = _Conv.ConvertToDouble(GeoFenceLong1);

            // The helper returns kilometres; multiplying by 1000 gives metres, the unit compared
            // with R1 and R2.
            Entfernung = (1000 * GetDistanceBetweenTwoPoints(LalitudeNow, LongitudeNow, Lali1, Long1));
            // Two decimals padded to width 5. Example: 42.5 becomes "42.50" and 3.2 becomes "
            // 3.20".
            string CAlt = string.Format("{0,5:0.00}", AltitudeNow);
            string CEntf = string.Format("{0,5:0.00}", Entfernung);

            await _Utils.Vsaveset("StoreLalitude", LalitudeNow.ToString());
            await _Utils.Vsaveset("StoreLongitude", LongitudeNow.ToString());
            await _Utils.Vsaveset("Entfernung", CEntf.ToString());
            await _Utils.Vsaveset("StoreAltitude", CAlt.ToString());
            await _Utils.Vsaveset("StoreSpeed", string.Format("{0,5:0.00}", Speed));

            await _Azure.CreateServiceBusMSG("SMS-BModul: GeofAktive = " + GeoFenceAktiv.ToString(), "debug");
            await _Azure.CreateServiceBusMSG("SMS-BModul: GeofToast  = " + GeoFenceToast.ToString(), "debug");
            await _Azure.CreateServiceBusMSG("SMS-BModul: GeofSMS    = " + GeoFenceSMS.ToString(), "debug");

            // Alerts require an active geofence, a non-zero position, no toast yet this excursion,
            // a non-null message id and AlertActive set to "1".
            if (GeoFenceAktiv.Contains("1") && LalitudeNow != 0 && LongitudeNow != 0 && ToastNotifySend == false && GeoMSGID != null & AlertActive)
            {
                new Handler(Looper.MainLooper).Post(() => {

                    try
                    {
                        Toast.MakeText(this, "Homezone verlassen - Alarme werden ausgelöst", ToastLength.Long).Show();
                    }
                    catch
                    {
                    }
                });

                // Set right after the toast, so later calls in the same excursion skip the whole
                // block until the home branch clears it.
                ToastNotifySend = true;

                if ((GeoFenceToast).ToString().Contains("1") && toastSend.Contains("0") && GeoMSGID.Length > 0)
                {
                    string VarX = await _Utils.Vretrieveset("DeviceID");
                    if (VarX != null) { DeviceID = VarX.ToString(); }

                    // Colon-separated push payload: "NOTIFY", the message id, the alert text, the
                    // padded distance and the device id.
                    await _Azure.SendRawNotificationAsync("NOTIFY:" + GeoMSGID + ":" + AlertSMSText + ":" + CEntf.ToString() + ":" + DeviceID);
                    await _Utils.Vsaveset("GeoTrigger", "1");
                    await _Utils.Vsaveset("toastSend", "1");
                    toastSend = "1";
                }
                // Sends SMS only while smsSend is "0"; SendSMS sets it to "1" after a successful
                // hand-off.
                if ((GeoFenceSMS).ToString().Contains("1") && smsSend.Contains("0"))
                {

                    await SendAlert();
                    await _Azure.CreateServiceBusMSG("SMS-BModul: SMS Alarm ausgelöst", "debug");
                }
            }
            return true;
        }

        /// <summary>
        /// Resolves the position again (live fix, stored value or zeros). If an SMS licence flag is
        /// set it sends a text to each registered number. If AlertActive is set it posts an
        /// "emergency" and a "geo1" position message, retrying each up to ten times.
        /// </summary>
        public async Task<bool> SendAlert()
        {
            BW5AzureServices _Azure = new BW5AzureServices();
            BW5utilitys _utilitys = new BW5utilitys();
            BW5CharConverters _Conv = new BW5CharConverters();
            var res = Resources;

            bool AllowFineLocation = false;
            string VarXR = await _utilitys.Vretrieveset("AllowFineLocation");
            if (VarXR != null)
            {
                if (VarXR.Contains("1"))
                    AllowFineLocation = true;
            }

            string myAltitude = "";
            string myLalitude = "";
            string myLongitude = "";

            if (AllowFineLocation)
            {
                int SnullFlag = 0;
                try
                {
                    fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(this);
                    Location loc = await fusedLocationProviderClient.GetLastLocationAsync();
                    // With no fix the stored position is used, falling back to the same literals
                    // as in AlertSender.
                    if (loc == null)
                    {
                        string StoreLalitude = "34.761347";
                        string SLAC = await _utilitys.Vretrieveset("StoreLalitude");
                        if (SLAC != null)
                        {
                            StoreLalitude = SLAC.ToString();
                        }

                        string StoreLongitude = "-40.973976";
                        string SLOC = await _utilitys.Vretrieveset("StoreLongitude");
                        if (SLOC != null)
                        {
                            StoreLongitude = SLOC.ToString();
                        }

                        string SALT;
                        string SAT = await _utilitys.Vretrieveset("StoreAltitude");
                        if (SAT != null)
                        {
                            SALT = SAT.ToString();
                        }
                        else
                        {
                            SALT = "0";
                        }

                        LalitudeNow = _Conv.ConvertToDouble(StoreLalitude);
                        LongitudeNow = _Conv.ConvertToDouble(StoreLongitude);
                        AltitudeNow = _Conv.ConvertToDouble(SALT);

                        myAltitude = SALT;
                        myLalitude = StoreLalitude;
                        myLongitude = StoreLongitude;
                    }
                    else
                    {
                        myAltitude = loc.Altitude.ToString();
                        myLalitude = loc.Latitude.ToString();
                        myLongitude = loc.Longitude.ToString();
                    }
                }
                catch
                {
                    SnullFlag = 1;
                }

                if (SnullFlag == 1)
                {
                    await _Azure.CreateServiceBusMSG("GeofenceTransition 1188 Null Reference Location", "debug");
                }
            }
            else
            {
                myAltitude = "0";
                myLalitude = "0";
                myLongitude = "0";
            }


            // These locals hide the fields of the same names; the fields are not changed here.
            string DeviceID = "unknown";
            string GeoSearchMe = "0";   
            string DeviceIDVar = await _utilitys.Vretrieveset("DeviceID");
            if (DeviceIDVar != null)
            {
                DeviceID = DeviceIDVar.ToString();
            }
            string GeoSearchMeVar = await _utilitys.Vretrieveset("GeoSearchMe");
            if (GeoSearchMeVar != null)
            {
                GeoSearchMe = GeoSearchMeVar.ToString();
            }
            string GeoSetMsgIDVar = await _utilitys.Vretrieveset("GeoMSGID");
            if (GeoSetMsgIDVar != null)
            {
                string GeoSetMsgID = GeoSetMsgIDVar.ToString();
            }
            string GeoSetEntfernungVar = await _utilitys.Vretrieveset("Entfernung");
            if (GeoSetEntfernungVar != null)
            {
                string GeoSetEntfernung = GeoSetEntfernungVar.ToString();
            }
            // DualSIM is only set to true here, never back to false.
            string DualSIMV = await _utilitys.Vretrieveset("DualSIM");
            if (DualSIMV != null)
            {
                if (DualSIMV.Contains("1"))
                    DualSIM = true;
            }
            bool AlertActive = false;
            string AlertActiveV = await _utilitys.Vretrieveset("AlertActive");
            if (AlertActiveV != null)
            {
                if (AlertActiveV.ToString().Contains("1"))
                {
                    AlertActive = true;
                }
            }

            string AlertSMSText = "";
            string AlertSMSTextV = await _utilitys.Vretrieveset("AlertSMSText");
            if (AlertSMSTextV != null)
            {
                AlertSMSText = AlertSMSTextV.ToString();
            }

            string SMSAllertLicAktive = "0";
            string SMSAllertLicAktiveV = await _utilitys.Vretrieveset("SMSAllertLicAktive");
            if (SMSAllertLicAktiveV != null)
            {
                if (SMSAllertLicAktiveV.ToString().Contains("1"))
                {
                    SMSAllertLicAktive = "1";
                }
            }
            _Azure.CreateServiceBusMSG("Geofence Status: SMSLizenz = " + SMSAllertLicAktive, "debug");

            bool AlertSendPos = false;
            string AlertSendPosV = await _utilitys.Vretrieveset("AlertSendPos");
            if (AlertSendPosV != null)
            {
                if (AlertSendPosV.ToString().Contains("1"))
                {
                    AlertSendPos = true;
                }
            }

            bool AlertSendID = false;
            string AlertSendIDV = await _utilitys.Vretrieveset("AlertSendID");
            if (AlertSendIDV != null)
            {
                if (AlertSendIDV.ToString().Contains("1"))
                {
                    AlertSendID = true;
                }
            }

            if (SMSAllertLicAktive == "1")
            { 
                // Example body with both options on: status text plus alert text and CRLF, then
                // "Lalitude : …", "Longitude : …", "Altitude : …" lines, a blank-separated
                // "lat:lon" line, and a "Geräte-ID : …" line.
                string StatusMsg = res.GetString(Resource.String.statusmsg) + AlertSMSText;
                StatusMsg = StatusMsg + "\r\n";

                if (AlertSendPos)
                {
                    StatusMsg = StatusMsg + "Lalitude : " + myLalitude.ToString() + "\r\n" +
                                "Longitude : " + myLongitude.ToString() + "\r\n" +
                                "Altitude : " + myAltitude.ToString() + "\r\n";

                    StatusMsg = StatusMsg + "\r\n\r\n" + myLalitude.ToString() + ":" + myLongitude.ToString() + "\r\n\r\n";          
                }

                if (AlertSendID)
                {
                    StatusMsg = StatusMsg + "Geräte-ID : " + DeviceID + "\r\n\r\n";
                }

                // Sent only when the SMS licence flag contains "1"; the AlertActive path below is
                // independent of it.
                await SendRegisteredSMS(StatusMsg);
            }

            if (AlertActive)
            {
                int POSs = 0;

                bool tFlag = false;
                bool aFlag = false;
                bool pFlag = false;

                // Retry loop. A success ends it at once by forcing POSs to 10. Each failure waits
                // 10 s and counts up, so at most 10 attempts and about 100 s of waiting.
                do
                {
                    aFlag = await _Azure.CreateServiceBusMSG("HPOSITION:" + DeviceID.ToString() + ":" + myLalitude.ToString() + ":" + myLongitude.ToString() + ":" + GeoSearchMe.ToString(), "emergency");

                    if (aFlag == false && POSs < 10)
                    {
                        await System.Threading.Tasks.Task.Delay(10000);
                        POSs = POSs + 1;
                    }
                    else
                    {
                        POSs = 10;
                    }
                } while (POSs < 10);

                int PPSs = 0;
                await System.Threading.Tasks.Task.Delay(1000);
                // Same retry pattern for the "geo1" position message, started 1 s after the
                // emergency loop.
                do
                {
                    pFlag = await _Azure.CreateServiceBusMSG("POSITION:" + DeviceID.ToString() + ":" + myLalitude.ToString() + ":" + myLongitude.ToString() + ":" + GeoSearchMe.ToString(), "geo1");

                    if (pFlag == false && PPSs < 10)
                    {
                        await System.Threading.Tasks.Task.Delay(10000);
                        PPSs = PPSs + 1;
                    }
                    else
                    {
                        PPSs = 10;
                    }
                } while (PPSs < 10);

                int TTSs = 0;

                // tFlag stays false here, so this 3.5 s pause runs after every AlertActive send.
                if (tFlag == false || aFlag == false || pFlag == false)
                {
                    await System.Threading.Tasks.Task.Delay(3500);
                }
            }

            return true;
        }

        /// <summary>
        /// Splits the message into SMS-sized parts and sends it as a multipart text, through the
        /// default manager for SIM 0 or the second-SIM manager for SIM 1. Then it marks smsSend "1"
        /// in both storage and the field; a failure is logged instead.
        /// </summary>
        public async Task<bool> SendSMS(string ReceiverID, string SMSMessage, int SIM)
        {
            BW5utilitys _utilitys = new BW5utilitys();

            try
            {  
                if (SIM == 0)
                {
                    var smsManager = SmsManager.Default;
                    var parts = smsManager.DivideMessage(SMSMessage);
                    smsManager.SendMultipartTextMessage(ReceiverID, null, parts, null, null);
                }

                if (SIM == 1)
                {
                    // The subscription in slot index 1 is used for the second card, or the
                    // default SMS manager while that slot has none. Index 0 sends through the
                    // default SMS manager.
                    var smsManager = Helpers.utilitys.SmsManagerForSecondSim();
                    var parts = smsManager.DivideMessage(SMSMessage);
                    smsManager.SendMultipartTextMessage(ReceiverID, null, parts, null, null);
                }

                // Reached for any SIM value without an exception, including values other than 0
                // and 1, which send nothing.
                await _utilitys.Vsaveset("smsSend", "1");
                smsSend = "1";
            }
            catch (Exception EX)
            {
                BW5AzureServices _Azure = new BW5AzureServices();
                await _Azure.CreateServiceBusMSG("SMS-BModul: FEHLER BEI SMS AUSLÖSUNG : " + EX.Message.ToString(), "debug");
            }

            string VarX = await _utilitys.Vretrieveset("TwilioSMSLicense");
            if (VarX != null) {  var TwilioSMSLicense = VarX.ToString(); }

            await System.Threading.Tasks.Task.Delay(10);

            return true;
        }

        /// <summary>
        /// Reads up to five stored numbers and sends the message to numbers 1 to 4 when they are
        /// non-empty. Each number uses its own "SMSnSIM" setting to choose the card: "1" selects
        /// the second SIM and anything else the default.
        /// </summary>
        public async Task<bool> SendRegisteredSMS(string Message)
        {

            BW5utilitys _Utils = new BW5utilitys();
            string AlertSMS1 = "";
            string AlertSMS2 = "";
            string AlertSMS3 = "";
            string AlertSMS4 = "";
            string AlertSMS5 = "";
            int CardNumber;

            string VarX = await _Utils.Vretrieveset("AlertSMS1");
            if (VarX != null) { AlertSMS1 = VarX.ToString(); }
            string VarX1 = await _Utils.Vretrieveset("AlertSMS2");
            if (VarX1 != null) { AlertSMS2 = VarX1.ToString(); }
            string VarX2 = await _Utils.Vretrieveset("AlertSMS3");
            if (VarX2 != null) { AlertSMS3 = VarX2.ToString(); }
            string VarX3 = await _Utils.Vretrieveset("AlertSMS4");
            if (VarX3 != null) { AlertSMS4 = VarX3.ToString(); }
            string VarX4 = await _Utils.Vretrieveset("AlertSMS5");
            if (VarX4 != null) { AlertSMS5 = VarX4.ToString(); }

            // The recipients are sent one after another; each SendSMS call marks smsSend again.
            if (AlertSMS1 != "" && AlertSMS1 != null)
            {
                string VarX5 = await _Utils.Vretrieveset("SMS1SIM");
                
                if (VarX5 != null && VarX5.Contains("1"))
                {
                    CardNumber = 1;
                }
                else
                {
                    CardNumber = 0;
                }

                await SendSMS(AlertSMS1, Message, CardNumber);
            }

            if (AlertSMS2 != "" && AlertSMS1 != null)
            {
                string VarX5 = await _Utils.Vretrieveset("SMS2SIM");

                if (VarX5 != null && VarX5.Contains("1"))
                {
                    CardNumber = 1;
                }
                else
                {
                    CardNumber = 0;
                }
                await SendSMS(AlertSMS2, Message, CardNumber);
            }

            if (AlertSMS3 != "" && AlertSMS1 != null)
            {
                string VarX5 = await _Utils.Vretrieveset("SMS3SIM");

                if (VarX5 != null && VarX5.Contains("1"))
                {
                    CardNumber = 1;
                }
                else
                {
                    CardNumber = 0;
                }
                await SendSMS(AlertSMS3, Message, CardNumber);
            }

            if (AlertSMS4 != "" && AlertSMS1 != null)
            {
                string VarX5 = await _Utils.Vretrieveset("SMS4SIM");

                if (VarX5 != null && VarX5.Contains("1"))
                {
                    CardNumber = 1;
                }
                else
                {
                    CardNumber = 0;
                }
                await SendSMS(AlertSMS4, Message, CardNumber);
            }

            return true;
        }

        /// <summary>
        /// Great-circle distance by the spherical law of cosines. Example: two points one degree of
        /// latitude apart on the same meridian give an angle of 1°, and 1 × 60 × 1.1515 × 1.609344
        /// ≈ 111.19 km.
        /// </summary>
        public static double GetDistanceBetweenTwoPoints(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            double longitude = longitude1 - longitude2;
            double cosine = Math.Sin(ConvertDecimalDegreesToRadians(latitude1))
                              * Math.Sin(ConvertDecimalDegreesToRadians(latitude2))
                              + Math.Cos(ConvertDecimalDegreesToRadians(latitude1))
                              * Math.Cos(ConvertDecimalDegreesToRadians(latitude2))
                              * Math.Cos(ConvertDecimalDegreesToRadians(longitude));
            // Clamping to [-1, 1] keeps Acos from returning NaN when rounding pushes the cosine
            // slightly past 1, for example for two identical points.
            double distance = Math.Acos(Math.Max(-1.0, Math.Min(1.0, cosine)));
            // Degrees × 60 gives nautical miles, × 1.1515 statute miles and × 1.609344 kilometres.
            return ConvertRadiansToDecimalDegrees(distance) * 60 * 1.1515 * 1.609344;
        }

        private static double ConvertDecimalDegreesToRadians(double degree)
        {
            return (degree * Math.PI) / 180.0;
        }

        private static double ConvertRadiansToDecimalDegrees(double radian)
        {
            return (radian / Math.PI) * 180.0;
        }

        /// <summary>
        /// In-memory sample buffered in _GFList; its fields are copied one to one into a GFLogData
        /// row on insert.
        /// </summary>
        class GFList
        {
            public double Distance { get; set; }
            public string TimeTick { get; set; }
            public bool Valid { get; set; }
        }
    }
}
