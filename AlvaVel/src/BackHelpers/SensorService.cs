/*
 * Runs as a foreground Android service that listens to the accelerometer, magnetometer, gyroscope
 * and step sensors and turns sharp rises in the length of their reading vectors into a motion
 * alarm. OnStartCommand registers one listener (this instance) for all sensors and posts the
 * foreground notification, while OnCreate loads the spike thresholds. OnSensorChanged compares
 * each reading with a per-sensor baseline under a shared lock and sets spike flags and times. When
 * an accelerometer spike and a magnetometer spike fall within a short window, it posts an alarm
 * notification and awaits AlertSender, which reads location and geofence settings and may call
 * SendAlert to run a cancel countdown, a phone call, SMS reports and position messages. Most state
 * passes between methods as string settings read with Vretrieveset and written with Vsaveset, and
 * the rest through fields such as the spike times and mode flags.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Runtime;
using Android.Widget;
using Android.Gms.Location;
using System.ComponentModel;
using Android.Hardware;
using System.Threading;
using Xamarin.Essentials;
using System.Linq;
using System.Text;
using System.Net.Http;
using Android.Media;
using Android.Telephony;
using SQLite;
using System.IO;
using System.Threading.Tasks;
using Android.Content.Res;
using NotificationCompat = AndroidX.Core.App.NotificationCompat;
using Color = Android.Graphics.Color;
namespace AlvaVel.BackHelpers
{
    /// <summary>
    /// Declares the service to Android under a fixed name with an intent filter for the same action
    /// string; it is exported, and a client binding to it must hold the job-service bind
    /// permission.
    /// </summary>
    [Android.App.Service(Name = "eu.telrivio.AlvaVel.BackHelpers.SensorService", Permission = "android.permission.BIND_JOB_SERVICE", Exported = true)]
    [IntentFilter(new String[] { "eu.telrivio.AlvaVel.BackHelpers.SensorService" })]
    public class SensorService : Service, ISensorEventListener
    {
        public event PropertyChangedEventHandler PropertyChanged;
        // Set by OnBind to a new SensorServiceBinder wrapping this service on each bind.
        private IBinder binder;
        // All five managers come from the same system sensor service and are kept per sensor type
        // only to pair each registration with a field. The one-argument UnregisterListener used in
        // OnSensorChanged and OnDestroy drops this listener from all sensors of that manager, not
        // only the type the field is named after.
        SensorManager _sensorManagerAccelerometer;
        SensorManager _sensorManagerMagnetometer;
        SensorManager _sensorManagerStepDetector;
        SensorManager _sensorManagerStepCounter;
        SensorManager _sensorManagerGyroscope;
        string SensorOutput;
        Notification notification;
        // True at start so the first CheckSensorAndAction call loads DeviceID, GeoStatus and
        // GeoSearchMe; cleared after that load and set again whenever the SSUpdate setting
        // contains "1".
        bool SRRestRead = true;
        private bool Refresh = true;
        // Defaults kept until CheckSensorAndAction loads GeoLicenseAktiv, GeoSearchMe and DeviceID
        // from settings.
        private string GeoStatus = "0";
        private string GeoSearchMe = "1";
        private string GeoTrigger = "1";
        private string DeviceID = "unbekannt";
        private long TimeTick = 0;
        private bool ServiceStart = true;
        // Previous-reading baselines: _omegaAcceler, _omegaMagnitude and _omegaGyro hold the last
        // vector length of the accelerometer, magnetometer and gyroscope. Each new reading is
        // measured against its baseline and then replaces it.
        private double _thetaOverTwo;
        private double thetaOverTwo;
        private double themsOverTwo;
        private double _themsOverTwo;
        private double _omegaMagnitude;
        private double omegaAcceler;
        private double _omegaAcceler;
        private double omegaGyro;
        private double _omegaGyro;
        // Event timestamp in nanoseconds of the last motion reading, shared by the accelerometer
        // and magnetometer branches and rewritten at the end of OnSensorChanged. Gtimestamp is the
        // gyroscope's own copy, used to drop gyroscope readings less than 0.2 s apart.
        private float timestamp;
        private float Gtimestamp;
        // False until a first reading has been processed; the spike tests require it, so a reading
        // that arrives before any baseline exists only seeds the baseline. Gfirstinit plays the
        // same role for the gyroscope alone.
        private bool firstinit;
        private bool Gfirstinit;
        // Latest signed change in length against the baseline for the magnetometer and the
        // accelerometer. SaveToDB writes both into its row, so they must be set before it is
        // awaited.
        private double divomegaMagnitude;
        private double divomegaAcceler;
        // Spike thresholds: an accelerometer rise must exceed Accelermin, while a magnetometer
        // rise must lie strictly between Magnetmin and Magnetmax. OnCreate sets defaults and then
        // replaces them with stored values.
        private double Accelermin;
        private double Magnetmin;
        private double Magnetmax;
        // Notification id for alarm notifications. OnCreate starts it at 20, each alarm adds one
        // and it wraps back to 20 above 100000, so alarms get ids apart from the fixed id 10 of
        // the service notification and do not replace one another.
        private double Counter = 1;
        // Largest allowed gap between an accelerometer spike and a magnetometer spike. It is
        // compared with TimeSpan.TotalMinutes, so the default 0.5 allows pairs up to 30 seconds
        // apart.
        private double TimeDifSec;
        // UTC tick counts of the last accelerometer, magnetometer and gyroscope spike. The first
        // two are paired in OnSensorChanged, where 0 means no spike is waiting; both are reset to
        // 0 once a pair has been judged.
        private double ATimeDifSec;
        private double MTimeDifSec;
        private double GTimeDifSec;
        // Set when the accelerometer (Alert1), magnetometer (Alert2) or gyroscope (Alert3) reports
        // a spike. Alert1 and Alert2 are cleared only after a pair has reached the alarm block;
        // Alert3 is cleared as soon as its values are stored.
        private bool Alert1;
        private bool Alert2;
        private bool Alert3;
        // Keeps a second AlertSender from starting while one is still running, which can take
        // minutes because SendAlert waits out a countdown and retries its position messages.
        private bool AlertSenderRunning;
        // Formatted spike values for the alarm text: showms is the accelerometer rise, showmw the
        // magnetometer rise, Gshowms the gyroscope rise and Gshowms5 five times that rise.
        private string showms = "";
        private string Gshowms = "";
        private string showmw = "";
        private string showms5 = "";
        private string Gshowms5 = "";
        // Static, so every instance shares it; it guards the baseline fields while a reading is
        // compared and stored. C# forbids await inside a lock, so settings reads happen before it
        // and writes after it.
        private static readonly object _syncLock = new Object();
        // Converts sensor event timestamps, which count nanoseconds, into seconds: 500000000 ns
        // times NS2S gives 0.5 s.
        private static float NS2S = 1.0f / 1000000000.0f;
        // Set when registering the motion sensors or the step sensors throws. StepSensorError is
        // written to the StepSensorError setting on each periodic refresh in OnSensorChanged.
        private bool SensorError = false;
        private bool StepSensorError = false;
        // Set by SendAlert when the DualSIM setting contains "1"; nothing in this class clears it.
        private bool DualSIM = false;
        // Position last used by AlertSender, taken from the fused location provider or from stored
        // values and written back to settings.
        private double LalitudeNow;
        private double LongitudeNow;
        private double AltitudeNow;
        private string Speed;
        // Distance in metres from the current position to the point in GeoFenceLali1 and
        // GeoFenceLong1, computed by AlertSender.
        private double Entfernung;
        // Geofence and alert settings kept as strings; AlertSender reloads them at the start of
        // each run, with fixed defaults for missing keys.
        private string GeoFenceAktiv = "0";
        private string GeoFenceSet = "0";
        private string GeoFenceSMS = "0";
        private string GeoFenceLali1 = "0";
        private string GeoFenceLong1 = "0";
        private string GeoFenceR1 = "0";
        private string GeoFenceR2 = "0";
        private string GeoFenceR3 = "0";
        private string GeoMSGID = "0";
        private string AlertSMSText = "";
        // First value of the last step reading; a step reading counts as new activity only when
        // its value differs from this one.
        private float _LastStep;
        private double divomegaGyro;
        private string GeoFenceToast;
        // True while the service runs in step-only mode, where OnSensorChanged has dropped the
        // accelerometer and magnetometer and listens to the step counter and gyroscope. It is
        // cleared, and the dropped sensors return, when new steps arrive while PowerState lacks
        // "1".
        private bool SetSensorServiceStatus = false;
        // Mirror of the SteppSensorState setting, refreshed about every half minute in
        // OnSensorChanged; a missing key, or a value with neither "0" nor "1", leaves it
        // unchanged.
        private bool SteppServiceRequired;
        // UTC ticks of the last settings refresh in OnSensorChanged; 0 means none yet, and the
        // first reading sets it to now.
        private double StatusTimeSec;
        // True only for the first sensor reading, so the switch to step-only mode cannot happen on
        // that reading.
        private bool FirstServiceStart = true;
        private const string TAG = "SensorService";
        // Wake lock acquired by SetWakeLock; wakelockcount counts the acquisitions.
        private PowerManager.WakeLock wakelock;
        private int wakelockcount;
        private System.Timers.Timer _timer;
        private long TotalMillisecondsTmrForBackground = 3000;
        FusedLocationProviderClient fusedLocationProviderClient;
        System.Threading.Timer tmrBackgroundInitializer;

        // Acquires the wake lock, registers the motion sensors and then the step sensors in two
        // separate try blocks, so missing step hardware does not stop the motion sensors, and
        // starts the foreground notification. If one registration in a block throws, the rest of
        // that block is skipped and only that block's error flag records it. NotSticky means
        // Android does not recreate the service after killing it unless it is started again.
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            try { SetWakeLock(); } catch { }
            BW0AzureServices _Azure = new BW0AzureServices();
            try
            {
                // Each manager field is refilled on every start command, whereas
                // StartSensorUpdates fills only the fields that are still null.
                _sensorManagerMagnetometer = GetSystemService(Context.SensorService) as SensorManager;

                _sensorManagerAccelerometer = GetSystemService(Context.SensorService) as SensorManager;

                _sensorManagerStepDetector = GetSystemService(Context.SensorService) as SensorManager;

                _sensorManagerStepCounter = GetSystemService(Context.SensorService) as SensorManager;

                _sensorManagerGyroscope = GetSystemService(Context.SensorService) as SensorManager;


                // Registration only asks for events at the normal rate; the readings then arrive
                // in OnSensorChanged on this same instance.
                _sensorManagerMagnetometer.RegisterListener(this,
                    _sensorManagerMagnetometer.GetDefaultSensor(SensorType.MagneticField),
                    SensorDelay.Normal);

                _sensorManagerAccelerometer.RegisterListener(this,
                    _sensorManagerAccelerometer.GetDefaultSensor(SensorType.Accelerometer),
                    SensorDelay.Normal);

                _sensorManagerGyroscope.RegisterListener(this,
                    _sensorManagerGyroscope.GetDefaultSensor(SensorType.Gyroscope),
                    SensorDelay.Normal);
            }
            catch (Exception)
            {
                // OnCreate, an async void method, checks this flag only after its awaited settings
                // calls, so whether it sees the value depends on whether this method has run by
                // then.
                SensorError = true;
            }

            try
            {
                // Both step sensors deliver to the step branch of OnSensorChanged, which matches
                // either type name.
                _sensorManagerStepDetector.RegisterListener(this,
                    _sensorManagerStepDetector.GetDefaultSensor(SensorType.StepDetector),
                    SensorDelay.Normal);

                _sensorManagerStepCounter.RegisterListener(this,
                    _sensorManagerStepCounter.GetDefaultSensor(SensorType.StepCounter),
                    SensorDelay.Normal);
            }
            catch (Exception)
            {
                StepSensorError = true;
            }

            // StartForeGroundNotify is async void and is not awaited, so this method returns
            // before the foreground notification is posted; the notification appears once its
            // settings calls finish.
            StartForeGroundNotify();
            return StartCommandResult.NotSticky;

        }

        // Sets default thresholds and loads any stored overrides. Being async void, it returns to
        // Android at the first await that does not complete at once, so OnStartCommand and early
        // sensor readings can run with the defaults until the loads finish.
        public override async void OnCreate()
        {
           
            base.OnCreate();


            // Defaults: an accelerometer rise over 15 m/s², a magnetometer rise between 1.33 and
            // 10 µT, a pairing window of 0.5 minutes and a first alarm notification id of 20.
            Accelermin = 15;
            Magnetmin = 1.33;
            Magnetmax = 10;
            TimeDifSec = 0.5;
            Counter = 20;
            Helpers.utilitys _Utils = new Helpers.utilitys();
            BW0CharConverters _Convert = new BW0CharConverters();

            // A stored string is converted with BW0CharConverters.ConvertToDouble and replaces the
            // default; a null result counts as a missing key.
            string c_Accelermin = await _Utils.Vretrieveset("SensorAccelermin");
            if(c_Accelermin != null)
            {
                Accelermin = _Convert.ConvertToDouble(c_Accelermin);
            }
            else
            {
                // When the key is missing, this run keeps its built-in value, and that value is
                // stored for later starts. The same applies to the three settings below.
                await _Utils.Vsaveset("SensorAccelermin", Accelermin.ToString());
            }
            string c_Magnetmin = await _Utils.Vretrieveset("SensorMagnetmin");
            if (c_Magnetmin != null)
            {
                Magnetmin = _Convert.ConvertToDouble(c_Magnetmin);
            }
            else
            {
                await _Utils.Vsaveset("SensorMagnetmin", Magnetmin.ToString());
            }
            string c_Magnetmax = await _Utils.Vretrieveset("SensorMagnetmax");
            if (c_Magnetmax != null)
            {
                Magnetmax = _Convert.ConvertToDouble(c_Magnetmax);
            }
            else
            {
                await _Utils.Vsaveset("SensorMagnetmax", Magnetmax.ToString());
            }
            string c_TimeDifSec = await _Utils.Vretrieveset("SensorTimeDifSec");
            if (c_TimeDifSec != null)
            {
                TimeDifSec = _Convert.ConvertToDouble(c_TimeDifSec);
            }
            else
            {
                await _Utils.Vsaveset("SensorTimeDifSec", TimeDifSec.ToString());
            }
          
            // Written on every creation, whether or not any threshold came from settings.
            await _Utils.Vsaveset("SensorConfigChange", "1");

            // The flag goes under the key SteppSensorError, which differs from the StepSensorError
            // key that OnSensorChanged writes for the step sensors.
            if (SensorError)
            {
                await _Utils.Vsaveset("SteppSensorError", "1"); //Pedometer-Fehlerkennung no Hardware
            };
            

            // This "1" matters later: OnSensorChanged switches to step-only mode only when the
            // setting lacks "1", and OnDestroy sets it to "0".
            await _Utils.Vsaveset("SensorServiceStarted", "1");
        }

        // Posts the ongoing notification with id 10, which opens MainActivity, and makes the
        // service a foreground service. On API 26 and later the channel Sens_channel_01 is created
        // before StartForeground so the notification has a channel to post to. The whole step is
        // skipped when the SensorServiceStarted setting contains "3".
        private async void StartForeGroundNotify()
        {
            Helpers.utilitys _Utils = new Helpers.utilitys();
            int notifyID = 10;
            string CHANNEL_ID = "Sens_channel_01";               // The id of the channel.
            string name = "SensorChannel";// The user-visible name of the channel.
            Java.Lang.ICharSequence cname = new Java.Lang.String(name);
            Resources res = Resources;

            // GPSLowPower is set to "2" here and after each counted step; SendToastStatusStopped
            // and OnDestroy set it to "1" when the GPSMovingEnergy setting is on.
            await _Utils.Vsaveset("GPSLowPower", "2");

            // Only a stored value containing "3" suppresses the notification; the "1" that
            // OnCreate writes and a missing key both let it through.
            bool SensorServiceStarted = false;
            string c_SensorServiceStarted = await _Utils.Vretrieveset("SensorServiceStarted");
            if ((c_SensorServiceStarted != null) && c_SensorServiceStarted.Contains("3"))
            {
                SensorServiceStarted = true;
            }

            if (!SensorServiceStarted)
            {
                Intent notificationIntent = new Intent(this, typeof(MainActivity));
                // SingleTop with ClearTask makes a tap start MainActivity in a cleared task;
                // UpdateCurrent lets a later pending intent with request code 0 replace the extras
                // of this one.
                notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
                PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, notificationIntent, PendingIntentFlags.UpdateCurrent);

                // Notification channels exist from API 26; below that the notification is built
                // without one.
                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    NotificationChannel notificationChannel = new NotificationChannel(CHANNEL_ID, cname, NotificationImportance.High);
                    notificationChannel.EnableLights(true);
                    notificationChannel.EnableVibration(true);

                    notification = new Notification.Builder(Android.App.Application.Context, CHANNEL_ID)
                              .SetSmallIcon(Resource.Drawable.ic_stat_ic_notification_lotus_radius)
                              .SetContentTitle(this.Resources.GetString(Resource.String.app_name))
                              .SetContentText(res.GetString(Resource.String.Messurements))
                              .SetContentIntent(pendingIntent)
                              .SetChannelId(CHANNEL_ID)
                              .SetOngoing(true)
                              .SetAutoCancel(true)
                              .SetTimeoutAfter(1000)
                              .Build();
                    NotificationManager notificationManager = NotificationManager.FromContext(this);
                    notificationManager.CreateNotificationChannel(notificationChannel);

                }
                else
                {
                    notification = new Notification.Builder(Android.App.Application.Context)
                              .SetSmallIcon(Resource.Drawable.ic_stat_ic_notification_lotus_radius)
                              .SetContentTitle(this.Resources.GetString(Resource.String.app_name))
                              .SetContentText(res.GetString(Resource.String.Messurements))
                              .SetContentIntent(pendingIntent)
                              .SetOngoing(true)
                              .SetAutoCancel(true)
                              .SetTimeoutAfter(1000)
                              .Build();

                }
                // Id 10 is shared with OnUnbind, SendToastStatusStopped and OnDestroy, so each of
                // them replaces this notification instead of adding another.
                StartForeground(notifyID, notification);
            }

        }
       
        // Acquires the wake lock only when it is not already held and counts each acquisition. It
        // contains no await, so it runs to completion before returning, and any exception is
        // swallowed here as well as by its callers.
        public async void SetWakeLock()
        {

            try {
                if (!wakelock.IsHeld)
                {
                    wakelock.Acquire();
                    wakelockcount++;
                    Log.Info(TAG, "WakeLock Armed");
                }
            }
            catch
            {

            }

        }

        // Logs one motion row into the SQLite file Moving.db in the documents folder when the
        // MessureDB setting contains "1". A call that finds no file only creates the table and
        // returns without a row; later calls insert. Failures while inserting are swallowed, and
        // the result is always true.
        public async Task<bool> SaveToDB()
        {
            Helpers.utilitys _Utils = new Helpers.utilitys();

            bool DBStore = false;
            string c_DBStore = await _Utils.Vretrieveset("MessureDB");
            if (c_DBStore != null)
            {
                if (c_DBStore.Contains("1")) { DBStore = true; };
            }

            if (DBStore)
            {
                string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                // File.Exists uses a path joined with "/" while the connections use Path.Combine;
                // on Android both name the same file.
                if (!System.IO.File.Exists(documentsPath + "/" + "Moving.db"))
                {
                    // The second argument makes sqlite-net store DateTime values as ticks; the
                    // connection is closed right after the table is created.
                    SQLiteConnection dbE = new SQLiteConnection(Path.Combine(documentsPath, "Moving.db"), true);
                    dbE.CreateTable<MovingDBB>();
                    dbE.Close();
                }
                else
                {
                    try
                    {

                        var dbEE = new SQLiteConnection(Path.Combine(documentsPath, "Moving.db"), true);
                        string showrad = "NA";
                        // Winkel takes the fivefold gyroscope value that the gyroscope branch
                        // stores under GyroRadSekunde, or "NA" when none is stored.
                        string c_showrad = await _Utils.Vretrieveset("GyroRadSekunde");
                        if (c_showrad != null)
                        {
                            showrad = c_showrad.ToString();
                        }

                        // Values are formatted to two decimals, right-aligned in five characters,
                        // so a rise of 3.456 is stored as " 3.46". MoveSpeed holds the
                        // accelerometer rise and Beschl the magnetometer rise, so the branch that
                        // did not trigger this call contributes its last value.
                        MovingDBB EE = new MovingDBB()
                        {
                            TimeStamp = DateTime.UtcNow.Ticks.ToString(),
                            Winkel = showrad,
                            MoveSpeed = string.Format("{0,5:0.00}", divomegaAcceler).ToString(),
                            Beschl = string.Format("{0,5:0.00}", divomegaMagnitude).ToString()
                        };

                        // Caps the table by deleting the first row returned before inserting: at
                        // 10001 rows one is deleted and one inserted, so the count stays at 10001
                        // once the cap is reached.
                        if (dbEE.Table<MovingDBB>().Count() > 10000)
                        {
                            int toDel = dbEE.Table<MovingDBB>().First().Id;
                            dbEE.Delete<MovingDBB>(toDel);
                        }

                        dbEE.Insert(EE);
                        dbEE.Close();

                    }
                    catch { };
                }

            }
            return true;
        }

        // Required by ISensorEventListener; accuracy changes are ignored.
        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {
        }

        // Handles every reading from every registered sensor. It refreshes step-mode settings
        // about every 30 seconds, may switch into or out of step-only mode, then passes the
        // reading to the branch for its sensor type. The accelerometer and magnetometer branches
        // return unless they found a spike and the gyroscope branch always returns, so only spikes
        // and step readings reach the pair test that raises the alarm and starts AlertSender.
        // Being async void, calls can interleave at each await; only the baseline updates run
        // under _syncLock.
        public async void OnSensorChanged(SensorEvent e)
        {
            
            SensorType SensorType = e.Sensor.Type;
            Helpers.utilitys _Utils = new Helpers.utilitys();
            BW0CharConverters _Convert = new BW0CharConverters();
            // Taken once on entry, so an alarm raised by this reading uses the Counter value from
            // before its increment.
            int notifyID = Convert.ToInt32(Counter);
            string CHANNEL_ID = "Sens_channel_01";               // The id of the channel.
            string name = "SensorChannel";// The user-visible name of the channel.
            Java.Lang.ICharSequence cname = new Java.Lang.String(name);
            bool AlertGo = false;
            // The elapsed time computed next is in ticks of 100 ns each, despite the variable
            // name.
            if (StatusTimeSec is 0) { StatusTimeSec = DateTime.UtcNow.Ticks; };
            double TotalTimeMin = Math.Abs(DateTime.UtcNow.Ticks - StatusTimeSec);
            var tt = new TimeSpan(Convert.ToInt64(TotalTimeMin));
            // TimeSpan.Seconds is the seconds component (0 to 59), not the total: after 45 s it is
            // 45 and the refresh runs, after 70 s it is 10 and the refresh waits. Since each
            // refresh resets StatusTimeSec, steadily arriving readings trigger it roughly every 31
            // seconds.
            if (tt.Seconds > 30)
            {
                string c_SteppSensorState = await _Utils.Vretrieveset("SteppSensorState");
                // A value containing "1" turns step mode on and one containing "0" turns it off;
                // the second test runs after the first, so "10" ends as off.
                if ((c_SteppSensorState != null) && c_SteppSensorState.Contains("1"))
                {
                    SteppServiceRequired = true;
                }
                if ((c_SteppSensorState != null) && c_SteppSensorState.Contains("0"))
                {
                    SteppServiceRequired = false;
                }
                StatusTimeSec = DateTime.UtcNow.Ticks;
                // Publishes whether registering the step sensors failed, so other code can read it
                // from settings.
                if (StepSensorError)
                {
                    await _Utils.Vsaveset("StepSensorError", "1"); //Pedometer-Fehlerkennung no Hardware
                }
                else
                {
                    await _Utils.Vsaveset("StepSensorError", "0"); //Pedometer-Fehlerkennung  Hardware
                }
            }

            // Switch to step-only mode: step mode is wanted, this is not the first reading, the
            // service is not already in that mode and the SensorServiceStarted setting lacks "1".
            // Unregistering removes this listener from all sensors, so the step counter and
            // gyroscope are registered again afterwards, while the step detector is not.
            if (SteppServiceRequired)
            {
                bool SensorServiceStarted = false;
                string c_SensorServiceStarted = await _Utils.Vretrieveset("SensorServiceStarted");
                if ((c_SensorServiceStarted != null) && c_SensorServiceStarted.Contains("1"))
                {
                    SensorServiceStarted = true;
                }
                if ((!SensorServiceStarted) && (!FirstServiceStart) && (!SetSensorServiceStatus))
                {
                    _sensorManagerMagnetometer.UnregisterListener(this);
                    _sensorManagerAccelerometer.UnregisterListener(this);
                    _sensorManagerStepDetector.RegisterListener(this,
                      _sensorManagerStepDetector.GetDefaultSensor(SensorType.StepCounter),
                      SensorDelay.Normal);

                    _sensorManagerGyroscope.RegisterListener(this,
                    _sensorManagerGyroscope.GetDefaultSensor(SensorType.Gyroscope),
                    SensorDelay.Normal);
                    // Replaces the foreground notification with the "sensor off" one and may set
                    // GPSLowPower to "1".
                    await SendToastStatusStopped();
                    SetSensorServiceStatus = true;
                }
            }

            // Cleared after the mode checks above so that only the very first reading is exempt
            // from the switch.
            FirstServiceStart = false;

            // Magnetometer readings are ignored while this setting lacks "1"; then no new
            // magnetometer spike is recorded, so no new pair can form and no alarm is raised.
            bool MagneticSensor = false;
            string c_MagneticSensor = await _Utils.Vretrieveset("MagneticSensor");
            if ((c_MagneticSensor != null) && c_MagneticSensor.Contains("1")) { MagneticSensor = true; };

            // Sensor types are matched by a substring of their enum name, so "cceler" matches
            // Accelerometer.
            if (SensorType.ToString().Contains("cceler"))
            {
                bool SensorServiceStarted = false;
                // Compares the vector length √(x²+y²+z²) with the previous one, and only a rise
                // counts: with a baseline of 9.8 and a new length of 26.0 the rise is 16.2, above
                // the default 15, so the spike time and Alert1 are set. Either way the new length
                // becomes the baseline, so each rise is measured against the reading just before
                // it.
                lock (_syncLock)
                {
                    float timestampA = e.Timestamp;
                    float timeStampInSecondsA = timestamp;
                    float dtA = (timestampA - timeStampInSecondsA) * NS2S;   // Diff in seconds
                    string xyz = string.Format("x={0:f}, y={1:f}, z={2:f}", e.Values[0], e.Values[1], e.Values[2]);
                    float mX = (float)e.Values[0];
                    float mY = (float)e.Values[1];
                    float mZ = (float)e.Values[2];
                    double omegaMagnitudeA = Math.Sqrt((mX * mX) + (mY * mY) + (mZ * mZ));
                    divomegaAcceler = omegaMagnitudeA - _omegaAcceler;
                    if ((divomegaAcceler > Accelermin) && firstinit)
                    {
                        showms = string.Format("{0,5:0.00}", divomegaAcceler);
                        ATimeDifSec = DateTime.UtcNow.Ticks;
                        Alert1 = true;

                    }
                    else
                    {
                        _omegaAcceler = omegaMagnitudeA;
                        timestamp = e.Timestamp;
                        firstinit = true;
                        // Marks a reading without a spike; after the lock it makes the branch
                        // return before the pair test.
                        SensorServiceStarted = true;
                    }

                    // Applies to both outcomes: after a spike the baseline also moves to the high
                    // value, so the next reading is compared with it.
                    _omegaAcceler = omegaMagnitudeA;
                    timestamp = e.Timestamp;
                    firstinit = true;

                }

                // Rises above half the threshold are logged, which with the default 15 means any
                // rise over 7.5, spike or not.
                if (divomegaAcceler > (Accelermin / 2))
                {
                    await SaveToDB();
                }

                if (SensorServiceStarted) { SensorServiceStarted = false; return; }
            }


            if (SensorType.ToString().Contains("agnet") & MagneticSensor)
            {
                bool SensorServiceStarted = false;
                lock (_syncLock)
                {
                    float timestampM = e.Timestamp;
                    float timeStampInSecondsM = timestamp;
                    float dtM = (timestampM - timeStampInSecondsM) * NS2S;   // Diff in seconds
                    string xyz = string.Format("x={0:f}, y={1:f}, z={2:f}", e.Values[0], e.Values[1], e.Values[2]);
                    float mX = (float)e.Values[0];
                    float mY = (float)e.Values[1];
                    float mZ = (float)e.Values[2];

                    // The magnetometer uses a window: with the default bounds a rise from 45 to 48
                    // µT (3) is a spike, while a rise to 60 µT (15) is above Magnetmax and only
                    // moves the baseline. The length times the time since the shared timestamp,
                    // halved, is kept in _thetaOverTwo.
                    double omegaMagnitudeM = Math.Sqrt((mX * mX) + (mY * mY) + (mZ * mZ));
                    thetaOverTwo = omegaMagnitudeM * dtM / 2.0f;

                    divomegaMagnitude = omegaMagnitudeM - _omegaMagnitude;
                    if ((divomegaMagnitude > Magnetmin) && (divomegaMagnitude < Magnetmax) && firstinit)
                    {
                        showmw = string.Format("{0,5:0.00}", divomegaMagnitude);
                        MTimeDifSec = DateTime.UtcNow.Ticks;
                        Alert2 = true;
                    }
                    else
                    {
                        _omegaMagnitude = omegaMagnitudeM;
                        _thetaOverTwo = thetaOverTwo;
                        timestamp = e.Timestamp;
                        firstinit = true;
                        SensorServiceStarted = true;
                    }

                    _omegaMagnitude = omegaMagnitudeM;
                    _thetaOverTwo = thetaOverTwo;
                    timestamp = e.Timestamp;
                    firstinit = true;
                }

                // Logs rises above half of Magnetmin, which is 0.665 with the default.
                if (divomegaMagnitude > (Magnetmin / 2))
                {
                    await SaveToDB();
                }

                if (SensorServiceStarted) { SensorServiceStarted = false; return; }
            }

            // Matches both StepCounter and StepDetector readings. A reading counts as activity
            // only when its first value differs from the last one; for the step counter that value
            // is the running total, so 1200 followed by 1201 counts and a repeated 1201 does not.
            if (SensorType.ToString().Contains("Step") || SensorType.ToString().Contains("step"))
            {
                long SensorTime = e.Timestamp;
                float SensorStepp = (float)e.Values[0];
                bool SensorServiceStarted = false;
                if (_LastStep != SensorStepp) { SensorServiceStarted = true; };
                _LastStep = SensorStepp;

                bool SensorState = false;
                string c_SensorState = await _Utils.Vretrieveset("SensorState");
                if ((c_SensorState != null) && c_SensorState.Contains("1")) { SensorState = true; }

                // Requires the SensorState setting and a changed value; the event timestamp in
                // nanoseconds goes to SteppCount and the step value to SteppCount2.
                if (SensorState & SensorServiceStarted)
                {
                    bool SteppSensorState = false;
                    string c_SteppSensorState = await _Utils.Vretrieveset("SteppSensorState");
                    if ((c_SteppSensorState != null) && c_SteppSensorState.Contains("1")) { SteppSensorState = true; }

                    if (SteppSensorState)
                    {
                        await _Utils.Vsaveset("SteppCount", SensorTime.ToString());
                        await _Utils.Vsaveset("SteppCount2", SensorStepp.ToString());

                        bool PowerState = false;
                        string c_PowerState = await _Utils.Vretrieveset("PowerState");
                        if ((c_PowerState != null) && c_PowerState.Contains("1")) { PowerState = true; };

                        // Unless PowerState contains "1", a step records its time and, in
                        // step-only mode, brings back the accelerometer and magnetometer, the
                        // foreground notification and the SensorServiceStarted "1" mark, undoing
                        // the switch made above.
                        if (!PowerState)
                        {
                            await _Utils.Vsaveset("SteppSensorTimeTick", DateTime.UtcNow.Ticks.ToString());
                            if (SetSensorServiceStatus)
                            {
                                SetSensorServiceStatus = false;
                                _sensorManagerMagnetometer.RegisterListener(this,
                                _sensorManagerMagnetometer.GetDefaultSensor(SensorType.MagneticField),
                                SensorDelay.Normal);
                                _sensorManagerAccelerometer.RegisterListener(this,
                                _sensorManagerAccelerometer.GetDefaultSensor(SensorType.Accelerometer),
                                SensorDelay.Normal);
                                StartForeGroundNotify();
                                await _Utils.Vsaveset("SensorServiceStarted", "1");

                            }
                        }

                        // Written for every counted step while SteppSensorState is on, whether or
                        // not the mode changed. The step branch does not return, so it continues
                        // to the pair test.
                        await _Utils.Vsaveset("GPSLowPower", "2");
                    }
                }

            }

            // Gyroscope readings are handled entirely here and never reach the pair test, even
            // when GyroScopeSensorState is off.
            if (SensorType.ToString().Contains("yroscope"))
            {
                long SensorTime = e.Timestamp;
                bool SensorState = false;
                string c_GyroSensorState = await _Utils.Vretrieveset("GyroScopeSensorState");
                if ((c_GyroSensorState != null) && c_GyroSensorState.Contains("1")) { SensorState = true; };
                

                if (SensorState)
                {

                    // Default threshold in rad/s, replaced by the GyroMinrad setting when present;
                    // it is read before the lock because await is not allowed inside it.
                    double GyroMinrad = 1.35135135135135;
                    string c_GyroMinrad = await _Utils.Vretrieveset("GyroMinrad");
                    if (c_GyroMinrad != null)
                    {
                        GyroMinrad = _Convert.ConvertToDouble(c_GyroMinrad);
                    }

                    // The gyroscope keeps its own timestamp, baseline and init flag, so its rate
                    // limit and spike test do not depend on the other sensors.
                    lock (_syncLock)
                    {
                        float timestampG = e.Timestamp;
                        float timeStampInSecondsG = Gtimestamp;
                        float dtG = (timestampG - timeStampInSecondsG) * NS2S;   // Diff in seconds
                        string xyz = string.Format("x={0:f}, y={1:f}, z={2:f}", e.Values[0], e.Values[1], e.Values[2]);
                        float aX = (float)e.Values[0];
                        float aY = (float)e.Values[1];
                        float aZ = (float)e.Values[2];
                        double omegaMagnitudeG = Math.Sqrt((aX * aX) + (aY * aY) + (aZ * aZ));

                        // Rate limit: readings less than 0.2 s after the last accepted one are
                        // dropped without touching the baseline, and returning inside the lock
                        // still releases it. The first reading passes because Gtimestamp starts at
                        // 0.
                        if (dtG < (0.2))
                        {
                            return;
                        };

                        Gtimestamp = e.Timestamp;

                        divomegaGyro = (omegaMagnitudeG - _omegaGyro);
                        // A rise above the threshold is a spike: from 0.2 to 2.0 rad/s the rise is
                        // 1.8, so Gshowms becomes " 1.80" and Gshowms5, five times the rise, "
                        // 9.00". Any other reading only becomes the new baseline, and the method
                        // returns.
                        if ((divomegaGyro > GyroMinrad) && Gfirstinit)
                        {
                            Gshowms = string.Format("{0,5:0.00}", divomegaGyro);
                            double ms05Alert = divomegaGyro * 5;
                            Gshowms5 = string.Format("{0,5:0.00}", ms05Alert);
                            GTimeDifSec = DateTime.UtcNow.Ticks;
                            Alert3 = true;
                        }
                        else
                        {
                            _omegaGyro = omegaMagnitudeG;
                            Gtimestamp = e.Timestamp;
                            Gfirstinit = true;
                            return;
                            
                        }
                        
                        _omegaGyro = omegaMagnitudeG;
                        Gtimestamp = e.Timestamp;
                        Gfirstinit = true;

                    }
                    // Stored after the lock: GyroRad gets the rise, GyroRadSekunde the fivefold
                    // value used in alarm texts and database rows, and GyroRadTick the time the
                    // alarm block compares with GyroMaxDelay.
                    if (Alert3)
                    {
                        await _Utils.Vsaveset("GyroRad", Gshowms);
                        await _Utils.Vsaveset("GyroRadSekunde", Gshowms5);
                        await _Utils.Vsaveset("GyroRadTick", DateTime.UtcNow.Ticks.ToString());
                        Alert3 = false;
                    }
                }

                return;
            }

            // Pair test: an accelerometer spike and a magnetometer spike within TimeDifSec minutes
            // of each other allow an alarm. With the default 0.5, spikes 12 s apart give 0.2
            // minutes and pass, while spikes 45 s apart give 0.75 and fail. Both times are reset
            // either way, so each pair is judged once and a failed pair needs two new spikes.
            if (MTimeDifSec > 0 && ATimeDifSec > 0)
            {
                double PairDifTicks = Math.Abs(ATimeDifSec - MTimeDifSec);
                var ttt = new TimeSpan(Convert.ToInt64(PairDifTicks));
                if (ttt.TotalMinutes < TimeDifSec) { AlertGo = true; };
                ATimeDifSec = 0;
                MTimeDifSec = 0;
            }


            // The alarm also needs both spike flags. With the gyroscope setting on, the last
            // gyroscope spike must be recent: its age in milliseconds is compared with
            // GyroMaxDelay, default 2010, so a spike 1500 ms old allows the alarm and one 3000 ms
            // old suppresses it.
            if (firstinit & AlertGo & Alert1 & Alert2)
            {
                string WarningText = "";
                bool SensorState = true;
                Resources res = Resources;
                bool GyroScopeActive = false;
                string c_GyroScopeActive = await _Utils.Vretrieveset("GyroScopeSensorState");
                if ((c_GyroScopeActive != null) && c_GyroScopeActive.Contains("1")) { GyroScopeActive = true; };

                if (GyroScopeActive)
                {
                    string showrad = "NA";
                    string GyroRadTick = DateTime.UtcNow.Ticks.ToString();

                    string c_showrad = await _Utils.Vretrieveset("GyroRadSekunde");
                    if (c_showrad != null) { showrad = c_showrad.ToString(); }
                    string c_GyroRadTick = await _Utils.Vretrieveset("GyroRadTick");
                    if (c_GyroRadTick != null) { GyroRadTick = c_GyroRadTick.ToString(); }

                    long SensorTime = DateTime.UtcNow.Ticks;
                    long TTick = DateTime.UtcNow.Ticks;
                    // An unreadable GyroRadTick is cleared in settings and the age falls to about
                    // 0 ms, since SensorTime keeps the current time; a missing tick also counts as
                    // now.
                    try
                    {
                        SensorTime = Convert.ToInt64(GyroRadTick);
                    }
                    catch { await _Utils.Vsaveset("GyroRadTick", null); };
                    long Diffms = TTick - SensorTime;
                    var PTime = new TimeSpan(Diffms);
                    // The variable reuses the name GyroMinrad but holds the age in milliseconds
                    // here.
                    double GyroMinrad = PTime.TotalMilliseconds;

                    string GeoMinutesMax = "2010";
                    string c_gmax = await _Utils.Vretrieveset("GyroMaxDelay");
                    if (c_gmax != null) { GeoMinutesMax = c_gmax; }
                    // The GyroMaxDelay setting is parsed as a whole number of milliseconds.
                    if (GyroMinrad > Convert.ToInt64(GeoMinutesMax))
                    {
                        SensorState = false;
                    }
                    else
                    {
                        // Alarm text: the accelerometer rise, the magnetometer rise, the stored
                        // fivefold gyroscope value and the gyroscope spike's age in milliseconds.
                        WarningText = showms + " m/s, " + showmw + "µT, " + showrad + " rad/s, D: " + (GyroMinrad).ToString() + " ms";
                    }

                }
                else
                {
                    WarningText = "Bewegungswerte: " + showms + " m/s, " + showmw + "µT";
                }


                // The alarm notification uses the id taken from Counter on entry, so each alarm is
                // a separate notification; on API 26 and later its channel is created before
                // Notify.
                if (SensorState)
                {
                    if ((int)Build.VERSION.SdkInt >= 26)
                    {
                        NotificationChannel notificationChannel = new NotificationChannel(CHANNEL_ID, cname, NotificationImportance.High);
                        notificationChannel.EnableLights(true);
                        notificationChannel.EnableVibration(true);
                        
                        notification = new Notification.Builder(Android.App.Application.Context, CHANNEL_ID)
                                .SetContentTitle(res.GetString(Resource.String.MovingDetection))
                                .SetContentText(WarningText)
                                .SetCategory(Notification.CategoryAlarm)
                                .SetColorized(true)
                                .SetAutoCancel(true)
                                .SetSmallIcon(Resource.Drawable.ic_bw6_alert)
                                .SetChannelId(CHANNEL_ID)
                                .Build();
                        NotificationManager notificationManager = Android.App.NotificationManager.FromContext(this);
                        notificationManager.CreateNotificationChannel(notificationChannel);
                        notificationManager.Notify(notifyID, notification);
                    }
                    else
                    {
                        notification = new Notification.Builder(Android.App.Application.Context)
                                .SetContentTitle(res.GetString(Resource.String.MovingDetection))
                                .SetContentText(WarningText)
                                .SetCategory(Notification.CategoryAlarm)
                                .SetAutoCancel(true)
                                .SetSmallIcon(Resource.Drawable.ic_bw6_alert)
                                .Build();
                        NotificationManager notificationManager = Android.App.NotificationManager.FromContext(this);
                        notificationManager.Notify(notifyID, notification);
                    }

                    // AlertSender is awaited inside the guard, so this call stays suspended while
                    // it runs; further alarms meanwhile post notifications but start no second
                    // sender, and finally clears the guard even when AlertSender throws.
                    Counter++;
                    if (!AlertSenderRunning)
                    {
                        AlertSenderRunning = true;
                        try { await AlertSender(); } finally { AlertSenderRunning = false; }
                    }
                    if (Counter > 100000) { Counter = 20; }
                     
                }

                AlertGo = false;

                // Cleared even when the gyroscope check suppressed the alarm, so the next alarm
                // needs a fresh accelerometer spike and a fresh magnetometer spike.
                if (Alert1 && Alert2)
                {
                    Alert1 = false;
                    Alert2 = false;
                }
            }
            // Readings that reach this point, spikes from either motion sensor and step readings,
            // update the shared timestamp and mark the baselines as started.
            timestamp = e.Timestamp;
            firstinit = true;
        }

        // Reloads DeviceID, GeoStatus and GeoSearchMe from settings when SRRestRead is set,
        // re-arms the wake lock and records the current UTC ticks under SensorTick. It always
        // returns true.
        public async Task <bool> CheckSensorAndAction(Context context, string _SensorOutput)
        {
            Helpers.utilitys _Utils = new Helpers.utilitys();
            BW0AzureServices _Azure = new BW0AzureServices();
            BW0CharConverters _Convert = new BW0CharConverters();
            
           
            // A "1" in SSUpdate forces a reload on this call; the flag is cleared after the load,
            // so without it only the first call reloads.
            string c_SRRestRead = await _Utils.Vretrieveset("SSUpdate");
            if (c_SRRestRead != null)
            {
                if (c_SRRestRead.Contains("1")) { SRRestRead = true; }
            }
            
            

            try { SetWakeLock(); } catch { };


            if (SRRestRead)
            {
                string c_GeoTrigger = await _Utils.Vretrieveset("GeoTrigger");
                if (c_GeoTrigger != null) { string GeoTriggerx = c_GeoTrigger.ToString(); }

                string c_DeviceID = await _Utils.Vretrieveset("DeviceID");
                if (c_DeviceID != null) { DeviceID = c_DeviceID.ToString(); }

                string c_GeoStatus = await _Utils.Vretrieveset("GeoLicenseAktiv");
                if (c_GeoStatus != null) { GeoStatus = c_GeoStatus.ToString(); }

                string c_GeoSearchMe = await _Utils.Vretrieveset("GeoSearchMe");
                if (c_GeoSearchMe != null) { GeoSearchMe = c_GeoSearchMe.ToString(); }

                SRRestRead = false;
            }

            string c_WebPushThreadRun = await _Utils.Vretrieveset("WebPushThreadRun");
            string WebPushThreadRun = "";
            if (c_WebPushThreadRun != null) { WebPushThreadRun = c_WebPushThreadRun.ToString(); }

            string c_SensorOutput = await _Utils.Vretrieveset("SensorOutput");
            if (c_SensorOutput != null) { c_SensorOutput.ToString(); };

            string E_CTMODE = await _Utils.Vretrieveset("CTMODE");
            if (E_CTMODE != null)
            {
                bool e_ctmode = false;
                if (E_CTMODE.Contains("1")) { e_ctmode = true; };
            }

            // SensorTick records the time of every call, whether or not a reload happened.
            await _Utils.Vsaveset("SensorTick", DateTime.UtcNow.Ticks.ToString());

            return true;
        }

        // Posts a debug message through BW0AzureServices, then hands the client a new
        // SensorServiceBinder wrapping this instance; each bind replaces the stored binder.
        public override IBinder OnBind(Intent intent)
        {
            BW0AzureServices _Azure = new BW0AzureServices();
            _Azure.CreateServiceBusMSG("Sensor Service now bound to service", "debug");
            // Return the communication channel to the service.
            binder = new SensorServiceBinder(this);
            return binder;
        }

        
        // Called when all clients have unbound: shows an ongoing "service running" notification on
        // channel Service_channel_01 and keeps the service in the foreground under id 10,
        // replacing the sensor notification. Returning true asks Android to call OnRebind rather
        // than OnBind when clients bind again.
        public override bool OnUnbind(Intent intent)
        {

            int notifyID2 = 10;
            string CHANNEL_ID2 = "Service_channel_01";               // The id of the channel.
            string name2 = "ServiceChannel";// The user-visible name of the channel.
            Java.Lang.ICharSequence cname2 = new Java.Lang.String(name2);
            Resources res2 = Resources;


            Intent notificationIntent2 = new Intent(this, typeof(MainActivity));
            notificationIntent2.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
            PendingIntent pendingIntent2 = PendingIntent.GetActivity(this, 0, notificationIntent2, PendingIntentFlags.UpdateCurrent);

            if ((int)Build.VERSION.SdkInt >= 26)
            {
                NotificationChannel notificationChannel2 = new NotificationChannel(CHANNEL_ID2, cname2, NotificationImportance.High);
                notificationChannel2.EnableLights(true);
                notificationChannel2.EnableVibration(true);

                notification = new Notification.Builder(this, CHANNEL_ID2)
                              .SetSmallIcon(Resource.Drawable.ic_stat_ic_notification_lotus)
                              .SetContentTitle(this.Resources.GetString(Resource.String.app_name))
                              .SetContentText(res2.GetString(Resource.String.service_name) + res2.GetString(Resource.String.service_running))
                              .SetChannelId(CHANNEL_ID2)
                              .SetContentIntent(pendingIntent2)
                              .SetCategory(Notification.CategorySystem)
                              .SetOngoing(true)
                              .Build();

                NotificationManager notificationManager = NotificationManager.FromContext(this);
                notificationManager.CreateNotificationChannel(notificationChannel2);
            }
            else
            {
                notification = new Notification.Builder(this)
                              .SetSmallIcon(Resource.Drawable.ic_stat_ic_notification_lotus)
                              .SetContentTitle(this.Resources.GetString(Resource.String.app_name))
                              .SetContentText(res2.GetString(Resource.String.service_name) + res2.GetString(Resource.String.service_running))
                              .SetChannelId(CHANNEL_ID2)
                              .SetContentIntent(pendingIntent2)
                              .SetCategory(Notification.CategorySystem)
                              .SetOngoing(true)
                              .Build();
            }
            StartForeground(notifyID2, notification);

            BW0AzureServices _Azure = new BW0AzureServices();
            _Azure.CreateServiceBusMSG("OnCreate called in the Location Update Service", "debug");
            
            return true;
        }
        
        // Calls base.OnDestroy first; everything after the first await runs once Android already
        // treats the service as destroyed. The branch taken depends on the SensorState, PowerState
        // and SteppSensorState settings; every branch unregisters the listener, and most post a
        // low-importance "sensor off" notification that times out after 5 seconds and set
        // SensorServiceStarted to "0".
        public override async void OnDestroy()
        {
            Helpers.utilitys _Utils = new Helpers.utilitys();
            base.OnDestroy();
            Resources res = Resources;
            int notifyID = 10;
            string CHANNEL_ID = "Sens_channel_01";               // The id of the channel.
            string name = "SensorChannel";// The user-visible name of the channel.

            Java.Lang.ICharSequence cname = new Java.Lang.String(name);

            bool SensorState = false;
            
            string c_SensorState = await _Utils.Vretrieveset("SensorState");
            if ((c_SensorState != null) && c_SensorState.Contains("1")) { SensorState = true; };

            bool PowerState = false;
            string c_PowerState = await _Utils.Vretrieveset("PowerState");
            if ((c_PowerState != null) && c_PowerState.Contains("1")) { PowerState = true; };

            bool SteppSensorState = false;
            string c_SteppSensorState2 = await _Utils.Vretrieveset("SteppSensorState");
            if ((c_SteppSensorState2 != null) && c_SteppSensorState2.Contains("1")) { SteppSensorState = true; };
            // With sensor and step mode both on, GPSLowPower is set here; because the next test
            // needs step mode off, the else branch below then runs too and repeats this setting
            // before posting its notification.
            if (SensorState && SteppSensorState)
            {
                bool GPSMovingEnergy = false;
                string c_GPSMovingEnergy = await _Utils.Vretrieveset("GPSMovingEnergy");
                if ((c_GPSMovingEnergy != null) && c_GPSMovingEnergy.Contains("1"))
                {
                    GPSMovingEnergy = true;
                }

                if (GPSMovingEnergy)
                {
                    await _Utils.Vsaveset("GPSLowPower", "1");
                }
            }
                

            // Sensor on, power state off and step mode off: all sensors are released and
            // GyroscopeSensorServiceStarted is set to "0". The local GPSMovingEnergy here means
            // the SensorServiceStarted setting held "1", not the GPSMovingEnergy setting.
            if (SensorState && (!PowerState) && (!SteppSensorState) )
            {

                bool GPSMovingEnergy = false;
                string ISensorServiceStarted = await _Utils.Vretrieveset("SensorServiceStarted");
                if ((ISensorServiceStarted != null) && ISensorServiceStarted.Contains("1"))
                {
                    GPSMovingEnergy = true;
                }

                _sensorManagerMagnetometer.UnregisterListener(this);
                _sensorManagerAccelerometer.UnregisterListener(this);
                _sensorManagerStepDetector.UnregisterListener(this);
                _sensorManagerGyroscope.UnregisterListener(this);
                await _Utils.Vsaveset("GyroscopeSensorServiceStarted", "0");

                // If the service was marked started, a restart broadcast is sent and
                // SensorServiceStarted keeps its value. Otherwise, unless the setting is missing
                // or contains "2", the "sensor off" notification is posted, and the mark is then
                // set to "0".
                if (GPSMovingEnergy)
                {
                    Intent gfintent = new Intent("eu.telrivio.AlvaVel.RestartSensorService");
                    SendBroadcast(gfintent);
                }
                else
                {
                    if (ISensorServiceStarted != null && !ISensorServiceStarted.Contains("2"))
                    {
                        bool GPSMovingEnergy2 = false;
                        string c_GPSMovingEnergy2 = await _Utils.Vretrieveset("GPSMovingEnergy");
                        if ((c_GPSMovingEnergy2 != null) && c_GPSMovingEnergy2.Contains("1"))
                        {
                            GPSMovingEnergy2 = true;
                        }
                        if (GPSMovingEnergy2)
                        {
                            await _Utils.Vsaveset("GPSLowPower", "1");
                        }
                        Intent notificationIntent = new Intent(this, typeof(MainActivity));
                        notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, notificationIntent, PendingIntentFlags.UpdateCurrent);

                        if ((int)Build.VERSION.SdkInt >= 26)
                        {
                            NotificationChannel notificationChannel = new NotificationChannel(CHANNEL_ID, cname, NotificationImportance.Low);
                            notificationChannel.EnableLights(true);
                            notificationChannel.EnableVibration(false);

                            notification = new Notification.Builder(Android.App.Application.Context, CHANNEL_ID)
                                      .SetSmallIcon(Resource.Drawable.StatusReserved)
                                      .SetContentTitle(this.Resources.GetString(Resource.String.app_name))
                                      .SetContentText(res.GetString(Resource.String.Notify_SensorOFF))
                                      .SetContentIntent(pendingIntent)
                                      .SetChannelId(CHANNEL_ID)
                                      .SetAutoCancel(true)
                                      .SetCategory(Notification.CategoryStatus)
                                      .SetTimeoutAfter(5000)
                                      .Build();

                            NotificationManager notificationManager = NotificationManager.FromContext(this);

                            notificationManager.CreateNotificationChannel(notificationChannel);
                            notificationManager.Notify(notifyID, notification);
                        }
                        else
                        {
                            notification = new Notification.Builder(Android.App.Application.Context)
                                      .SetSmallIcon(Resource.Drawable.StatusReserved)
                                      .SetContentTitle(this.Resources.GetString(Resource.String.app_name))
                                      .SetContentText(res.GetString(Resource.String.Notify_SensorOFF))
                                      .SetContentIntent(pendingIntent)
                                      .SetAutoCancel(true)
                                      .SetCategory(Notification.CategoryStatus)
                                      .SetTimeoutAfter(5000)
                                      .Build();

                            NotificationManager notificationManager = NotificationManager.FromContext(this);
                            notificationManager.Notify(notifyID, notification);
                        }
                    }

                    _sensorManagerMagnetometer.UnregisterListener(this);
                    _sensorManagerAccelerometer.UnregisterListener(this);
                    await _Utils.Vsaveset("SensorServiceStarted", "0");
                }
            }
            else
            {
                // Reached when SensorState is off, when PowerState contains "1", or after the
                // step-mode block above; this branch always posts the "sensor off" notification
                // and sets the mark to "0".
                bool GPSMovingEnergy = false;
                string c_GPSMovingEnergy = await _Utils.Vretrieveset("GPSMovingEnergy");
                if ((c_GPSMovingEnergy != null) && c_GPSMovingEnergy.Contains("1"))
                {
                    GPSMovingEnergy = true;
                }

                if (GPSMovingEnergy)
                {
                    await _Utils.Vsaveset("GPSLowPower", "1");
                }

                {
                    Intent notificationIntent = new Intent(this, typeof(MainActivity));
                    notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
                    PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, notificationIntent, PendingIntentFlags.UpdateCurrent);

                    if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                    {
                        NotificationChannel notificationChannel = new NotificationChannel(CHANNEL_ID, cname, NotificationImportance.Low);
                        notificationChannel.EnableLights(true);
                        notificationChannel.EnableVibration(false);

                        notification = new Notification.Builder(Android.App.Application.Context, CHANNEL_ID)
                                  .SetSmallIcon(Resource.Drawable.StatusReserved)
                                  .SetContentTitle(this.Resources.GetString(Resource.String.app_name))
                                  .SetContentText(res.GetString(Resource.String.Notify_SensorOFF))
                                  .SetContentIntent(pendingIntent)
                                  .SetChannelId(CHANNEL_ID)
                                  .SetAutoCancel(true)
                                  .SetCategory(Notification.CategoryStatus)
                                  .SetTimeoutAfter(5000)
                                  .Build();

                        NotificationManager notificationManager = NotificationManager.FromContext(this);

                        notificationManager.CreateNotificationChannel(notificationChannel);
                        notificationManager.Notify(notifyID, notification);
                    }
                    else
                    {
                        notification = new Notification.Builder(Android.App.Application.Context)
                                  .SetSmallIcon(Resource.Drawable.StatusReserved)
                                  .SetContentTitle(this.Resources.GetString(Resource.String.app_name))
                                  .SetContentText(res.GetString(Resource.String.Notify_SensorOFF))
                                  .SetContentIntent(pendingIntent)
                                  .SetAutoCancel(true)
                                  .SetCategory(Notification.CategoryStatus)
                                  .SetTimeoutAfter(5000)
                                  .Build();

                        NotificationManager notificationManager = NotificationManager.FromContext(this);
                        notificationManager.Notify(notifyID, notification);
                    }
                }

                _sensorManagerMagnetometer.UnregisterListener(this);
                _sensorManagerAccelerometer.UnregisterListener(this);
                await _Utils.Vsaveset("SensorServiceStarted", "0");
            }

            BW0AzureServices _Azure = new BW0AzureServices();
            _Azure.CreateServiceBusMSG("SensorService has been terminated", "debug");

        }

        // Fills four of the manager fields when they are still null and registers no listener, so
        // sensors start only through OnStartCommand or the mode switches in OnSensorChanged.
        public void StartSensorUpdates()
        {
            if (_sensorManagerMagnetometer == null)
                _sensorManagerMagnetometer = (SensorManager)GetSystemService(Context.SensorService);

            if (_sensorManagerAccelerometer == null)
                _sensorManagerAccelerometer = (SensorManager)GetSystemService(Context.SensorService);

            if (_sensorManagerStepDetector == null)
                _sensorManagerStepDetector = (SensorManager)GetSystemService(Context.SensorService);

            if (_sensorManagerGyroscope == null)
                _sensorManagerGyroscope = (SensorManager)GetSystemService(Context.SensorService);

        }

        // Time elapsed from a UTC tick count to now, in minutes: a tick count from 90 s ago gives
        // 1.5, and a future one gives a negative value. The result is computed before Task.Run,
        // which only wraps it.
        public Task<double> TickToMinutes(long Ticks)
        {
            long SensorTime = Ticks;
            long TTick = DateTime.UtcNow.Ticks;
            long Diffms = TTick - SensorTime;
            var PTime = new TimeSpan(Diffms);
            return Task.Run(() => PTime.TotalMinutes);
        }

        // Same as TickToMinutes but in milliseconds, so a tick count from 90 s ago gives 90000.
        public Task<double> TickToMilliseconds(long Ticks)
        {
            long SensorTime = Ticks;
            long TTick = DateTime.UtcNow.Ticks;
            long Diffms = TTick - SensorTime;
            var PTime = new TimeSpan(Diffms);
            return Task.Run(() => PTime.TotalMilliseconds);
        }

        // Great-circle distance by the spherical law of cosines. The central angle in degrees
        // times 60 gives nautical miles, times 1.1515 statute miles and times 1.609344 kilometres,
        // so points one degree of latitude apart give about 111.19 km. AlertSender multiplies the
        // result by 1000 for metres.
        public static double GetDistanceBetweenTwoPoints(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            double dLon = longitude1 - longitude2;

            double dist = Math.Acos(Math.Sin(ConvertDecimalDegreesToRadians(latitude1)) * Math.Sin(ConvertDecimalDegreesToRadians(latitude2))
                                            + Math.Cos(ConvertDecimalDegreesToRadians(latitude1)) * Math.Cos(ConvertDecimalDegreesToRadians(latitude2)) * Math.Cos(ConvertDecimalDegreesToRadians(dLon)));

            dist = ConvertRadiansToDecimalDegrees(dist);
            dist = dist * 60 * 1.1515;
            dist = dist * 1.609344;

            return (dist);
        }

        // Used when OnSensorChanged switches to step-only mode: may set GPSLowPower to "1", then
        // makes the ongoing "sensor off" notification the foreground notification under id 10 on
        // Sens_channel_01. Always returns true.
        public async Task<bool> SendToastStatusStopped()
        {
            Helpers.utilitys _Utils = new Helpers.utilitys();
            bool GPSMovingEnergy = false;
            string c_GPSMovingEnergy = await _Utils.Vretrieveset("GPSMovingEnergy");
            if ((c_GPSMovingEnergy != null) && c_GPSMovingEnergy.Contains("1"))
            {
                GPSMovingEnergy = true;
            }

            if (GPSMovingEnergy)
            {
                await _Utils.Vsaveset("GPSLowPower", "1");
            }

            int notifyID2 = 10;
            string CHANNEL_ID2 = "Sens_channel_01";               // The id of the channel.
            string name2 = "SensorChannel";// The user-visible name of the channel.
            Java.Lang.ICharSequence cname2 = new Java.Lang.String(name2);
            Resources res2 = Resources;

            Intent notificationIntent2 = new Intent(this, typeof(MainActivity));
            notificationIntent2.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
            PendingIntent pendingIntent2 = PendingIntent.GetActivity(this, 0, notificationIntent2, PendingIntentFlags.UpdateCurrent);

            if ((int)Build.VERSION.SdkInt >= 26)
            {
                NotificationChannel notificationChannel2 = new NotificationChannel(CHANNEL_ID2, cname2, NotificationImportance.High);
                notificationChannel2.EnableLights(true);
                notificationChannel2.EnableVibration(false);

                notification = new Notification.Builder(this, CHANNEL_ID2)
                              .SetSmallIcon(Resource.Drawable.StatusReserved)
                              .SetContentTitle(this.Resources.GetString(Resource.String.app_name))
                              .SetContentText(res2.GetString(Resource.String.Notify_SensorOFF))
                              .SetChannelId(CHANNEL_ID2)
                              .SetContentIntent(pendingIntent2)
                              .SetCategory(Notification.CategorySystem)
                              .SetOngoing(true)
                              .Build();

                NotificationManager notificationManager = NotificationManager.FromContext(this);
                notificationManager.CreateNotificationChannel(notificationChannel2);
            }
            else
            {
                notification = new Notification.Builder(this)
                              .SetSmallIcon(Resource.Drawable.StatusReserved)
                              .SetContentTitle(this.Resources.GetString(Resource.String.app_name))
                              .SetContentText(res2.GetString(Resource.String.Notify_SensorOFF))
                              .SetChannelId(CHANNEL_ID2)
                              .SetContentIntent(pendingIntent2)
                              .SetCategory(Notification.CategorySystem)
                              .SetOngoing(true)
                              .Build();
            }

            StartForeground(notifyID2, notification);
            return true;
        }

        private static double ConvertDecimalDegreesToRadians(double degree)
        {
            return (Math.PI * degree) / 180;
        }
        private static double ConvertRadiansToDecimalDegrees(double radian)
        {
            return (radian / Math.PI) * 180;
        }

        // Runs after an alarm: loads geofence settings, finds the current position, stores
        // position and distance, and when GeoFenceSMS, AlertActive and a non-zero position allow
        // it, shows a toast, may send a raw notification and calls SendAlert. It always returns
        // true; the false that SendAlert returns on a cancel is not passed on.
        public async Task<bool> AlertSender()
        {
            Helpers.utilitys _Utils = new Helpers.utilitys();
            BW0AzureServices _Azure = new BW0AzureServices();
            BW0CharConverters _Conv = new BW0CharConverters();

            string Vibrator = "1";
            if (Vibrator == "1")
            {
                // Each value falls back to a fixed default when missing: a fixed reference point
                // for the geofence centre, radii of 100, 500 and 100, an empty message id and a
                // built-in alert text.
                string c_GeoFenceSet = await _Utils.Vretrieveset("GeoFenceSet");
                if (c_GeoFenceSet != null) { GeoFenceSet = c_GeoFenceSet.ToString(); } else { GeoFenceSet = "0"; }

                string c_GeoFenceAktiv = await _Utils.Vretrieveset("GeoFenceAktiv");
                if (c_GeoFenceAktiv != null) { GeoFenceAktiv = c_GeoFenceAktiv.ToString(); } else { GeoFenceAktiv = "0"; }

                string c_GeoFenceSMS = await _Utils.Vretrieveset("GeoFenceSMS");
                if (c_GeoFenceSMS != null) { GeoFenceSMS = c_GeoFenceSMS.ToString(); } else { GeoFenceSMS = "0"; }

                string c_GeoFenceToast = await _Utils.Vretrieveset("GeoFenceToast");
                if (c_GeoFenceToast != null) { GeoFenceToast = c_GeoFenceToast.ToString(); } else { GeoFenceToast = "0"; }

                string c_GeoFenceLali1 = await _Utils.Vretrieveset("GeoFenceLali1");
                if (c_GeoFenceLali1 != null) { GeoFenceLali1 = c_GeoFenceLali1.ToString(); } else { GeoFenceLali1 = "34.761347"; }

                string c_GeoFenceLong1 = await _Utils.Vretrieveset("GeoFenceLong1");
                if (c_GeoFenceLong1 != null) { GeoFenceLong1 = c_GeoFenceLong1.ToString(); } else { GeoFenceLong1 = "-40.973976"; }

                string c_GeoFenceR1 = await _Utils.Vretrieveset("GeoFenceR1");
                if (c_GeoFenceR1 != null) { GeoFenceR1 = c_GeoFenceR1.ToString(); } else { GeoFenceR1 = "100"; }

                string c_GeoFenceR2 = await _Utils.Vretrieveset("GeoFenceR2");
                if (c_GeoFenceR2 != null) { GeoFenceR2 = c_GeoFenceR2.ToString(); } else { GeoFenceR2 = "500"; }

                string c_GeoFenceR3 = await _Utils.Vretrieveset("GeoFenceR3");
                if (c_GeoFenceR3 != null) { GeoFenceR3 = c_GeoFenceR3.ToString(); } else { GeoFenceR3 = "100"; }

                string c_GeoMSGID = await _Utils.Vretrieveset("GeoMSGID");
                if (c_GeoMSGID != null) { GeoMSGID = c_GeoMSGID.ToString(); } else { GeoMSGID = ""; }

                string c_AlertSMSText = await _Utils.Vretrieveset("AlertSMSText");
                if (c_AlertSMSText != null) { AlertSMSText = c_AlertSMSText.ToString(); } else { AlertSMSText = "Jemand sucht Hilfe - Bitte kontaktieren sie den Absender."; }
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
            string c_AllowFineLocation = await _Utils.Vretrieveset("AllowFineLocation");
            if ((c_AllowFineLocation != null) && c_AllowFineLocation.Contains("1")) { AllowFineLocation = true; };

            // With AllowFineLocation on, the fused provider's last known position is used; when
            // there is none, the values stored by an earlier run under StoreLalitude,
            // StoreLongitude and StoreAltitude, or fixed defaults, take its place. An exception
            // only posts a debug message and leaves fields not yet assigned as they were.
            if (AllowFineLocation)
            {
                try
                {

                    fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(this);
                    var location = await fusedLocationProviderClient.GetLastLocationAsync();
                    if (location != null)
                    {

                        LalitudeNow = location.Latitude;
                        LongitudeNow = location.Longitude;
                        AltitudeNow = location.Altitude;
                        Speed = location.Speed.ToString();
                        await _Utils.Vsaveset("LalitudeNow", LalitudeNow.ToString());
                        await _Utils.Vsaveset("LongitudeNow", LongitudeNow.ToString());
                    }
                    else
                    {

                        string StoreLalitude;
                        string c_StoreLalitude = await _Utils.Vretrieveset("StoreLalitude");
                        if (c_StoreLalitude != null) { StoreLalitude = c_StoreLalitude.ToString(); } else { StoreLalitude = "34.761347"; }
                        string StoreLongitude;
                        string c_StoreLongitude = await _Utils.Vretrieveset("StoreLongitude");
                        if (c_StoreLongitude != null) { StoreLongitude = c_StoreLongitude.ToString(); } else { StoreLongitude = "-40.973976"; }
                        string StoreAltitude;
                        string c_StoreAltitude = await _Utils.Vretrieveset("StoreAltitude");
                        if (c_StoreAltitude != null) { StoreAltitude = c_StoreAltitude.ToString(); } else { StoreAltitude = "0"; }
                        string StoreSpeed;
                        string c_Speed = await _Utils.Vretrieveset("StoreSpeed");
                        if (c_Speed != null) { StoreSpeed = c_Speed.ToString(); } else { StoreSpeed = "0"; }

                        LalitudeNow = _Conv.ConvertToDouble(StoreLalitude);
                        LongitudeNow = _Conv.ConvertToDouble(StoreLongitude);
                        AltitudeNow = _Conv.ConvertToDouble(StoreAltitude);
                        Speed = StoreSpeed;
                    }
                }
                catch
                {
                    await _Azure.CreateServiceBusMSG("GeofenceTransition 1082 Null Reference Location", "debug");
                }

            }
            else
            {
                // Without AllowFineLocation the position is 0,0, which also keeps the SMS path
                // below from running, because it needs non-zero coordinates.
                LalitudeNow = 0;
                LongitudeNow = 0;
                AltitudeNow = 0;
                Speed = "0";
            }

            
            bool AlertActive = false;
            string c_AlertActive = await _Utils.Vretrieveset("AlertActive");
            if ((c_AlertActive != null) && c_AlertActive.Contains("1")) { AlertActive = true; };

            double lat1 = _Conv.ConvertToDouble(GeoFenceLali1);
            double lon1 = _Conv.ConvertToDouble(GeoFenceLong1);
            // Distance in metres to the geofence centre; a point one degree of latitude north of
            // it gives about 111190.
            Entfernung = 1000 * GetDistanceBetweenTwoPoints(LalitudeNow, LongitudeNow, lat1, lon1);
            string CAlt = string.Format("{0,5:0.00}", AltitudeNow);
            string CEntf = string.Format("{0,5:0.00}", Entfernung);
            // The stored values become the fallback position for the next run and for SendAlert.
            // Altitude and distance are formatted to two decimals in five characters; Speed is
            // already a string, so only the five-character width applies and "0" is stored as "
            // 0".
            await _Utils.Vsaveset("StoreLalitude", LalitudeNow.ToString());
            await _Utils.Vsaveset("StoreLongitude", LongitudeNow.ToString());
            await _Utils.Vsaveset("Entfernung", CEntf.ToString());
            await _Utils.Vsaveset("StoreAltitude", CAlt.ToString());
            await _Utils.Vsaveset("StoreSpeed", string.Format("{0,5:0.00}", Speed));

            // The toast is posted to the main looper because a Toast needs a thread with a looper,
            // and a failure to show it is swallowed.
            if ((GeoFenceSMS.Contains("1")) && (LalitudeNow != 0) && (LongitudeNow != 0) && (GeoMSGID != null & AlertActive))
            {
               
                new Handler(Looper.MainLooper).Post(() =>
                {
                    Resources res = Resources;
                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.SensorPosAwaySMS), ToastLength.Long).Show();
                    }
                    catch { }
                });

                // With GeoFenceToast on and a non-empty message id, sends a colon-separated record
                // made of NOTIFY, the message id, the alarm text, the distance and the device id.
                if (GeoFenceToast.Contains("1") && (GeoMSGID.Length > 0))
                {
                    string c_DeviceID = await _Utils.Vretrieveset("DeviceID");
                    if (c_DeviceID != null) { DeviceID = c_DeviceID.ToString(); }
                    await _Azure.SendRawNotificationAsync("NOTIFY:" + GeoMSGID + ":Bewegungsalarm! - " + AlertSMSText + ":" + CEntf.ToString() + ":" + DeviceID);
                }

                // This repeats the outer GeoFenceSMS test, so in this path SendAlert always runs
                // and the debug message follows it.
                if (GeoFenceSMS.ToString().Contains("1"))
                {
                    await SendAlert();
                    await _Azure.CreateServiceBusMSG("SMS-BModul: SMS Alarm ausgelöst", "debug");
                }


            }

            return true;
        }


        // Runs the alarm sequence: opens the cancel screen AlertWaiter with a countdown and polls
        // the StoppResult setting until it reads "1" or the countdown ends, returning false on a
        // cancel. Otherwise it may place a phone call, sends SMS reports to emergency contacts
        // chosen by flag settings, sends the registered alert SMS and posts position messages with
        // retries, then returns true.
        public async Task<bool> SendAlert()
        {
            Resources res = Android.App.Application.Context.Resources;
            BW0AzureServices _Azure = new BW0AzureServices();
            Helpers.utilitys _utilitys = new Helpers.utilitys();
            BW0CharConverters _Conv = new BW0CharConverters();

            // rNtimer counts 100 ms polling steps; it stays 0 when the API 29 branch is not taken
            // and starting AlertWaiter fails, and then the loop below ends after one pass.
            int rNtimer = 0;
            string rTimer = await _utilitys.Vretrieveset("BlueSec");
            // The BlueSec value is copied to AccuraryWWaiter as the starting countdown, which the
            // polling loop then updates.
            await _utilitys.Vsaveset("AccuraryWWaiter", rTimer);

            Intent notificationIntent = new Intent(Android.App.Application.Context, typeof(Common.AlertWaiter));

            // On API 29 and later the cancel screen is reached through notifications and a pending
            // intent; earlier versions start the activity directly.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
            {
                string name = "SMSAlertChannel";// The user-visible name of the channel.
                string PWCHANNEL_ID = "SMS_Channel_00";               // The id of the channel.
                Java.Lang.ICharSequence cname = new Java.Lang.String(name);

                int notifyID = 0;
                int requestCode = 2;

                const string EXTRA_ACTION_REPLY = "extra_action_reply";
                const string REQUEST_CODE = "request_code";

                

                // Cleared so that a cancel left over from an earlier alarm does not end this
                // countdown at once.
                await _utilitys.Vsaveset("StoppResult", "0");
                notificationIntent.PutExtra("Timer", rTimer);
                // Polling steps are BlueSec times 10 plus 40, so a BlueSec of 15 gives 190 steps
                // of 100 ms, about 19 seconds: the 15-second countdown plus 4 more.
                rNtimer = (Convert.ToInt32(rTimer) * 10) + 40;
                notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
                PendingIntent pendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, 0, notificationIntent, PendingIntentFlags.UpdateCurrent);
                string label = res.GetString(Resource.String.TimerWaitPressed);

                Intent intent1 = new Intent(Android.App.Application.Context, typeof(Common.WearAlertBroker)).AddFlags(ActivityFlags.IncludeStoppedPackages).PutExtra(REQUEST_CODE, requestCode);
                PendingIntent pIntent = PendingIntent.GetService(Android.App.Application.Context, requestCode, intent1, PendingIntentFlags.UpdateCurrent);
                RemoteInput remoteInput = new RemoteInput.Builder(EXTRA_ACTION_REPLY)
                        .SetLabel(label)
                        .Build();
                // The wearable action starts WearAlertBroker as a service through pIntent with
                // request code 2.
                Notification.Action action =
                        new Notification.Action.Builder(Resource.Drawable.cancel16,
                                res.GetString(Resource.String.TimerWaitPressed), pIntent)
                              .Build();
                Notification.WearableExtender wearableExtender =
                        new Notification.WearableExtender()
                                .AddAction(action);
                wearableExtender.SetHintContentIntentLaunchesActivity(true);


                NotificationManager notificationManager = NotificationManager.FromContext(Android.App.Application.Context);
                Notification notification = new Notification.Builder(Android.App.Application.Context, PWCHANNEL_ID)
                          .SetSmallIcon(Resource.Drawable.ic_stat_ic_busy)
                          .SetContentTitle(res.GetString(Resource.String.AlertActivedTitle))
                          .SetContentText(res.GetString(Resource.String.AlertActivedText))
                          .SetChannelId(PWCHANNEL_ID)
                          .SetAutoCancel(true)
                          .SetContentIntent(pendingIntent)
                          .SetCategory(Notification.CategoryStatus)
                          .Extend(wearableExtender)
                          .SetOngoing(true)
                          .Build();
                NotificationChannel notificationChannel = new NotificationChannel(PWCHANNEL_ID, cname, NotificationImportance.High);

                notificationChannel.EnableLights(true);
                notificationChannel.EnableVibration(true);

                notificationManager.CreateNotificationChannel(notificationChannel);
                notificationManager.Notify(notifyID, notification);
                // Sending the pending intent opens AlertWaiter right away instead of waiting for a
                // tap on the notification.
                pendingIntent.Send(Android.App.Application.Context, 0, notificationIntent);

                int notifyID2 = 2;
                string CHANNEL_ID2 = "Wear_Channel_00";               // The id of the channel.
                string name2 = "WearAlertChannel";// The user-visible name of the channel.
                Java.Lang.ICharSequence cname2 = new Java.Lang.String(name2);
                Color color = Color.Rgb(0, 255, 0);
                string notifyMessage = res.GetString(Resource.String.TimerWaitWearText);
                int smallIcon = Resource.Drawable.ic_stat_ic_busy;
                Color redcolor = Color.Yellow;

                // A second notification on Wear_Channel_00 carries the same wearable action with
                // its own title, text and colour.
                NotificationChannel notificationChannel2 = new NotificationChannel(CHANNEL_ID2, cname2, NotificationImportance.High);
                notificationChannel2.EnableVibration(false);
                notificationChannel2.LightColor = color.ToArgb();
                notificationChannel2.EnableLights(true);
                notificationChannel2.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });
                Notification notification2 = new Notification.Builder(Android.App.Application.Context, CHANNEL_ID2)
                        .SetContentTitle(res.GetString(Resource.String.AlertWrist))
                        .SetContentText(notifyMessage)
                        .SetSmallIcon(smallIcon)
                        .SetChannelId(CHANNEL_ID2)
                        .SetCategory(Notification.CategoryStatus)
                        .SetAutoCancel(true)
                        .SetColor(int.Parse(redcolor.ToArgb().ToString()))
                            .Extend(wearableExtender)
                        .Build();
                NotificationManager notificationManager2 = NotificationManager.FromContext(Android.App.Application.Context);
                notificationManager2.CreateNotificationChannel(notificationChannel2);
                notificationManager2.Notify(notifyID, notification2);

            }
            else
            {
                try
                {
                    await _utilitys.Vsaveset("StoppResult", "0");
                    rTimer = await _utilitys.Vretrieveset("BlueSec");

                    // Starting an activity from a non-activity context needs NewTask.
                    Intent mintent = new Intent(Android.App.Application.Context, typeof(Common.AlertWaiter));
                    mintent.PutExtra("Timer", rTimer);
                    rNtimer = (Convert.ToInt32(rTimer) * 10) + 40;
                    mintent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                    Android.App.Application.Context.StartActivity(mintent);

                }
                catch
                {

                }


            }

            bool ALWaitBreak = false;
            bool ALWaitCusto = false;

            int N = 0;
            int NTime = rNtimer;
            string Xnum = "";
            int D2 = 0;
            // Each pass reads StoppResult, waits 100 ms and counts a step; "1" ends the loop as a
            // cancel, and passing NTime steps ends it as a timeout.
            do
            {
                string c_ALWaitBreak = await _utilitys.Vretrieveset("StoppResult");
                if (c_ALWaitBreak != null)
                {
                    if (c_ALWaitBreak.Contains("1")) { ALWaitCusto = true; ALWaitBreak = true; }
                }
                await Task.Delay(100);
                N++;
                if (N > NTime) ALWaitBreak = true;
                try
                {
                    // The remaining whole seconds are (NTime − N − 40) / 10 with integer division:
                    // with NTime 190, step 1 gives 14, step 150 gives 0, and the last steps run
                    // down to −4. D2 stays 0, so every value other than 0 is written to
                    // AccuraryWWaiter.
                    if ((((NTime - N) - 40) / 10) != D2)
                    {
                        await _utilitys.Vsaveset("AccuraryWWaiter", ((NTime - N - 40) / 10).ToString());
                    }
                    Xnum = ((NTime - N - 40) / 10).ToString();
                    notificationIntent.PutExtra("Timer", Xnum);
                }
                catch { };

            } while (!ALWaitBreak);

            // A cancel ends the method before any call, SMS or position message.
            if (ALWaitCusto)
            {
                return false;
            }

            bool VoiceEnabled = false;
            string VoiceNumber = "";

            string c_caller = await _utilitys.Vretrieveset("VoiceMove");
            if (c_caller != null)
            {
                VoiceNumber = c_caller.ToString();
            }
            string c_VoiceMove = await _utilitys.Vretrieveset("toggleVoiceMove");
            if (c_VoiceMove != null && c_VoiceMove.Contains("1"))
            {
                VoiceEnabled = true;
            }

            // The call runs only with toggleVoiceMove on and a stored number longer than one
            // character; every failure inside it is swallowed, so the SMS steps that follow still
            // run.
            if (VoiceEnabled && (VoiceNumber.Length > 1))
            {
                String USER_PHONE_NUMBER = VoiceNumber;
                const string EXTRA_ACTION_REPLY = "extra_action_reply";
                const string REQUEST_CODE = "request_code";
                try
                {
                    if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
                    {

                        int requestCode = 2;
                        // On API 29 and later the call is started three ways, each carrying the
                        // number: through the full-screen pending intent of a notification on
                        // VC_Channel_01, by starting CallerServiceIntent directly, and by an
                        // ActionCall intent.
                        Intent intentX = new Intent(Android.App.Application.Context, typeof(AlvaVel.BackHelpers.CallerServiceIntent));
                        intentX.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        intentX.AddFlags(ActivityFlags.IncludeStoppedPackages);
                        intentX.PutExtra("CallNumber", USER_PHONE_NUMBER);
                        intentX.PutExtra(REQUEST_CODE, requestCode);
                        string label = res.GetString(Resource.String.VoiceAlredytitle);
                        Intent intent1 = new Intent(Android.App.Application.Context, typeof(WearAlert)).AddFlags(ActivityFlags.IncludeStoppedPackages).PutExtra(REQUEST_CODE, requestCode);
                        PendingIntent pIntent = PendingIntent.GetService(Android.App.Application.Context, requestCode, intent1, PendingIntentFlags.UpdateCurrent);
                        RemoteInput remoteInput = new RemoteInput.Builder(EXTRA_ACTION_REPLY)
                                .SetLabel(label)
                                .Build();
                        Notification.Action action =
                                new Notification.Action.Builder(Resource.Drawable.cancel16,
                                        res.GetString(Resource.String.VoiceAlredyText), pIntent)
                                        .Build();
                        Notification.WearableExtender wearableExtender =
                                new Notification.WearableExtender()
                                        .AddAction(action);
                        if ((int)Build.VERSION.SdkInt >= 23)
                        {
                            wearableExtender.SetHintContentIntentLaunchesActivity(true);
                        }
                        NotificationManager notificationManager = NotificationManager.FromContext(Android.App.Application.Context);
                        PendingIntent pIntent1 = PendingIntent.GetService(Android.App.Application.Context, requestCode, intentX, PendingIntentFlags.UpdateCurrent);
                        string name = "PhoneChannel";// The user-visible name of the channel.
                        string PWCHANNEL_ID = "VC_Channel_01";               // The id of the channel.
                        int notifyID = 0;
                        Java.Lang.ICharSequence cname = new Java.Lang.String(name);
                        NotificationChannel notificationChannel = new NotificationChannel(PWCHANNEL_ID, cname, NotificationImportance.High);
                        notificationChannel.EnableLights(true);
                        notificationChannel.EnableVibration(true);
                        notificationManager.CreateNotificationChannel(notificationChannel);
                        Notification notification = new Notification.Builder(Android.App.Application.Context, PWCHANNEL_ID)
                                .SetContentTitle(res.GetString(Resource.String.CallActivatedTitle))
                                .SetContentText(res.GetString(Resource.String.CallActivatedText))
                                .SetCategory(Notification.CategoryStatus)
                                .SetFullScreenIntent(pIntent1, true)
                                .SetContentIntent(pIntent1)
                                .SetColorized(true)
                                .SetColor(int.Parse(Color.Yellow.ToArgb().ToString()))
                                .SetAutoCancel(true)
                                .SetSmallIcon(Resource.Drawable.ic_stat_ic_busy)
                                .Extend(wearableExtender)
                                .SetChannelId(PWCHANNEL_ID)
                                .Build();
                        

                        NotificationChannel notificationChannel1 = new NotificationChannel(PWCHANNEL_ID, cname, NotificationImportance.High);
                        notificationChannel1.EnableLights(true);
                        notificationChannel1.EnableVibration(true);
                        notificationManager.CreateNotificationChannel(notificationChannel1);
                        notificationManager.Notify(notifyID, notification);
                        pIntent1.Send(Android.App.Application.Context, 0, intentX);
                        Android.App.Application.Context.StartService(intentX);
                        // ActionCall dials without a confirmation step and needs the CALL_PHONE
                        // permission.
                        Intent callIntent1 = new Intent(Intent.ActionCall);

                        callIntent1.SetData(Android.Net.Uri.Parse("tel:" + USER_PHONE_NUMBER));
                        callIntent1.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        Android.App.Application.Context.StartActivity(callIntent1);

                        try
                        {
                            // Switches audio to in-call mode with the speaker on and the
                            // microphone unmuted, and turns the speaker on again after one second
                            // if it was switched off.
                            AudioManager audioManager = (AudioManager)Android.App.Application.Context.GetSystemService(Context.AudioService);
                            audioManager.Mode = Mode.InCall;
                            audioManager.SpeakerphoneOn = true;
                            audioManager.MicrophoneMute = false;

                            await Task.Delay(1000);
                            if (!audioManager.SpeakerphoneOn)
                            {
                                audioManager.SpeakerphoneOn = true;
                            }
                        }
                        catch
                        {

                        }

                    }
                    else
                    {
                        Intent callIntent = new Intent(Intent.ActionCall);

                        callIntent.SetData(Android.Net.Uri.Parse("tel:" + USER_PHONE_NUMBER));
                        callIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        Android.App.Application.Context.StartActivity(callIntent);
                        try
                        {
                            AudioManager audioManager = (AudioManager)Android.App.Application.Context.GetSystemService(Context.AudioService);
                            audioManager.Mode = Mode.InCall;
                            audioManager.SpeakerphoneOn = true;
                            audioManager.MicrophoneMute = false;

                            await Task.Delay(1000);
                            if (!audioManager.SpeakerphoneOn)
                            {
                                audioManager.SpeakerphoneOn = true;
                            }
                        }
                        catch
                        {

                        }

                    }
                }
                catch
                {
                }
            }

            // StoppResult is reset again so the next alarm starts without a cancel.
            await _utilitys.Vsaveset("StoppResult", "0");

            bool AllowFineLocation = false;
            string c_AllowFineLocation = await _utilitys.Vretrieveset("AllowFineLocation");
            if ((c_AllowFineLocation != null) && c_AllowFineLocation.Contains("1")) { AllowFineLocation = true; };
            string myAltitude = "";
            string myLalitude = "";
            string myLongitude = "";
            double AmyLalitude = 0;
            double AmyLongitude = 0;
            // The position for the reports is found as in AlertSender: the fused provider's last
            // location, then stored values or fixed defaults; without AllowFineLocation every
            // field is "0".
            if (AllowFineLocation)
            {
                try
                {
                    fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(this);
                    var location = await fusedLocationProviderClient.GetLastLocationAsync();

                    if (location != null)
                    {

                        myAltitude = location.Altitude.ToString();
                        myLalitude = location.Latitude.ToString();
                        myLongitude = location.Longitude.ToString();
                        Double x3 = location.Altitude;
                        AmyLalitude = location.Latitude;
                        AmyLongitude = location.Longitude;
                    }
                    else
                    {
                        string pStoreLalitude;
                        string c_pStoreLalitude = await _utilitys.Vretrieveset("StoreLalitude");
                        if (c_pStoreLalitude != null) { pStoreLalitude = c_pStoreLalitude.ToString(); } else { pStoreLalitude = "34.761347"; }
                        string pStoreLongitude;
                        string c_pStoreLongitude = await _utilitys.Vretrieveset("StoreLongitude");
                        if (c_pStoreLongitude != null) { pStoreLongitude = c_pStoreLongitude.ToString(); } else { pStoreLongitude = "-40.973976"; }
                        string pStoreAltitude;
                        string c_pStoreAltitude = await _utilitys.Vretrieveset("StoreAltitude");
                        if (c_pStoreAltitude != null) { pStoreAltitude = c_pStoreAltitude.ToString(); } else { pStoreAltitude = "0"; }
                        LalitudeNow = _Conv.ConvertToDouble(pStoreLalitude);
                        LongitudeNow = _Conv.ConvertToDouble(pStoreLongitude);
                        AltitudeNow = _Conv.ConvertToDouble(pStoreAltitude);
                        myAltitude = pStoreAltitude;
                        myLalitude = pStoreLalitude;
                        myLongitude = pStoreLongitude;
                    }
                }
                catch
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

            // Emergency SMS reports are sent only while AllowFineLocation is on.
            if (AllowFineLocation)
            {
                string REQUEST_CODE = "keine Angabe/not set";
                string EXTRA_ACTION_REPLY="keine Angabe/not set";
                string HelpIs = "Vom Sender nicht angegeben./No Information from sender.";

                string c_PolizeiSMS = await _utilitys.Vretrieveset("PolizeiSMS");
                string PolizeiSMS = "";
                if (c_PolizeiSMS != null) { PolizeiSMS = c_PolizeiSMS.ToString(); }

                string c_FeuerwehrSMS = await _utilitys.Vretrieveset("FeuerwehrSMS");
                string FeuerwehrSMS = "";
                if (c_FeuerwehrSMS != null) { FeuerwehrSMS = c_FeuerwehrSMS.ToString(); }

                string c_HelpSMS = await _utilitys.Vretrieveset("HelpSMS");
                string HelpSMS = "";
                if (c_HelpSMS != null) { HelpSMS = c_HelpSMS.ToString(); }

                // Patient status and name fill the message; when missing, "n/a" is stored for
                // later runs while this run keeps the built-in "not set" text. REQUEST_CODE and
                // EXTRA_ACTION_REPLY are reused here to hold the name and status.
                string c_pState = await _utilitys.Vretrieveset("PatStatus");
                if (c_pState != null) { EXTRA_ACTION_REPLY = c_pState.ToString(); }
                else { await _utilitys.Vsaveset("PatStatus", "n/a"); };

                string c_pName = await _utilitys.Vretrieveset("PatName");
                if (c_pName != null) { REQUEST_CODE = c_pName.ToString(); }
                else { await _utilitys.Vsaveset("PatName", "n/a"); };

                string PWCHANNEL_ID = "";
                string sAddress = "";
               
                int requestCode = 0;
                int notifyID = 0;
                int ENHel = 0;
                bool AllowENPol = false;
                bool AllowENFeu = false;
                bool AllowENHel = false;

                

                // ENPol, ENFeu and ENHel each hold a small number read as the bits 4, 2 and 1, and
                // only bit 2 enables that report. For values 0 to 7: 6 leaves 2 after taking 4 and
                // is enabled, 5 leaves 1 and is not, 3 is enabled. A missing key gives 0.
                string c_ENPol = await _utilitys.Vretrieveset("ENPol");
                if (c_ENPol != null) { requestCode = Convert.ToInt32(c_ENPol.ToString()); };
                
                if ((requestCode - 4) >= 0)
                {
                    requestCode -= 4;
                }
                if ((requestCode - 2) >= 0)
                {
                    AllowENPol = true;
                    requestCode -= 2;
                }
                if ((requestCode - 1) >= 0)
                {
                    requestCode -= 1;
                }

                string c_ENFeu = await _utilitys.Vretrieveset("ENFeu");
                if (c_ENFeu != null) { notifyID = Convert.ToInt32(c_ENFeu.ToString()); };
                if ((notifyID - 4) >= 0)
                {
                    notifyID -= 4;
                }
                if ((notifyID - 2) >= 0)
                {
                    AllowENFeu = true;
                    notifyID -= 2;
                }
                if ((notifyID - 1) >= 0)
                {
                    notifyID -= 1;
                }

                string c_ENHel = await _utilitys.Vretrieveset("ENHel");
                if (c_ENHel != null) { ENHel = Convert.ToInt32(c_ENHel.ToString()); };
                if ((ENHel - 4) >= 0)
                {
                    ENHel -= 4;
                }
                if ((ENHel - 2) >= 0)
                {
                    AllowENHel = true;
                    ENHel -= 2;
                }
                if ((ENHel - 1) >= 0)
                {
                    ENHel -= 1;
                }



               // Reverse geocoding with Xamarin.Essentials: the first placemark builds a street,
               // postcode, town and country block and supplies the country code. Any failure,
               // including no placemark, leaves the code "unknown" and uses a fixed text instead
               // of the address.
               string CountryCode = "unknown";
               
                  try
                  {
                    var Places = await Geocoding.GetPlacemarksAsync(AmyLalitude, AmyLongitude); ;
                    var placemark = Places?.FirstOrDefault();
                    sAddress = placemark.Thoroughfare + " " + placemark.SubThoroughfare + "\n" + placemark.PostalCode + " " + placemark.Locality + " (" + placemark.SubLocality + ")\n(" + placemark.CountryCode + ") " + placemark.CountryName;
                    CountryCode = placemark.CountryCode;
                  
                  }
                  catch
                  {
                    if (CountryCode.Contains("DE") || CountryCode.Contains("de"))
                    {
                        sAddress = "Die Adresse des Absenders konnte nicht ermittelt werden. Bitte benutzen sie die GPS-Daten um den Standort zu ermitteln. \n";
                    }
                    else
                    {
                        sAddress = "The address of the sender could not be determined. Please use the GPS-data to determine the location. \n";
                    }
                  }


                // German text is chosen when the country code contains DE or de and English
                // otherwise, also after a geocoding failure. PWCHANNEL_ID is reused as the message
                // body, listing what help is needed, where, what happened, who, patient
                // information and the GPS values.
                if(CountryCode.Contains("DE") || CountryCode.Contains("de"))
                {
                    HelpIs = "Unbekannt. Der Alarm wurde durch einen Sturzsensor ausgelöst und Person ist vermutlich gestürzt.";
                    PWCHANNEL_ID = "Welche Hilfe: " + HelpIs + "\nWo :\n" + sAddress + "\nWas :\nDer Alarm wurde automatisiert ausgelöst und die Person ist möglicherweise nicht mehr in der Lage zu telefonieren. \nWer :\n" + REQUEST_CODE + "\n \nPatienten Information :\n" + EXTRA_ACTION_REPLY + "\n \nGPS-Daten :\nHöhe : " + myAltitude.ToString() + "\nLatitude : " + myLalitude.ToString() + "\nLongitude : " + myLongitude.ToString();
                }
                else
                {
                    HelpIs = "Unknown. The alarm was triggered by a fall sensor and the person probably fell.";
                    PWCHANNEL_ID = "What help need: " + HelpIs + "\nWhere: \n" + sAddress + "\nWhat :\nThe alarm has been triggered automatically and the person may no longer be able to make phone calls. \nWho :\n" + REQUEST_CODE + "\n \nInformation about caller :\n" + EXTRA_ACTION_REPLY + "\n \nGPS-Data :\nAltitude : " + myAltitude.ToString() + "\nLatitude : " + myLalitude.ToString() + "\nLongitude : " + myLongitude.ToString();
                }
                
                // Each enabled report goes to the number stored in its own setting; DivideMessage
                // splits long text into parts that SendMultipartTextMessage sends as one message
                // through the default manager, without delivery callbacks.
                if (AllowENPol)
                {
                    string ReceiverID = null;
                    string c_PolizeiSMS2 = await _utilitys.Vretrieveset("PolizeiSMS");
                    if (c_PolizeiSMS2 != null) { ReceiverID = c_PolizeiSMS2.ToString(); };

                   
                    if (ReceiverID != null)
                    {
                        var smsManagerC = SmsManager.Default;
                        var partsListC = smsManagerC.DivideMessage(PWCHANNEL_ID);
                        smsManagerC.SendMultipartTextMessage(ReceiverID, null, partsListC, null, null);
                    }
                    ReceiverID = null;
                }
                if (AllowENFeu)
                {
                    string ReceiverID = null;
                    string c_FeuerwehrSMS2 = await _utilitys.Vretrieveset("FeuerwehrSMS");
                    if (c_FeuerwehrSMS2 != null) { ReceiverID = c_FeuerwehrSMS2.ToString(); };
                   
                    if (ReceiverID != null)
                    {
                        var smsManagerF = SmsManager.Default;
                        var partsListF = smsManagerF.DivideMessage(PWCHANNEL_ID);
                        smsManagerF.SendMultipartTextMessage(ReceiverID, null, partsListF, null, null);
                    }
                    ReceiverID = null;
                }
                if (AllowENHel)
                {
                    string ReceiverID = null;
                    string c_HelpSMS2 = await _utilitys.Vretrieveset("HelpSMS");
                    if (c_HelpSMS2 != null) { ReceiverID = c_HelpSMS2.ToString(); };
                    
                    if (ReceiverID != null)
                    {
                        var smsManagerH = SmsManager.Default;
                        var partsListH = smsManagerH.DivideMessage(PWCHANNEL_ID);
                        smsManagerH.SendMultipartTextMessage(ReceiverID, null, partsListH, null, null);
                    }
                }
            }

            // These locals hide the fields of the same names for the rest of the method.
            string DeviceID = "unknown";
            string GeoSearchMe = "0";

            string c_DeviceID = await _utilitys.Vretrieveset("DeviceID");
            if (c_DeviceID != null) { DeviceID = c_DeviceID.ToString(); };
            string c_GeoSearchMe = await _utilitys.Vretrieveset("GeoSearchMe");
            if (c_GeoSearchMe != null) { GeoSearchMe = c_GeoSearchMe.ToString(); };
            string c_GeoMSGID = await _utilitys.Vretrieveset("GeoMSGID");
            if (c_GeoMSGID != null) { string GeoMSGID = c_GeoMSGID.ToString(); };
            string c_Entfernung = await _utilitys.Vretrieveset("Entfernung");
            if (c_Entfernung != null) { string Entfernung = c_Entfernung.ToString(); };

            string c_DualSIM = await _utilitys.Vretrieveset("DualSIM");
            if (c_DualSIM != null)
            {
                if (c_DualSIM.Contains("1")) { DualSIM = true; };
            }

            bool AlertActive = false;
            string c_AlertActive = await _utilitys.Vretrieveset("AlertActive");
            if (c_AlertActive != null)
            {
                if (c_AlertActive.ToString().Contains("1")) { AlertActive = true; };
            }

            string AlertSMSText = "";
            string c_AlertSMSText = await _utilitys.Vretrieveset("AlertSMSText");
            if (c_AlertSMSText != null) { AlertSMSText = c_AlertSMSText.ToString(); };

            string SMSAllertLicAktive = "0";
            string c_SMSAllertLicAktive = await _utilitys.Vretrieveset("SMSAllertLicAktive");
            if (c_SMSAllertLicAktive != null)
            {
                if (c_SMSAllertLicAktive.ToString().Contains("1"))
                {
                    SMSAllertLicAktive = "1";
                }
            }
            // Reports the SMS licence state as a debug message on every run.
            _Azure.CreateServiceBusMSG("Geofence Status: SMSLizenz = " + SMSAllertLicAktive, "debug");
            bool AlertSendPos = false;
            string c_AlertSendPos = await _utilitys.Vretrieveset("AlertSendPos");
            if (c_AlertSendPos != null)
            {
                if (c_AlertSendPos.ToString().Contains("1"))
                {
                    AlertSendPos = true;
                }
            }
            bool AlertSendID = false;
            string c_AlertSendID = await _utilitys.Vretrieveset("AlertSendID");
            if (c_AlertSendID != null)
            {
                if (c_AlertSendID.ToString().Contains("1"))
                {
                    AlertSendID = true;
                }
            }
            // With the SMS licence setting on, the alert text gains the position lines and a
            // "lat:lon" line between blank lines when AlertSendPos is on, and the device id when
            // AlertSendID is on; it then goes to every registered number through
            // SendRegisteredSMS.
            if (SMSAllertLicAktive == "1")
            {
                string SMSALertText = "";

                SMSALertText = "Bewegungsalarm! " + AlertSMSText;
                SMSALertText += "\r\n";
                if (AlertSendPos)
                {
                    SMSALertText += "Lalitude : " + myLalitude.ToString() + "\r\nLongitude : " + myLongitude.ToString() + "\r\nAltitude : " + myAltitude.ToString() + "\r\n";
                    SMSALertText += "\r\n\r\n" + myLalitude.ToString() + ":" + myLongitude.ToString() + "\r\n\r\n";
                };
                if (AlertSendID) { SMSALertText += "Geräte-ID : " + DeviceID + "\r\n\r\n"; };

                await SendRegisteredSMS(SMSALertText);

            }

            // With AlertActive on, an APOSITION record goes to the "emergency" target and then a
            // POSITION record to "geo1". Each is tried until CreateServiceBusMSG returns true, at
            // most 10 times with 10 s after each failure, so two fully failing posts take about
            // 200 s plus the 1 s between them.
            if (AlertActive)
            {
                int ENHel = 0;
                bool AllowENHel = false;
                bool AllowENFeu = false;
                bool AllowENPol = false;
                do
                {
                    // AllowENFeu is reused to hold the result of this post, which decides the
                    // retry.
                    AllowENFeu = await _Azure.CreateServiceBusMSG("APOSITION:" + DeviceID.ToString() + ":" + myLalitude.ToString() + ":" + myLongitude.ToString() + ":" + GeoSearchMe.ToString(), "emergency");

                    if (!AllowENFeu && (ENHel < 10))
                    {
                        await Task.Delay(10000);
                        ENHel++;
                    }
                    else
                    {
                        ENHel = 10;
                    };

                } while (ENHel < 10);

                ENHel = 0;
                await Task.Delay(1000);
                do
                {
                    // AllowENPol likewise holds the result of this second post.
                    AllowENPol = await _Azure.CreateServiceBusMSG("POSITION:" + DeviceID.ToString() + ":" + myLalitude.ToString() + ":" + myLongitude.ToString() + ":" + GeoSearchMe.ToString(), "geo1");


                    if (!AllowENPol && (ENHel < 10))
                    {
                        await Task.Delay(10000);
                        ENHel++;
                    }
                    else
                    {
                        ENHel = 10;
                    };

                } while (ENHel < 10);
                ENHel = 0;
                // AllowENHel stays false in this block, so the final 3.5 s pause always runs.
                if (!(AllowENHel && AllowENFeu && AllowENPol))
                {
                    await Task.Delay(3500);
                }

            }
            return true;
        }
        // Sends one message to one number through the manager chosen by SIM, splitting it with
        // DivideMessage, and stores smsSend "1" when no exception occurred. An exception posts a
        // debug message with its text instead. It always returns true after a 10 ms pause.
        public async Task<bool> SendSMS(string ReceiverID, string SMSMessage, int SIM)
        {
            Helpers.utilitys _utilitys = new Helpers.utilitys();

            try
            {
                // SIM 0 uses the default manager and SIM 1 the subscription in slot index 1 (the
                // default manager while that slot has none). Any other value sends nothing but
                // still stores smsSend "1".
                if (SIM == 0)
                {
#pragma warning disable CS0618 // "SmsManager.Default" ist veraltet.

                    var smsManager = SmsManager.Default;
                    var partsList = smsManager.DivideMessage(SMSMessage);
                    smsManager.SendMultipartTextMessage(ReceiverID, null, partsList, null, null);
                }

                if (SIM == 1)
                {
                    var smsManager = Helpers.utilitys.SmsManagerForSecondSim();
#pragma warning restore CS0618 // "SmsManager.Default" ist veraltet.
                    var partsList = smsManager.DivideMessage(SMSMessage);
                    smsManager.SendMultipartTextMessage(ReceiverID, null, partsList, null, null);
                }
                await _utilitys.Vsaveset("smsSend", "1");
            }
            catch (Exception ex)
            {
                BW0AzureServices _Azure = new BW0AzureServices();
                await _Azure.CreateServiceBusMSG("SMS-BModul: FEHLER BEI SMS AUSLÖSUNG : " + ex.Message.ToString(), "debug");
            }
            string TSMSLicense = await _utilitys.Vretrieveset("TwilioSMSLicense");
            if (TSMSLicense != null) { string Tl = TSMSLicense.ToString(); };

            await Task.Delay(10);
            return true;
        }

        // Sends the same message to up to five numbers stored under AlertSMS1 to AlertSMS5, in
        // order and one after another. A missing key leaves a number empty, and empty numbers are
        // skipped; each number has its own SIM setting, SMS1SIM to SMS5SIM.
        public async Task<bool> SendRegisteredSMS(string Message)
        {
            Helpers.utilitys _Utils = new Helpers.utilitys();
            string AlertSMS1 = "";

            string c_SMS1 = await _Utils.Vretrieveset("AlertSMS1");
            if (c_SMS1 != null) { AlertSMS1 = c_SMS1.ToString(); };
            string AlertSMS2 = "";
            string c_SMS2 = await _Utils.Vretrieveset("AlertSMS2");
            if (c_SMS2 != null) { AlertSMS2 = c_SMS2.ToString(); };
            string AlertSMS3 = "";
            string c_SMS3 = await _Utils.Vretrieveset("AlertSMS3");
            if (c_SMS3 != null) { AlertSMS3 = c_SMS3.ToString(); };
            string AlertSMS4 = "";
            string c_SMS4 = await _Utils.Vretrieveset("AlertSMS4");
            if (c_SMS4 != null) { AlertSMS4 = c_SMS4.ToString(); };
            string AlertSMS5 = "";
            string c_SMS5 = await _Utils.Vretrieveset("AlertSMS5");
            if (c_SMS5 != null) { AlertSMS5 = c_SMS5.ToString(); };

            if (AlertSMS1 != "" && AlertSMS1 != null)
            {
                int simKey;
                string c_SM1SM = await _Utils.Vretrieveset("SMS1SIM");
                // A "1" in the SIM setting selects the manager for SIM slot index 1; any other
                // value uses the default manager.
                if (c_SM1SM != null && c_SM1SM.Contains("1")) { simKey = 1; } else { simKey = 0; }
                await SendSMS(AlertSMS1, Message, simKey);
            }

            if (AlertSMS2 != "" && AlertSMS1 != null)
            {
                int simKey;
                string c_SM1SM = await _Utils.Vretrieveset("SMS2SIM");
                if (c_SM1SM != null && c_SM1SM.Contains("1")) { simKey = 1; } else { simKey = 0; }
                await SendSMS(AlertSMS2, Message, simKey);
            }

            if (AlertSMS3 != "" && AlertSMS1 != null)
            {
                int simKey;
                string c_SM1SM = await _Utils.Vretrieveset("SMS3SIM");
                if (c_SM1SM != null && c_SM1SM.Contains("1")) { simKey = 1; } else { simKey = 0; }
                await SendSMS(AlertSMS3, Message, simKey);
            }

            if (AlertSMS4 != "" && AlertSMS1 != null)
            {
                int simKey;
                string c_SM1SM = await _Utils.Vretrieveset("SMS4SIM");
                if (c_SM1SM != null && c_SM1SM.Contains("1")) { simKey = 1; } else { simKey = 0; }
                await SendSMS(AlertSMS4, Message, simKey);
            }

            if (AlertSMS5 != "" && AlertSMS1 != null)
            {
                int simKey;
                string c_SM1SM = await _Utils.Vretrieveset("SMS5SIM");
                if (c_SM1SM != null && c_SM1SM.Contains("1")) { simKey = 1; } else { simKey = 0; }
                await SendSMS(AlertSMS5, Message, simKey);
            }

            return true;
        }
    }
}
