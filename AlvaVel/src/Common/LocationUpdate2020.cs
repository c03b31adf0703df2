/*
 * Runs as a sticky Android foreground service that receives fused location fixes and checks each
 * one against a stored geofence centre and its radii. It keeps its working state as strings in the
 * shared preferences file NEUSP, read and written through Vretrieveset and Vsaveset. OnCreate
 * loads the update intervals, builds the static LocationRequest and registers
 * LocationCallbackImpl, then starts Bluetooth, sensor and SMS parts according to stored flags.
 * Each fix reaches OnNewLocation, which may send POSITION messages, logs buffered points to
 * SQLite, calls CheckDespedencyServices to restart helper services on timers, and rebroadcasts the
 * fix locally. CheckPowerState and the two Power methods switch between a high-accuracy and a
 * no-power request, and OnUnbind, OnRebind and OnDestroy manage the notification, the receivers
 * and the restart.
 */
using System;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Gms.Location;
using Android.OS;
using Android.Util;
using AlvaVel.Services;
using AlvaVel.BackHelpers;
using Android.App.Job;
using System.Threading.Tasks;
using System.Collections.Generic;
using SQLite;
using System.Linq;
using Environment = System.Environment;
using Android.Telephony;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using AndroidX.LocalBroadcastManager.Content;
using Android.Graphics;
using InTheHand.Android.App;

namespace AlvaVel.Common
{

    /// <summary>
    /// Declared in the manifest as exported, enabled and guarded by the BIND_JOB_SERVICE
    /// permission, with an intent filter on its own action name; OnDestroy also hands this same
    /// class to JobIntentService.EnqueueWork.
    /// </summary>
    [Service(Exported = true, Name = "eu.telrivio.AlvaVel.Common.LocationUpdate2020", Permission = "android.permission.BIND_JOB_SERVICE", Enabled = true)]
    [IntentFilter(new String[] { "eu.telrivio.AlvaVel.Common.LocationUpdate2020" })]
    public class LocationUpdate2020 : Service
    {
        private const string TAG = "LocationUpdate2020";
        public bool ToastNotifySend;
        // Geofence settings are kept as the raw preference strings. Callers test them with
        // Contains("1") or Contains("0") and convert radii and coordinates only when used, so a
        // value like "10" passes both tests.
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
        public string TrackingOn;
        public string LTMODE;
        public string CTMODE;
        public string AlertSMSText;
        // Geofence centre in degrees: taken from the current fix on the first pass through
        // OnNewLocation, and afterwards from GeoFenceLali1 and GeoFenceLong1.
        public double LalitudeNow;
        public double LongitudeNow;
        public bool setGeo;
        // Distance in metres from the centre at the last fix that passed the R1 to R2 band test. A
        // new fix must differ from it by more than 10 m to be handled in that band again.
        public double _Entfernung;
        public bool smsSend;
        // Stays false until OnNewLocation finishes its first settings reread. This keeps a pending
        // GPSUpdate request from being applied on that first pass.
        public bool ServiceInitReady;
        // Coordinates of the last point buffered into _gpsList, as strings; "0" until the first
        // point is buffered.
        public string SBLalitude = "0";
        public string SBLongitude = "0";
        public string DeviceID = "0";
        public string GeoSearchMe = "0";
        // True means the cached geofence fields may be stale. OnNewLocation sets it when LSUpdate
        // contains "1", and ReadGeofenceSettings and StartGeofenceServices reread preferences and
        // then clear it.
        public bool SRRestRead = true;
        public bool ReturnSender = true;
        // Set once OnCreate has registered the SMS receiver, so that BoundSMSReceiver doesn't
        // register a second one.
        public bool SMSStartetByLocation;
        public bool StickiOnStart = false;
        private bool ServiceStart = true;
        // Points buffered by OnNewLocation between the distance step and the SQLite insert. The
        // list is cleared once the write step gets past the insert loop.
        private List<GpsList> _gpsList = new List<GpsList>();

        // The ongoing notification posted under id 10. StartForeGroundNotify and OnUnbind rebuild
        // it.
        private Notification notification;

        private StartAlertActivityS screenReceiver;
        private AlvaVel.Services.UserPowerService powerReceiver;
        private AlvaVel.Services.SMSBroadcastReceiver smsReceiver;

        // These fields are static, so their values outlive a single service instance within the
        // process. PowerReduce sets this to true and PowerFallBack sets it to false.
        // CheckPowerState compares it before and after those calls to decide whether to
        // re-register.
        private static bool v_LowPowerEnabled = false;
        public static bool LowPowerEnabled
        {
            get
            {
                return v_LowPowerEnabled;
            }
            set
            {
                v_LowPowerEnabled = value;
            }
        }

        // Set by CreateLocationRequest. PowerReduce, PowerFallBack and the GPSUpdate path in
        // OnNewLocation touch LocationRequest only once this is true, because until then the
        // static request is null.
        private static bool v_LocInit = false;
        public static bool LocInit
        {
            get
            {
                return v_LocInit;
            }
            set
            {
                v_LocInit = value;
            }
        }
        // Counts calls to OnLocationChanged. It goes back to 0 once it passes 10000.
        private static int v_ILocCounter = 0;

        public static int ILocCounter
        {
            get
            {
                return v_ILocCounter;
            }
            set
            {
                v_ILocCounter = value;
            }
        }


        // One request object is shared by every instance. CreateLocationRequest replaces it on
        // each OnCreate, and the Power methods and the GPSUpdate path change its settings in
        // place.
        private static LocationRequest v_LocationRequest;
        public static LocationRequest LocationRequest
        {
            get
            {
                return v_LocationRequest;
            }
            set
            {
                v_LocationRequest = value;
            }
        }

        // The initial 60000 ms (1 minute) and 3000 ms (3 seconds) hold only until OnCreate,
        // CheckPowerState or OnNewLocation load stored values. Because these are static, values
        // loaded by one instance carry over to the next instance in the same process.
        private static long v_UpdateIntervalInMilliseconds = 60000;
        public static long UpdateIntervalInMilliseconds
        {
            get
            {
                return v_UpdateIntervalInMilliseconds;
            }
            set
            {
                v_UpdateIntervalInMilliseconds = value;
            }
        }

        private static long v_FastestUpdateIntervalInMilliseconds = 3000;
        public static long FastestUpdateIntervalInMilliseconds
        {
            get
            {
                return v_FastestUpdateIntervalInMilliseconds;
            }
            set
            {
                v_FastestUpdateIntervalInMilliseconds = value;
            }
        }

        // The previous fix, used for DistanceTo. It is set to the first fix when it arrives, so
        // the first measured distance is 0.
        public Location lastLocation;
        private Location UpdatedLocation;
        protected LocationManager LocMgr;
        private IBinder binder;
        private FusedLocationProviderClient FusedLocationClient;
        private LocationCallback LocationCallback;
        private Handler ServiceHandler;
        public Location Location;

        private bool ChangingConfiguration;
        private bool StartReqestPending;

        // ActionBroadcast and ExtraLocation name the local broadcast that ends OnNewLocation,
        // which carries the Location as a parcelable extra.
        private const string LocationPackageName = "eu.telrivio.AlvaVel";
        public const string ActionBroadcast = LocationPackageName + ".LocationChangebroadcast";

        public const string ExtraLocation = LocationPackageName + ".location";
        // When a start intent carries this extra as true, OnStartCommand removes the location
        // updates and stops the service.
        private const string ExtraStartedFromNotification = LocationPackageName + ".started_from_notification";

        // UTC ticks of the last geofence settings read, or 0 before the first read. OnNewLocation
        // reads the settings again once more than 5 minutes have passed.
        private double GLUTimer = 0;

        // Builds a binder around this instance at construction. OnBind replaces it with a new one
        // for each binding.
        public LocationUpdate2020()
        {
            binder = new AlvaVel.Services.LocationUpdate2020Binder(this);
        }

        // Passes fused location results to the service that owns it. The Service property has to
        // be set before the callback is registered, as OnCreate does, because OnLocationResult
        // uses it. Only the LastLocation of each result is passed on, so the earlier fixes in a
        // batched result are dropped.
        private class LocationCallbackImpl : LocationCallback
        {
            public LocationUpdate2020 Service { get; set; }

            public override void OnLocationResult(Android.Gms.Location.LocationResult result)
            {
                base.OnLocationResult(result);
                Service.OnNewLocation(result.LastLocation);
                try {
                    LocationUpdate2020 LU = new LocationUpdate2020();
                    LU.StartFlic2Service();
                    // Started after each fix so that changes to GPSLowPower and to the stored
                    // intervals take effect without restarting the service.
                    Service.CheckPowerState();
                }
                catch
                {

                }

            }
        }



        // Handles each start request: it reposts the ongoing notification and sets StickiOnStart,
        // then registers the screen and power receivers if none are set yet. Returning Sticky asks
        // the system to recreate the service after it is killed, and the system may then pass a
        // null intent. The GetBooleanExtra call on a null intent throws inside the try, so the
        // receiver setup below still runs.
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            base.OnStartCommand(intent, flags, startId);

            try
            {
                StartForeGroundNotify();
                StickiOnStart = true;
                Log.Info(Tag, "Service started");

                if (intent.GetBooleanExtra(ExtraStartedFromNotification, false))
                {
                    RemoveLocationUpdates();
                    StopSelf();
                }
            } catch(System.Exception e)
            {
            }

            // intialize BroadcastReceiver
            if (screenReceiver == null)
            {
                // The null checks here and in OnCreate stop a second screen or power receiver from
                // being registered. OnCreate carries on asynchronously after its awaits, so either
                // method may reach these checks first.
                IntentFilter filter = new IntentFilter(Intent.ActionScreenOff);
                filter.AddAction(Intent.ActionScreenOn);
                filter.AddAction(Intent.ActionUserPresent);
                StartAlertActivityS listener = new StartAlertActivityS();
                IntPtr intPtr = listener.Handle;
                screenReceiver = listener;
                RegisterReceiver(listener, filter);
            }

            // intialize BroadcastReceiver
            if (powerReceiver == null)
            {
                IntentFilter filter = new IntentFilter(Android.Content.Intent.ActionPowerConnected);
                filter.AddAction(Android.Content.Intent.ActionPowerDisconnected);
                AlvaVel.Services.UserPowerService listener = new AlvaVel.Services.UserPowerService();
                powerReceiver = listener;
                RegisterReceiver(listener, filter);
            }

            return StartCommandResult.Sticky;
        }

        // Reports whether a running service's short class name occurs in the type's full name. For
        // example, ".Common.LocationUpdate2020" is contained in
        // "AlvaVel.Common.LocationUpdate2020". From API 26 GetRunningServices lists only this
        // app's own services.
        public bool IsServiceRunning(Type ClassTypeof)
        {
            int numberOfAllowedServices = int.MaxValue;

            Application.Context.GetSystemService(Activity.ActivityService).Class.GetClasses().GetEnumerator();
            ActivityManager manager = (ActivityManager)ApplicationContext.GetSystemService(Activity.ActivityService);

            foreach (ActivityManager.RunningServiceInfo service in manager.GetRunningServices(numberOfAllowedServices))
            {
                if (ClassTypeof.ToString().Contains(service.Service.ShortClassName))
                {
                    return true; // Is Running
                }
            }
            return false; // Not Running

        }

        // Records a configuration change. OnRebind clears the flag again.
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            ChangingConfiguration = true;
        }

        // Looks up the LocationManager once and stores whether the GPS and network providers are
        // enabled in IsGpsEnabled and IsNetworkEnabled, then awaits a debug message. It does not
        // request updates itself; the fused client gets them in OnCreate and in
        // RequestLocationUpdates.
        public async void StartLocationUpdates()
        {
            if (LocMgr == default(object))
            {
                LocMgr = GetSystemService(Context.LocationService) as LocationManager;
                IsGpsEnabled = LocMgr.IsProviderEnabled(LocationManager.GpsProvider);
                IsNetworkEnabled = LocMgr.IsProviderEnabled(LocationManager.NetworkProvider);
            }
            EVMERIOAzureServices LU02 = new EVMERIOAzureServices();
            await LU02.CreateServiceBusMSG("Now sending location updates","debug");
        }

        // Brings the request in line with two preferences. In GPSLowPower, a value containing "1"
        // makes GPSLowPower false and one containing "2" makes it true; for "12" the later test
        // wins. A missing key returns true at once and changes nothing. Trace: with "1" stored and
        // LowPowerEnabled false, PowerReduce runs and sets LowPowerEnabled to true, which now
        // differs from PowerStateBefore, so RequestLocationUpdates passes the changed request
        // again. With "2" stored while low power is on, PowerFallBack runs and the request is
        // passed again in the same way.
        public async Task<bool> CheckPowerState()
        {
            BWLUSutilitys utils = new BWLUSutilitys();

            bool GPSLowPower = false;

            string PGPSLowPower = await utils.Vretrieveset("GPSLowPower");
            if (PGPSLowPower != null)
            {
                if (PGPSLowPower.Contains("1")) { GPSLowPower = false; }
                if (PGPSLowPower.Contains("2")) { GPSLowPower = true; }
            }
            else
            {
                return true;
            }

            // The snapshot is taken before either Power call so that a change of LowPowerEnabled
            // can be detected afterwards.
            bool PowerStateBefore = LowPowerEnabled;
            if (LowPowerEnabled==false && GPSLowPower==false) { 
                await PowerReduce(); 
            }

            if (LowPowerEnabled == true && GPSLowPower == true)
            {
               await PowerFallBack();
            }

            if (LowPowerEnabled != PowerStateBefore)
            {
                RequestLocationUpdates();
            }


            // Check Interval

            string RUpdateIntervalInMilliseconds = "";
            string RFastestUpdateIntervalInMilliseconds = "";

            // The stored interval is compared with the static value. Only when they differ is the
            // fastest interval read as well, and both are applied to the request and to the
            // statics. A missing or empty key leaves the string empty, which ConvertToDouble turns
            // into 0, so the parse gives 0 instead of throwing. Example: a stored "120000" against
            // a static 180000 differs, so SetInterval(120000) runs. No RequestLocationUpdates call
            // follows in this branch.
            string PUpdateIntervalInMilliseconds = await Vretrieveset("UpdateIntervalInMilliseconds");
            if (PUpdateIntervalInMilliseconds != null && PUpdateIntervalInMilliseconds.Length > 0)
            {
                RUpdateIntervalInMilliseconds = PUpdateIntervalInMilliseconds.ToString();
            }
            RUpdateIntervalInMilliseconds = Math.Truncate(ConvertToDouble(RUpdateIntervalInMilliseconds)).ToString();
            long _UpdateIntervalInMilliseconds = long.Parse(RUpdateIntervalInMilliseconds);

            if (_UpdateIntervalInMilliseconds != UpdateIntervalInMilliseconds)
            {
                string PFastestUpdateIntervalInMilliseconds = await Vretrieveset("FastestUpdateIntervalInMilliseconds");
                if (PFastestUpdateIntervalInMilliseconds != null && PFastestUpdateIntervalInMilliseconds.Length > 0)
                {
                    RFastestUpdateIntervalInMilliseconds = PFastestUpdateIntervalInMilliseconds.ToString();
                }

                RFastestUpdateIntervalInMilliseconds = Math.Truncate(ConvertToDouble(RFastestUpdateIntervalInMilliseconds)).ToString();
                long _FastestUpdateIntervalInMilliseconds = long.Parse(RFastestUpdateIntervalInMilliseconds);
                LocationRequest.SetInterval(_UpdateIntervalInMilliseconds);
                UpdateIntervalInMilliseconds = _UpdateIntervalInMilliseconds;
                LocationRequest.SetFastestInterval(_FastestUpdateIntervalInMilliseconds);
                FastestUpdateIntervalInMilliseconds = _FastestUpdateIntervalInMilliseconds;
            }

            return true;
        }
        // Sends a debug message without awaiting it, so binding doesn't wait for it. Each binding
        // client gets a new LocationUpdate2020Binder built around this instance.
        public override IBinder OnBind(Intent intent)
        {

            EVMERIOAzureServices LU02 = new EVMERIOAzureServices();
            BWLUSutilitys utils = new BWLUSutilitys();
            LU02.CreateServiceBusMSG("LocationUpdate-Client now bound to service", "debug");
            binder = new AlvaVel.Services.LocationUpdate2020Binder(this);
            return binder;
        }

        // Sets the service up in a fixed order. The wake lock and the notification come first,
        // then the stored intervals, so that CreateLocationRequest builds the request from them.
        // The callback and the fused client must exist before GetLastLocation and
        // RequestLocationUpdates use them. Optional parts follow, each gated by a preference
        // containing "1": Bluetooth (BTDeviceActive), the sensor service (SensorState and
        // GeoLicenseAktiv together) and the SMS receiver (SMSReceiver plus the RECEIVE_SMS grant).
        // Because it is async void, the system regains control at the first pending await and the
        // rest finishes later.
        public override async void OnCreate()
        {

            PowerManager pm = (PowerManager)GetSystemService(Context.PowerService);
            // A partial wake lock keeps the CPU running while the screen is off. With reference
            // counting turned off, a single Release frees it however many times Acquire has run.
            wakelock = pm.NewWakeLock(Android.OS.WakeLockFlags.Partial, "servicewakelock-OnCreate-LocationService");
            wakelock.SetReferenceCounted(false);
            wakelock.Acquire();


            await StartForeGroundNotify();
            // Start ChargeCurrentService
            if (powerReceiver == null)
            {
                IntentFilter filter = new IntentFilter(Android.Content.Intent.ActionPowerConnected);
                filter.AddAction(Android.Content.Intent.ActionPowerDisconnected);
                AlvaVel.Services.UserPowerService listener = new AlvaVel.Services.UserPowerService();
                powerReceiver = listener;
                RegisterReceiver(listener, filter);
            }

            // Set Interval

            string RUpdateIntervalInMilliseconds = "";
            string RFastestUpdateIntervalInMilliseconds = "";

            // Both interval keys must be present for the stored values to be applied. Example:
            // "180000" goes through ConvertToDouble and Math.Truncate to "180000" and then to
            // 180000L. When either key is missing, the defaults 180000 ms (3 minutes) and 90000 ms
            // (90 seconds) are only written to preferences. This run keeps the current statics,
            // 60000 and 3000 in a fresh process, for the request built below.
            string IUpdateIntervalInMilliseconds = await Vretrieveset("UpdateIntervalInMilliseconds");
            if (IUpdateIntervalInMilliseconds != null && IUpdateIntervalInMilliseconds.Length > 0)
            {
                RUpdateIntervalInMilliseconds = IUpdateIntervalInMilliseconds.ToString();
            }
            string PFastestUpdateIntervalInMilliseconds = await Vretrieveset("FastestUpdateIntervalInMilliseconds");
            if (PFastestUpdateIntervalInMilliseconds != null && PFastestUpdateIntervalInMilliseconds.Length > 0)
            {
                RFastestUpdateIntervalInMilliseconds = PFastestUpdateIntervalInMilliseconds.ToString();
            }
            if (IUpdateIntervalInMilliseconds != null && PFastestUpdateIntervalInMilliseconds != null)
            {
                RUpdateIntervalInMilliseconds = Math.Truncate(ConvertToDouble(RUpdateIntervalInMilliseconds)).ToString();
                RFastestUpdateIntervalInMilliseconds = Math.Truncate(ConvertToDouble(RFastestUpdateIntervalInMilliseconds)).ToString();

                UpdateIntervalInMilliseconds = long.Parse(RUpdateIntervalInMilliseconds);
                FastestUpdateIntervalInMilliseconds = long.Parse(RFastestUpdateIntervalInMilliseconds);


            } else
            {
                await Vsaveset("UpdateIntervalInMilliseconds", "180000");
                await Vsaveset("FastestUpdateIntervalInMilliseconds", "90000");
            }

            // The callback holds a reference back to this service, and its OnLocationResult passes
            // each fix to OnNewLocation.
            LocationCallback = new LocationCallbackImpl
            {
                Service = this
            };
            FusedLocationClient = Android.Gms.Location.LocationServices.GetFusedLocationProviderClient(Android.App.Application.Context);
            CreateLocationRequest();

            // Asks for the last known fix. The result goes to
            // GetLastLocationOnCompleteListener2020 with this service attached.
            GetLastLocation();

            // The handler thread's looper backs ServiceHandler, which OnDestroy clears. The
            // location updates themselves are requested on Looper.MyLooper(), the looper of
            // whichever thread runs that line.
            HandlerThread handlerThread = new HandlerThread(Tag);
            handlerThread.Start();
            ServiceHandler = new Handler(handlerThread.Looper);

            // Setup Location Events
            try
            {
                // A SecurityException here means the location permission is missing. It is logged
                // and OnCreate carries on without location updates.
                FusedLocationClient.RequestLocationUpdates(LocationRequest, LocationCallback, Looper.MyLooper());
            }
            catch (Java.Lang.SecurityException systemSecurityException)
            {
                Log.Error(Tag, "Lost location permission. Could not request updates. " + systemSecurityException);
            }
            catch
            {

            }
            bool BTDeviceActive = false;
            string PBT = await Vretrieveset("BTDeviceActive");
            if (PBT != null && PBT.Contains("1"))
            {
                BTDeviceActive = true;
            }

            // StartService returns the component name when it succeeds and null otherwise, and
            // BTStartup records "1" or "0" to match. After InitAdapter the code waits 4 seconds
            // before calling StartScan.
            if (BTDeviceActive)
            {
                Intent BTIntent = new Intent(this, typeof(BluetoothConnectionHandler));

                if (this.StartService(BTIntent) != null)
                {
                    await Vsaveset("BTStartup", "1");



                    _connectionHandler = BluetoothClient.Instance.ConnectionHandler;

                    //Start Background BT Device Finder
                    BlueToothDeviceManager BTDev = new BlueToothDeviceManager();
                    await BTDev.InitAdapter();
                    await Task.Delay(4000);

                    BTDev.StartScan();
                } else
                {
                    await Vsaveset("BTStartup", "0");
                }
            }

            EVMERIOAzureServices LU01 = new EVMERIOAzureServices();
            LU01.CreateServiceBusMSG("OnCreate called in the Location Update Service", "debug");


            // Start Best Accident Detecting Sensor Service
            bool GeoLicenseAktiv = false;
            // The sensor service starts only when GeoLicenseAktiv and SensorState both contain
            // "1".
            string PGeoLicenseAktiv = await Vretrieveset("GeoLicenseAktiv");
            if (PGeoLicenseAktiv != null && PGeoLicenseAktiv.Contains("1")) { 
                GeoLicenseAktiv = true;
            }

            bool SensorState = false;
            string SSSenSensorState = await Vretrieveset("SensorState");
            if (SSSenSensorState != null && SSSenSensorState.Contains("1"))
            {
                SensorState = true;
            }
            if (SensorState == true && GeoLicenseAktiv==true)
            {
                Intent sensorinitIntent = new Intent(this, typeof(AlvaVel.BackHelpers.SensorService));
                StartService(sensorinitIntent);
            }


            // Register SMS Receiver when running service
            bool SMSLicense = true;
            bool SMSReceiver = false;

            string PSMSReceiver = await Vretrieveset("SMSReceiver");
            if (PSMSReceiver != null && PSMSReceiver.Contains("1"))
            {
                SMSReceiver = true;
            }

            // SMSLicense is fixed at true here, so only the SMSReceiver preference and the
            // RECEIVE_SMS grant decide whether the receiver is registered.
            if (SMSReceiver == true && SMSLicense == true) {

                if (ContextCompat.CheckSelfPermission(
                        this,
                        Android.Manifest.Permission.ReceiveSms) == Android.Content.PM.Permission.Granted
                  )
                {
                   

                    IntentFilter SMSReceivefilter = new IntentFilter();
                    AlvaVel.Services.SMSBroadcastReceiver SMSReceiver2Ignore = new AlvaVel.Services.SMSBroadcastReceiver();
               
                    // we have to unregister otherwise onreceive will be called freqently
                    try
                    {
                        UnregisterReceiver(SMSReceiver2Ignore);
                    }
                    catch
                    {
                    }
                    // Listens for the SMS_RECEIVED broadcast. The receiver is kept in smsReceiver
                    // so that OnDestroy can unregister it through ReleaseReceiver.
                    RegisterReceiver(SMSReceiver2Ignore, new IntentFilter("android.provider.Telephony.SMS_RECEIVED"));
                    smsReceiver = SMSReceiver2Ignore;
                    SMSStartetByLocation = true;

                }
            }

            // Handle Screenevents
            IntentFilter screenfilter = new IntentFilter(Intent.ActionScreenOff);
            screenfilter.AddAction(Intent.ActionScreenOn);
            screenfilter.AddAction(Intent.ActionUserPresent);
            StartAlertActivityS screenlistener = new StartAlertActivityS();
            IntPtr screenintPtr = screenlistener.Handle;

            // A screen receiver is registered here only if OnStartCommand hasn't already set one.
            if (screenReceiver == null)
            {
                screenReceiver = screenlistener;
                RegisterReceiver(screenlistener, screenfilter);
            }


        }

        // Builds the ongoing notification, id 10 on channel Service_channel_01, whose tap opens
        // MainActivity, and calls StartForeground with it. On API 29 and later, when background
        // location access is not granted, it first sets Show_LocationNotice to "0" and posts a
        // separate high-importance full-screen notice with id 0 on the same channel.
        // OnStartCommand and OnCreate both call it, and OnUnbind builds its own variant under id
        // 10, so a later post replaces an earlier one.
        private async Task<bool> StartForeGroundNotify()
        {
            int notifyID = 10;
            // Notification Settings
            string name = @"ServiceChannel";
            string CHANNEL_ID = "Service_channel_01";
            Java.Lang.ICharSequence Cname = new Java.Lang.String(name);

            // Getting Activity
            Intent notificationIntent = new Intent(this, typeof(MainActivity));
            notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
            PendingIntent BuildpendingIntent = PendingIntent.GetActivity(this, 0, notificationIntent, PendingIntentFlags.UpdateCurrent);


            var res = Application.Context.Resources;

            // Send Notice to User if LocationService is inactive
            if ((int)Android.OS.Build.VERSION.SdkInt >= 29 && ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessBackgroundLocation) != Android.Content.PM.Permission.Granted)
            {
                // The notice uses request code 1, which keeps its PendingIntent apart from the
                // request-code-0 intent used by the ongoing notification.
                var appIntent = new Intent(Android.App.Application.Context, typeof(MainActivity));
                appIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                appIntent.AddFlags(ActivityFlags.IncludeStoppedPackages);
                NotificationManager EmnotificationManager = NotificationManager.FromContext(Android.App.Application.Context);
                PendingIntent ActionPendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, 1, appIntent, PendingIntentFlags.UpdateCurrent);

                // Setting Notification
                string Echannel_name = @"ServiceChannel";
                string ECHANNEL_ID = "Service_channel_01";
                int EnotifyID = 0;

                await Vsaveset("Show_LocationNotice", "0");

                Java.Lang.ICharSequence ECname = new Java.Lang.String(Echannel_name);
                NotificationChannel EchannelNotification = new NotificationChannel(ECHANNEL_ID, ECname, NotificationImportance.High);
                EchannelNotification.EnableLights(true);
                EchannelNotification.EnableVibration(true);

                EmnotificationManager.CreateNotificationChannel(EchannelNotification);

                Notification EnotificationBuilder = new Notification.Builder(Android.App.Application.Context, ECHANNEL_ID).SetContentTitle(res.GetString(Resource.String.SR_Error_GPSAccess))
                                    .SetContentText(res.GetString(Resource.String.SR_Error_GPSAccess_2))
                                    .SetCategory(Notification.CategoryStatus)
                                    .SetFullScreenIntent(ActionPendingIntent, true)
                                    .SetContentIntent(ActionPendingIntent)
                                    .SetColorized(true)
                                    .SetColor(((int)Color.Red))
                                    .SetAutoCancel(true)
                                    .SetSmallIcon(Resource.Drawable.telrivio_button_256)
                                    .SetChannelId(ECHANNEL_ID)
                                    .Build();

                NotificationChannel EchannelNotificationN = new NotificationChannel(ECHANNEL_ID, Cname, NotificationImportance.High);
                EchannelNotificationN.EnableLights(true);
                EchannelNotificationN.EnableVibration(true);
                EmnotificationManager.CreateNotificationChannel(EchannelNotificationN);
                EmnotificationManager.Notify(EnotifyID, EnotificationBuilder);



            }

           

            // BUild Notification
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                // From API 26 the builder needs a channel id. The channel itself is created below,
                // before StartForeground posts the notification.
                notification = new Notification.Builder(Android.App.Application.Context, CHANNEL_ID)
                .SetSmallIcon(Resource.Drawable.ic_location)
                .SetContentTitle(Resources.GetString(Resource.String.app_name))
                .SetContentText(res.GetString(Resource.String.SR_BGTracking))
                .SetChannelId(CHANNEL_ID)
                .SetContentIntent(BuildpendingIntent)
                .SetCategory(Notification.CategorySystem)
                .SetOngoing(true)
                .Build();
            }
            else
            {
                notification = new Notification.Builder(Android.App.Application.Context)
                .SetSmallIcon(Resource.Drawable.ic_location)
                .SetContentTitle(Resources.GetString(Resource.String.app_name))
                .SetContentText(res.GetString(Resource.String.SR_BGTracking))
                .SetContentIntent(BuildpendingIntent)
                .SetCategory(Notification.CategorySystem)
                .SetOngoing(true)
                .Build();
            }
            NotificationManager notificationManager = NotificationManager.FromContext(this);

            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                NotificationChannel channelNotification = new NotificationChannel(CHANNEL_ID, Cname, NotificationImportance.High);
                channelNotification.EnableLights(true);
                channelNotification.EnableVibration(true);
                notificationManager.CreateNotificationChannel(channelNotification);
            }
            StartForeground(notifyID, notification);
            return true;
        }

        private PowerManager.WakeLock wakelock;
        // Handles one fix from start to finish. It stores LCSTick first. When GPSMovingEnergy
        // contains "1", the geofence work runs only if SensorServiceStarted is missing or has no
        // "0". The main block rereads the geofence settings at most every 5 minutes, measures the
        // fix against the centre and stores position data. It then may send POSITION messages,
        // logs buffered points to SQLite and raises notices at row-count milestones. Exceptions
        // inside its try block are swallowed. CheckDespedencyServices and the local broadcast run
        // after it whether or not that block ran.
        public async void OnNewLocation(Location location)
        {
            PowerManager pm = (PowerManager)GetSystemService(Context.PowerService);
            wakelock = pm.NewWakeLock(Android.OS.WakeLockFlags.Partial, "servicewakelock-OnCreate-LocationService");
            wakelock.SetReferenceCounted(false);
            wakelock.Acquire();



            bool GPSEnabled = true;
            bool GPSMovingEnergy = false;


            string PGPSMovingEnergy = await Vretrieveset("GPSMovingEnergy");
            if (PGPSMovingEnergy != null && PGPSMovingEnergy.Contains("1"))
            {
                GPSMovingEnergy = true;
            }

            // LCSTick records the UTC ticks of the latest fix before any filtering, so it moves
            // forward even when the geofence work is skipped.
            await Vsaveset("LCSTick", DateTime.UtcNow.Ticks.ToString());


            if (GPSMovingEnergy == true)
            {
                {
                    
                    // Defaults to true: a missing key keeps GPS handling on, and only a stored
                    // value containing "0" turns it off.
                    bool SensorServiceStarted = true;
                    string SSS = await Vretrieveset("SensorServiceStarted");
                    if (SSS != null && SSS.Contains("0"))
                    {
                        SensorServiceStarted = false;
                    }
                    if (SensorServiceStarted == true)
                    {
                        GPSEnabled = true;
                    }
                    else
                    {
                        GPSEnabled = false;
                    }
                    

                }
            }

            if (GPSEnabled == true) { 


                EVMERIOAzureServices _Azure = new EVMERIOAzureServices();
                var res = Resources;

                Log.Info(Tag, "New location: " + location);
                Location = location;
                UpdatedLocation = location;

                // TickToMinutes gives the minutes since GLUTimer, and 0 means the settings were
                // never read. Example: a GLUTimer 6 minutes old is 3,600,000,000 ticks of 100 ns
                // behind UtcNow. That gives 6 minutes, which is more than 5, so
                // ReadGeofenceSettings runs and GLUTimer is set to now.
                double Time = 0;
                if (GLUTimer == 0) { 
                    Time = 0; }
                    else
                    { Time = await TickToMinutes(Convert.ToInt64(GLUTimer)); }
                if (Time > 5 || Time == 0)
                {

                    await ReadGeofenceSettings();
                    GLUTimer = Convert.ToInt64(DateTime.UtcNow.Ticks.ToString());

                }


                try
                {
                    // A null GeoFenceSet counts as "0". The current fix becomes the centre only
                    // while GeoFenceSet contains "0" and setGeo is still false. setGeo is set to
                    // true right after, so from the second fix on the centre comes from
                    // GeoFenceLali1 and GeoFenceLong1.
                    if (GeoFenceSet == null) { GeoFenceSet = "0"; }
                    if (GeoFenceSet.Contains("0") && setGeo == false)
                    {
                        LalitudeNow = location.Latitude;
                        LongitudeNow = location.Longitude;
                    }
                    else
                    {
                        LalitudeNow = ConvertToDouble(GeoFenceLali1);
                        LongitudeNow = ConvertToDouble(GeoFenceLong1);
                    }
                    setGeo = true;

                   
                    if (lastLocation == null)
                    {
                        lastLocation = location;
                    }
                    // distance is the number of metres to the previous fix; it is 0 on the first
                    // fix because lastLocation was just set to that fix. A value already in
                    // distanceList is not added again, so two equal distances count once.
                    float distance = 0;
                    if (location.DistanceTo(lastLocation) != 0)
                    {
                        distance = location.DistanceTo(lastLocation);
                    }
                    if (!(distanceList.Contains(distance)))
                    {
                        distanceList.Add(distance);
                    }


                    // GetDistanceBetweenTwoPoints returns kilometres, so the factor 1000 gives
                    // metres. The radius tests below compare that number directly with GeoFenceR1
                    // and GeoFenceR2.
                    double Entfernung = 1000 * GetDistanceBetweenTwoPoints(location.Latitude, location.Longitude, LalitudeNow, LongitudeNow);
                    await Vsaveset("StoreLalitude", location.Latitude.ToString());
                    await Vsaveset("StoreLongitude", location.Longitude.ToString());
                    await Vsaveset("Entfernung", Entfernung.ToString());
                    // Altitude and speed are stored as strings in the format {0,5:0.00}, meaning
                    // two decimals right-aligned to width 5, so 3.456 becomes " 3.46" with the
                    // current culture's decimal separator.
                    await Vsaveset("StoreAltitude", String.Format("{0,5:0.00}", location.Altitude));
                    await Vsaveset("StoreSpeed", String.Format("{0,5:0.00}", location.Speed));

                    // An LSUpdate containing "1" marks the settings as changed. SRRestRead then
                    // becomes true, so the block below and StartGeofenceServices reread their
                    // preferences.
                    string xSRRestRead = await Vretrieveset("LSUpdate");
                    if (xSRRestRead != null && xSRRestRead.Contains("1")) {
                        SRRestRead = true;
                        }


                    if (SRRestRead)
                    {
                        string PGeoFenceLali1 = await Vretrieveset("GeoFenceLali1");
                        if (PGeoFenceLali1 != null)
                        {
                            GeoFenceLali1 = PGeoFenceLali1.ToString();
                        }
                        else
                        {
                            GeoFenceLali1 = "34.761347";
                        }

                        string PGeoFenceLong1 = await Vretrieveset("GeoFenceLong1");
                        if (PGeoFenceLong1 != null)
                        {
                            GeoFenceLong1 = PGeoFenceLong1.ToString();
                        }
                        else
                        {
                            GeoFenceLong1 = "-40.973976";
                        }

                        string PGeoFenceR1 = await Vretrieveset("GeoFenceR1");
                        if (PGeoFenceR1 != null)
                        {
                            GeoFenceR1 = PGeoFenceR1.ToString();
                        }
                        else
                        {
                            GeoFenceR1 = "100";
                        }

                        string PGeoFenceR2 = await Vretrieveset("GeoFenceR2");
                        if (PGeoFenceR2 != null)
                        {
                            GeoFenceR2 = PGeoFenceR2.ToString();
                        }
                        else
                        {
                            GeoFenceR2 = "500";
                        }

                        string PGeoFenceR3 = await Vretrieveset("GeoFenceR3");
                        if (PGeoFenceR3 != null)
                        {
                            GeoFenceR3 = PGeoFenceR3.ToString();
                        }
                        else
                        {
                            GeoFenceR3 = "100";
                        }

                        string PDeviceID = await Vretrieveset("DeviceID");
                        if (PDeviceID != null)
                        {
                            DeviceID = PDeviceID.ToString();
                        }

                        string PGeoSearchMe = await Vretrieveset("GeoSearchMe");
                        if (PGeoSearchMe != null)
                        {
                            GeoSearchMe = PGeoSearchMe.ToString();
                        }


                        // Requested Update Interfall
                        bool GPSUpdateReq = false;
                        string PGPSUpdateReq = await Vretrieveset("GPSUpdate");
                        if (PGPSUpdateReq != null && PGPSUpdateReq.Contains("1"))
                        {
                            GPSUpdateReq = true;
                        }
                        // A pending GPSUpdate request is applied only once LocInit and
                        // ServiceInitReady are both true, so never on the first pass through this
                        // block. It reloads both intervals when both keys exist, switches the
                        // request to high accuracy and requests updates again with the same
                        // callback. It then writes the request's intervals back and sets GPSUpdate
                        // to "0", so each request is applied once.
                        if (LocInit && ServiceInitReady && GPSUpdateReq)
                        {

                            string RUpdateIntervalInMilliseconds = "";
                            string RFastestUpdateIntervalInMilliseconds = "";

                            string PUpdateIntervalInMilliseconds = await Vretrieveset("UpdateIntervalInMilliseconds");
                            if (PUpdateIntervalInMilliseconds != null && PUpdateIntervalInMilliseconds.Length > 0)
                            {
                                RUpdateIntervalInMilliseconds = PUpdateIntervalInMilliseconds.ToString();
                            }
                            string PFastestUpdateIntervalInMilliseconds = await Vretrieveset("FastestUpdateIntervalInMilliseconds");
                            if (PFastestUpdateIntervalInMilliseconds != null && PFastestUpdateIntervalInMilliseconds.Length > 0)
                            {
                                RFastestUpdateIntervalInMilliseconds = PFastestUpdateIntervalInMilliseconds.ToString();
                            }
                            if (PUpdateIntervalInMilliseconds != null && PFastestUpdateIntervalInMilliseconds != null)
                            {
                                RUpdateIntervalInMilliseconds = Math.Truncate(ConvertToDouble(RUpdateIntervalInMilliseconds)).ToString();
                                RFastestUpdateIntervalInMilliseconds = Math.Truncate(ConvertToDouble(RFastestUpdateIntervalInMilliseconds)).ToString();

                                UpdateIntervalInMilliseconds = long.Parse(RUpdateIntervalInMilliseconds);
                                FastestUpdateIntervalInMilliseconds = long.Parse(RFastestUpdateIntervalInMilliseconds);
                            }

                            LocationRequest.SetInterval(UpdateIntervalInMilliseconds);
                            LocationRequest.SetFastestInterval(FastestUpdateIntervalInMilliseconds);
                            LocationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);

                            FusedLocationClient.RequestLocationUpdates(LocationRequest,
                            LocationCallback, Looper.MyLooper());

                            await Vsaveset("UpdateIntervalInMilliseconds", LocationRequest.Interval.ToString());
                            await Vsaveset("FastestUpdateIntervalInMilliseconds", LocationRequest.FastestInterval.ToString());
                            await Vsaveset("GPSUpdate", "0");
                        }


                        // Set at the end of the first settings pass, which opens the GPSUpdate
                        // path for later fixes.
                        if (ServiceInitReady == false)
                        {
                            ServiceInitReady = true;
                        }

                        string PTrackingOn = await Vretrieveset("TrackingOn");
                        TrackingOn = PTrackingOn;


                        // Zurückstellen damit nur bei Änderung reagiert wird....
                        await Vsaveset("LSUpdate", "0");
                    }


                    string SSet = await Vretrieveset("LCS");
                    if (SSet != null && SSet.Contains("0")) { ServiceStart = false; }

                    string PLTMODE = await Vretrieveset("LTMODE");
                    LTMODE = PLTMODE;


                    string PCTMODE = await Vretrieveset("CTMODE");
                    CTMODE = PCTMODE;


                    // Inside the inner zone, more than 10 m inside GeoFenceR1, the alarm, SMS,
                    // toast and trigger flags are reset to "0". Example: with R1 "100", a fix at
                    // 85 m resets them and a fix at 95 m leaves them as they are. Convert.ToInt32
                    // requires R1 to be a whole number.
                    if (Entfernung < (Convert.ToInt32(GeoFenceR1) - 10))
                    {
                        await Vsaveset("SendAlarm", "0");
                        await Vsaveset("smsSend", "0");
                        await Vsaveset("toastSend", "0");
                        await Vsaveset("GeoTrigger", "0");
                        await Vsaveset("smsSend", "0");
                    }

                    // This local is reused as a flag meaning a POSITION message was already sent
                    // for this fix, which stops the CTMODE branch below from sending a second one.
                    bool SensorServiceStarted = false;
                    // The band test needs Entfernung to lie strictly between R1 and R2 and to have
                    // changed by more than 10 m since _Entfernung. Example with R1 100 and R2 500:
                    // a fix at 300 m after _Entfernung 0 passes and sets _Entfernung to 300. A
                    // following fix at 305 m is skipped, and one at 320 m passes.
                    if (Entfernung < Convert.ToDouble(GeoFenceR2) && Entfernung > Convert.ToDouble(GeoFenceR1) && Math.Abs(Entfernung - _Entfernung) > 10)
                    {

                        if (LTMODE != null && LTMODE.Contains("1"))
                        {
                            // POSITION messages are limited to one per minute through the
                            // TrackTick preference, which both modes share. When TrackTick is
                            // missing it is set to now, so the first eligible fix only starts the
                            // clock and sends nothing.
                            string oldTick = "0";
                            string PoldTick = await Vretrieveset("TrackTick");
                            if (PoldTick != null)
                            {
                                oldTick = PoldTick.ToString();
                            }
                            else
                            {
                                oldTick = DateTime.UtcNow.Ticks.ToString();
                                await Vsaveset("TrackTick", DateTime.UtcNow.Ticks.ToString());
                            }
                            long ticksnow = DateTime.UtcNow.Ticks;
                            long tickold = Convert.ToInt64(oldTick);
                            long ticksresul = ticksnow - tickold;
                            TimeSpan duration = new TimeSpan(ticksresul);

                            if (duration.TotalMinutes > 1)
                            {
                                // The message joins DeviceID, latitude, longitude and GeoSearchMe
                                // with colons after the POSITION prefix. The coordinates use the
                                // current culture's ToString format.
                                await _Azure.CreateServiceBusMSG("POSITION:" + DeviceID + ":" + location.Latitude.ToString() + ":" + location.Longitude.ToString() + ":" + GeoSearchMe, "geo1");
                                await Vsaveset("TrackTick", DateTime.UtcNow.Ticks.ToString());
                                SensorServiceStarted = true;
                            }


                        }

                        _Entfernung = Entfernung;

                    }


                    if (CTMODE != null)
                    {
                        // CTMODE sends on any fix, whether or not it is inside the band, under the
                        // same one-minute TrackTick limit, unless this fix already sent a message
                        // above.
                        if (CTMODE.Contains("1") && SensorServiceStarted == false)
                        {
                            string oldTick = "0";
                            string PoldTick = await Vretrieveset("TrackTick");
                            if (PoldTick != null)
                            {
                                oldTick = PoldTick.ToString();
                            }
                            else
                            {
                                oldTick = DateTime.UtcNow.Ticks.ToString();
                                await Vsaveset("TrackTick", DateTime.UtcNow.Ticks.ToString());
                            }
                            long ticksnow = DateTime.UtcNow.Ticks;
                            long tickold = Convert.ToInt64(oldTick);
                            long ticksresul = ticksnow - tickold;
                            TimeSpan duration = new TimeSpan(ticksresul);


                            if (duration.TotalMinutes > 1)
                            {
                                await _Azure.CreateServiceBusMSG("POSITION:" + DeviceID + ":" + location.Latitude.ToString() + ":" + location.Longitude.ToString() + ":" + GeoSearchMe, "geo1");
                                await Vsaveset("TrackTick", DateTime.UtcNow.Ticks.ToString());
                            }

                        }
                    }

                    await _Azure.CreateServiceBusMSG("LocationService: Bearing " + location.Bearing.ToString(), "debug");
                    await _Azure.CreateServiceBusMSG("LocationService: Distance " + location.DistanceTo(lastLocation).ToString(), "debug");
                    // lastLocation moves forward only after the debug distance has been sent, so
                    // that message still measures against the previous fix.
                    lastLocation = location;

                    // If distance is greater than zero it's not an absolut clone of the same position
                    // We just store all important gps date as List in gpslist


                    if (distanceList.Count >= 2)
                    {
                        // Once two different distances have been collected, latestDistance is the
                        // first minus the second, which can be negative. The list is then emptied
                        // and one point is buffered, and GeoLalitude, GeoLongitude and the SB
                        // fields take this fix's coordinates.
                        double latestDistance = distanceList[0] - distanceList[1];

                        distanceList.Clear();

                        String Mydate = DateTime.Now.ToString();
                        await _Azure.CreateServiceBusMSG("LocationService: LatestDistance " + latestDistance.ToString(), "debug");


                        // Date and Time are the first two space-separated parts of DateTime.Now in
                        // the current culture. With a twelve-hour format the AM or PM part is
                        // dropped, and a format with no space makes DateTimeSplit[1] throw into
                        // the outer catch.
                        String[] DateTimeSplit = Mydate.Split(' ');
                        _gpsList.Add(new GpsList()
                        {
                            Distance = latestDistance,
                            Latitude = location.Latitude,
                            Longitude = location.Longitude,
                            Altitude = location.Altitude,
                            Speed = location.Speed,
                            Heading = location.Bearing,
                            Date = DateTimeSplit[0].ToString(),
                            Time = DateTimeSplit[1].ToString(),
                            Valid = true
                        });
                        await Vsaveset("GeoLalitude", location.Latitude.ToString());
                        await Vsaveset("GeoLongitude", location.Longitude.ToString());
                        SBLalitude = location.Latitude.ToString();
                        SBLongitude = location.Longitude.ToString();

                    }



                    // Track points go to TrackDatabase.db in the personal folder. CreateTable
                    // creates the GpsLogData table when it is absent and keeps an existing table
                    // and its rows.
                    string pathNet = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                    SQLiteConnection db = new SQLiteConnection(System.IO.Path.Combine(pathNet, "TrackDatabase.db"), true);

                    db.CreateTable<GpsLogData>(); 



                    // GPSList auf 0 zurücksetzen für Import Counter

                    try
                    {
                        // Rows are inserted only when TrackingOn is exactly "1", that is, it
                        // contains "1" and is shorter than 2 characters, so "11" and "10" don't
                        // qualify. A null TrackingOn stores "0" instead.
                        if (_gpsList.Count >= 1)
                        {
                            if (TrackingOn != null)
                            {
                                if (TrackingOn.ToString().Contains("1"))
                                {
                                    if (TrackingOn.ToString().Length < 2)
                                    {
                                        foreach (GpsList entry in _gpsList)
                                        {
                                            GpsLogData LogData = new GpsLogData() { Latitude = entry.Latitude, Longitude = entry.Longitude, Altitude = entry.Altitude, Speed = entry.Speed, Heading = entry.Heading, Date = entry.Date, Time = entry.Time, Valid = entry.Valid };
                                            db.Insert(LogData);
                                        }
                                    }
                                }
                            } else
                            {
                                await Vsaveset("TrackingOn", "0");
                            }


                            // LTMODE runs out on its own: when LTMODETimer holds a non-zero tick
                            // value more than 120 minutes old, LTMODETimer and LTMODE are both
                            // reset to "0". A missing LTMODE also writes "0".
                            if (LTMODE != null)
                            {
                                if (LTMODE.Contains("1"))
                                {
                                    string oldLTMODETick = "0";
                                    string PoldLTMODE = await Vretrieveset("LTMODETimer");
                                    if (PoldLTMODE != null)
                                    {
                                        oldLTMODETick = PoldLTMODE.ToString();
                                    }

                                    if (Convert.ToInt64(oldLTMODETick) != 0)
                                    {
                                        long ticksnow = DateTime.UtcNow.Ticks;
                                        long tickold = Convert.ToInt64(oldLTMODETick);
                                        long ticksresul = ticksnow - tickold;
                                        TimeSpan duration = new TimeSpan(ticksresul);
                                        if (duration.TotalMinutes > 120)
                                        {
                                            await Vsaveset("LTMODETimer", "0");
                                            await Vsaveset("LTMODE", "0");
                                        }
                                    }
                                }
                            } else
                            {
                                await Vsaveset("LTMODE", "0");
                            }
                            
                            // The list is cleared whether or not rows were inserted. If an insert
                            // throws, Clear is skipped and the buffered points stay for the next
                            // fix, after the debug message is sent.
                            _gpsList.Clear();

                        }
                    }
                    catch
                    {
                        await _Azure.CreateServiceBusMSG("LocationService: Exeption on SQL Writing ", "debug");
                    }
                    
                    // Milestone notices use exact row counts of 3000, 5000 and 7000, each with its
                    // own text and all under notification id 2, so a later notice replaces an
                    // earlier one. While the count rests on a milestone, each fix that reaches
                    // this check posts the notice again.
                    if (db.Table<GpsLogData>().Count() == 3000 || db.Table<GpsLogData>().Count() == 5000 || db.Table<GpsLogData>().Count() == 7000)
                    {
                        string msg = "";
                        if (db.Table<GpsLogData>().Count() == 3000)
                        {
                            msg = res.GetString(Resource.String.SR_GeoFence_TrackingInfo);
                        }
                        if (db.Table<GpsLogData>().Count() == 5000)
                        {
                            msg = res.GetString(Resource.String.SR_GeoFence_TrackingInfo2);
                        }
                        if (db.Table<GpsLogData>().Count() == 7000)
                        {
                            msg = res.GetString(Resource.String.SR_GeoFence_TrackingInfo3);
                        }
                        int notifyID = 2;
                        // Notification Settings
                        string name = @"GeoBrokerChannel";
                        string CHANNEL_ID = "Geo_channel_01";

                        Java.Lang.ICharSequence Cname = new Java.Lang.String(name);
                        var nManager = NotificationManager.FromContext(Android.App.Application.Context);
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        {
                            NotificationChannel channelNotification = new NotificationChannel(CHANNEL_ID, Cname, NotificationImportance.High);
                            channelNotification.EnableLights(true);
                            channelNotification.EnableVibration(true);

                            nManager.CreateNotificationChannel(channelNotification);
                            var notification = new Notification.Builder(Android.App.Application.Context, CHANNEL_ID)
                                .SetContentTitle(res.GetString(Resource.String.SR_GeoFence_TrackingInfo_Headline))
                                .SetContentText(msg)
                                .SetSmallIcon(Resource.Drawable.telrivio_geo_add)
                                .SetChannelId(CHANNEL_ID)
                                        .SetColor(((int)Android.Graphics.Color.IndianRed))
                                        .Build();
                            nManager.Notify(notifyID, notification);
                        }
                        else
                        {
                            var notification = new Notification.Builder(Android.App.Application.Context)
                                .SetContentTitle(res.GetString(Resource.String.SR_GeoFence_TrackingInfo_Headline))
                                .SetContentText(msg)
                                .SetSmallIcon(Resource.Drawable.telrivio_geo_add)
                                        .SetColor(((int)Android.Graphics.Color.IndianRed))
                                        .Build();
                            nManager.Notify(notifyID, notification);
                        }
                    }


                    bool isOnline = false;
                    if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                    {
                        isOnline = true;
                    }
                    bool PhoneStateSet = false;
                    string PReadPhoneState = await Vretrieveset("ReadPhoneState");
                    if (PReadPhoneState != null && PReadPhoneState.Contains("1"))
                    {
                        PhoneStateSet = true;
                    }
                    if (PhoneStateSet == true)
                    {
                        if (isOnline == true)
                        {
                            if ((int)Android.OS.Build.VERSION.SdkInt >= 28)
                            {
                                try
                                {
                                    TelephonyManager signalManager = (TelephonyManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.TelephonyService);
                                    int SignalLevel = 2;
                                    if ((int)Android.OS.Build.VERSION.SdkInt >= 28 && (int)Android.OS.Build.VERSION.SdkInt <= 30)
                                    {
                                        SignalLevel = signalManager.SignalStrength.GsmSignalStrength;
                                    }
                                    if ((int)Android.OS.Build.VERSION.SdkInt >= 30)
                                    {
                                        SignalLevel = signalManager.SignalStrength.Level;
                                    }
                                    if (SignalLevel < 3)
                                    {
                                        isOnline = false;
                                    }
                                }
                                catch
                                {
                                }

                                var profiles = Xamarin.Essentials.Connectivity.ConnectionProfiles;
                                if (profiles != null && profiles.Contains(Xamarin.Essentials.ConnectionProfile.WiFi))
                                {
                                    isOnline = true;
                                }
                            }
                        }
                    }
                    db.Close();

                }
                catch (Exception e)
                {

                }
            }
            // Runs after the block above even when GPSEnabled is false or its try block threw, so
            // the helper services go on being checked.
            await CheckDespedencyServices();

            // Receivers registered with LocalBroadcastManager for ActionBroadcast get the fix
            // under ExtraLocation.
            var intent = new Intent(ActionBroadcast);
            intent.PutExtra(ExtraLocation, location);

            LocalBroadcastManager.GetInstance(ApplicationContext).SendBroadcast(intent);


        }

        // Starts the geofence, Bluetooth, binder and Flic2 checks. Each one is async void, so they
        // run at the same time and the true result doesn't wait for any of them.
        public async Task<bool> CheckDespedencyServices()
        {

            bool ServiceStart = StickiOnStart;
            StartGeofenceServices();
            StartBTLEHandler();
            StartServiceBinder();
            StartFlic2Service();

            await Task.Delay(1);
            return true;
        }

        // Starts Flic2StartupService as a foreground service when AllowFineLocation contains "1",
        // Flic2Button holds more than 6 characters and FlicServiceTime is more than 5 minutes old.
        // A missing FlicServiceTime counts as now, giving 0 minutes, so nothing starts while the
        // key is absent.
        public async void StartFlic2Service()
        {
            // Start Flic2 Button Servic
            bool AllowFineLocation = false;
            string PAllowFineLocation = await Vretrieveset("AllowFineLocation");
            if (PAllowFineLocation != null && PAllowFineLocation.ToString().Contains("1"))
            {
                AllowFineLocation = true;
            }

            bool Flic2Registered = false;
            string PFlic2Button = await Vretrieveset("Flic2Button");
            if (PFlic2Button != null && PFlic2Button.Length > 6)
            {
                Flic2Registered = true; 
            }



            if (AllowFineLocation == true)
            {
                if (Flic2Registered == true)
                {
                    string oldFlicTick;
                    string PoldFlicTick = await Vretrieveset("FlicServiceTime");
                    if (PoldFlicTick != null)
                    {
                        oldFlicTick = PoldFlicTick.ToString();
                    }
                    else
                    {
                        oldFlicTick = DateTime.UtcNow.Ticks.ToString();
                    }
                    long ticksnow = DateTime.UtcNow.Ticks;
                    long tickold = Convert.ToInt64(oldFlicTick);
                    long ticksresul = ticksnow - tickold;
                    TimeSpan duration = new TimeSpan(ticksresul);
                    double durationMinutes = duration.TotalMinutes;
                    if (durationMinutes > 5)
                    {
                        var work = new Intent(Android.App.Application.Context, typeof(Flic2StartupService));
                        // Started again like at boot; a running service only gets OnStartCommand.
                        Android.App.Application.Context.StartForegroundService(work);
                    }
                }
            }
        }

        // Set by StartLocationUpdates from the LocationManager's provider states.
        private bool IsGpsEnabled;
        private bool IsNetworkEnabled;
        private int wakelockcount;
        private System.Timers.Timer _timer;

        private BluetoothConnectionHandler _connectionHandler;

        // Counts calls in the static ILocCounter. When the count passes 10000 it goes back to 0
        // and a dependency check runs before the count continues.
        public async void OnLocationChanged(Android.Locations.Location location)
        {
            if (ILocCounter > 10000)
            {
                ILocCounter = 0;
                LocationUpdate2020 LU = new LocationUpdate2020();
                await LU.CheckDespedencyServices();
            }
            ILocCounter = ILocCounter + 1;

        }

        public async void StartServiceBinder()
        {
            string oldSBSTick;
            string PoldSBSTick = await Vretrieveset("SBSTick");
            if (PoldSBSTick != null)
            {
                oldSBSTick = PoldSBSTick.ToString();
            }
            else
            {
                oldSBSTick = DateTime.UtcNow.Ticks.ToString();
            }
            long ticksnow = DateTime.UtcNow.Ticks;
            long tickold = Convert.ToInt64(oldSBSTick);
            long ticksresul = ticksnow - tickold;
            TimeSpan duration = new TimeSpan(ticksresul);
            double durationMinutes = duration.TotalMinutes;
        }
        // Acts only when BTDeviceActive contains "1". If BTSTimer is more than 2 minutes old,
        // BluetoothConnectionHandler is started. Otherwise, including when BTSTimer is missing and
        // counts as now, scanning is stopped through a new BlueToothDeviceManager.
        public async void StartBTLEHandler()
        {
            bool BTDeviceActive = false;
            string PBTDeviceActive = await Vretrieveset("BTDeviceActive");
            if (PBTDeviceActive != null && PBTDeviceActive.Contains("1"))
            {
                BTDeviceActive = true;
            }

            if (BTDeviceActive == true)
            {

                string oldBTSTick;
                string PoldBTSTick = await Vretrieveset("BTSTimer");
                if (PoldBTSTick != null)
                {
                    oldBTSTick = PoldBTSTick.ToString();
                }
                else
                {
                    oldBTSTick = DateTime.UtcNow.Ticks.ToString();
                }
                long ticksnow = DateTime.UtcNow.Ticks;
                long tickold = Convert.ToInt64(oldBTSTick);
                long ticksresul = ticksnow - tickold;
                TimeSpan duration = new TimeSpan(ticksresul);
                double durationMinutes = duration.TotalMinutes;

                if (durationMinutes > 2)
                { 
                // BTLE Background Service
                Intent BTBInitIntent = new Intent(Android.App.Application.Context, typeof(BluetoothConnectionHandler));        
                Android.App.Application.Context.StartService(BTBInitIntent);
            }
                else
                {

                    BlueToothDeviceManager BTDev2 = new BlueToothDeviceManager();
                    BTDev2.StopScan();
                }
            }
        }

            // Refreshes GeoFenceAktiv, TrackingOn, DeviceID and GeoSearchMe from preferences only
            // while SRRestRead is true, then clears it so that later calls use the cached fields.
            // When GeoFenceAktiv contains "1", the age of GFSTick decides what happens. Over 2
            // minutes, it starts GeofenceTransitionsIntentService and schedules its job. From just
            // over 1 minute to 2 minutes, or when the direct start failed, it sends a restart
            // broadcast instead.
            public async void StartGeofenceServices()
        {
            // Service GeoFenceTransitionsIntentService

            bool IStart = true;

            if (SRRestRead)
            {

                string PGeoFenceAktiv = await Vretrieveset("GeoFenceAktiv");
                if (PGeoFenceAktiv != null)
                {
                    GeoFenceAktiv = PGeoFenceAktiv.ToString();
                }
                else
                {
                    GeoFenceAktiv = "0";
                }

                string PTrackingOn = await Vretrieveset("TrackingOn");
                if (PTrackingOn != null)
                {
                    TrackingOn = PTrackingOn.ToString();
                }
                else
                {
                    TrackingOn = "0";
                }



                string PDeviceID = await Vretrieveset("DeviceID");
                if (PDeviceID != null)
                {
                    DeviceID = PDeviceID.ToString();
                }

                string PGeoSearchMe = await Vretrieveset("GeoSearchMe");
                if (PGeoSearchMe != null)
                {
                    GeoSearchMe = PGeoSearchMe.ToString();
                }
                else
                {
                    GeoSearchMe = "0";
                }


                SRRestRead = false;
            }

            if (GeoFenceAktiv.Contains("1"))
            {
                
                string oldGFSTick;
                string PoldGFSTick = await Vretrieveset("GFSTick");
                if (PoldGFSTick != null)
                {
                    oldGFSTick = PoldGFSTick.ToString();
                }
                else
                {
                    // A missing GFSTick counts as now, giving 0 minutes, so neither the start nor
                    // the broadcast happens.
                    oldGFSTick = DateTime.UtcNow.Ticks.ToString();
                }
                long ticksnow = DateTime.UtcNow.Ticks;
                long tickold = Convert.ToInt64(oldGFSTick);
                long ticksresul = ticksnow - tickold;
                TimeSpan duration = new TimeSpan(ticksresul);
                double durationMinutes = duration.TotalMinutes;
                // Minuten nach denen die Dienste kontrolliert werden
                int servicecheck = 2;
                if (durationMinutes > servicecheck)
                {




                    if (IStart)
                    {
                     
                        try
                        {
                            Intent GFIntentService = new Intent(Android.App.Application.Context, typeof(AlvaVel.BackHelpers.GeofenceTransitionsIntentService));
                            Android.App.Application.Context.StartService(GFIntentService);
                            IStart = false;
                        }
                        catch
                        {

                        }
                        // Start GeoFenceTransitionsIntentService as Job
                        try
                        {

                            // The job is scheduled only when no job with the same id is pending.
                            // Below API 24 GetPendingJob is not used and the job is scheduled each
                            // time. The job persists across reboots, waits at least 300000 ms (5
                            // minutes), must run within 900000 ms (15 minutes) and retries with a
                            // linear 30-second backoff.
                            JobScheduler geotaskScheduler = (JobScheduler)GetSystemService(Context.JobSchedulerService);
                            JobInfo geoChecktask;
                            if ((int)Android.OS.Build.VERSION.SdkInt >= 24) { geoChecktask = geotaskScheduler.GetPendingJob(376972); } else { geoChecktask = null; }
                            if (geoChecktask == null)
                            {
                                var geoserviceName = new ComponentName(this, Java.Lang.Class.FromType(typeof(AlvaVel.BackHelpers.GeofenceTransitionsIntentService)));
                                JobInfo geojobInfo = new JobInfo.Builder(376972, geoserviceName)
                                .SetPersisted(true)
                                .SetBackoffCriteria(30000, BackoffPolicy.Linear)
                                .SetMinimumLatency(300000)
                                .SetOverrideDeadline(900000)
                                .Build();
                                geotaskScheduler.Schedule(geojobInfo);
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // Restart BroadCastServices if not success wtih jobservices
                if (durationMinutes > 1 && IStart)
                {
                    // IStart still being true means the direct start failed or was not tried.
                    // Example: a GFSTick 1.5 minutes old skips the start because it is not over 2
                    // minutes, but it passes this test, so the restart broadcast goes out.
                    var intent = new Intent("eu.telrivio.AlvaVel.RestartGeofenceService");
                    SendBroadcast(intent);
                }
            }
        }

        public double ConvertToDouble(string InputString)
        {

            if (InputString.Length == 0) { return 0; }

            bool sep = false;
            if (InputString.Contains(".") || InputString.Contains(","))
            {
                sep = true;
            }

            var original = Convert.ToDouble(InputString);
            var coma = Convert.ToDouble(InputString.Replace(".", ","));
            var dot = Convert.ToDouble(InputString.Replace(",", "."));


            if (original.ToString().Contains(InputString))
            {
                return Convert.ToDouble(InputString);
            }
            if (coma.ToString().Contains(InputString))
            {
                return Convert.ToDouble(InputString);
            }
            if (dot.ToString().Contains(InputString))
            {
                return Convert.ToDouble(InputString);
            }
            if (sep == true)
            {
                if (original.ToString().Contains(".") || original.ToString().Contains(","))
                {
                    return original;
                }
            }

            if (sep == true)
            {
                if (coma.ToString().Contains(".") || coma.ToString().Contains(","))
                {
                    return coma;
                }
            }

            if (sep == true)
            {
                if (dot.ToString().Contains(".") || dot.ToString().Contains(","))
                {
                    return dot;
                }
            }

            return System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator == "," ? coma : dot;
        }

        // Gives the minutes between a UTC tick value and now. The difference is taken at once, and
        // only the TotalMinutes step runs in Task.Run. A tick value in the future gives a negative
        // result, which OnNewLocation treats as not yet due.
        public Task<double> TickToMinutes(long Ticks)
        {
            long ticksnow = DateTime.UtcNow.Ticks;
            long tickold = Ticks;
            long ticksresul = ticksnow - tickold;
            TimeSpan duration = new TimeSpan(ticksresul);
            return Task.Run(() =>
            {
                double durationMinutes = duration.TotalMinutes;
                return durationMinutes;
            });

        }

        // When GeoFenceSet exists and SRRestRead is true, it reloads every geofence field and then
        // clears SRRestRead. Missing keys get defaults: radii 100, 500 and 100, an empty GeoMSGID
        // and a fixed German-language AlertSMSText. When GeoFenceSet exists but SRRestRead is
        // false, the cached fields are kept. When GeoFenceSet is missing, every geofence field
        // including the coordinates becomes "0" and SRRestRead is left unchanged.
        public async Task<bool> ReadGeofenceSettings()
        {
            string PGeoFenceSet = await Vretrieveset("GeoFenceSet");
            // Read Shared Preferences
            var res = Resources;
            if (PGeoFenceSet != null)
            {
                if (SRRestRead == true)
                {

                    string PGeoFenceSetInner = await Vretrieveset("GeoFenceSet");
                    if (PGeoFenceSetInner != null)
                    {
                        GeoFenceSet = PGeoFenceSetInner.ToString();
                    }
                    else
                    {
                        GeoFenceSet = "0";
                    }

                    string PGeoFenceAktiv = await Vretrieveset("GeoFenceAktiv");
                    if (PGeoFenceAktiv != null)
                    {
                        GeoFenceAktiv = PGeoFenceAktiv.ToString();
                    }
                    else
                    {
                        GeoFenceAktiv = "0";
                    }

                    string PGeoFenceSMS = await Vretrieveset("GeoFenceSMS");
                    if (PGeoFenceSMS != null)
                    {
                        GeoFenceSMS = PGeoFenceSMS.ToString();
                    }
                    else
                    {
                        GeoFenceSMS = "0";
                    }
                    string PGeoFenceToast = await Vretrieveset("GeoFenceToast");
                    if (PGeoFenceToast != null)
                    {
                        GeoFenceToast = PGeoFenceToast.ToString();
                    }
                    else
                    {
                        GeoFenceToast = "0";
                    }


                    string PGeoFenceLali1 = await Vretrieveset("GeoFenceLali1");
                    if (PGeoFenceLali1 != null)
                    {
                        GeoFenceLali1 = PGeoFenceLali1.ToString();
                    }
                    else
                    {
                        GeoFenceLali1 = "34.761347";
                    }

                    string PGeoFenceLong1 = await Vretrieveset("GeoFenceLong1");
                    if (PGeoFenceLong1 != null)
                    {
                        GeoFenceLong1 = PGeoFenceLong1.ToString();
                    }
                    else
                    {
                        GeoFenceLong1 = "-40.973976";
                    }

                    string PGeoFenceR1 = await Vretrieveset("GeoFenceR1");
                    if (PGeoFenceR1 != null)
                    {
                        GeoFenceR1 = PGeoFenceR1.ToString();
                    }
                    else
                    {
                        GeoFenceR1 = "100";
                    }

                    string PGeoFenceR2 = await Vretrieveset("GeoFenceR2");
                    if (PGeoFenceR2 != null)
                    {
                        GeoFenceR2 = PGeoFenceR2.ToString();
                    }
                    else
                    {
                        GeoFenceR2 = "500";
                    }

                    string PGeoFenceR3 = await Vretrieveset("GeoFenceR3");
                    if (PGeoFenceR3 != null)
                    {
                        GeoFenceR3 = PGeoFenceR3.ToString();
                    }
                    else
                    {
                        GeoFenceR3 = "100";
                    }

                    string PGeoMSGID = await Vretrieveset("GeoMSGID");
                    if (PGeoMSGID != null)
                    {
                        GeoMSGID = PGeoMSGID.ToString();
                    }
                    else
                    {
                        GeoMSGID = "";
                    }

                    string PAlertSMSText = await Vretrieveset("AlertSMSText");
                    if (PAlertSMSText != null)
                    {
                        AlertSMSText = PAlertSMSText.ToString();
                    }
                    else
                    {
                        AlertSMSText = "Jemand sucht Hilfe - Bitte kontaktieren sie den Absender.";
                    }

                    string PDeviceID = await Vretrieveset("DeviceID");
                    if (PDeviceID != null)
                    {
                        DeviceID = PDeviceID.ToString();
                    }

                    SRRestRead = false;
                }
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

            return true;
        }

        private void GetLastLocation()
        {
            try
            {
                FusedLocationClient.LastLocation.AddOnCompleteListener(new GetLastLocationOnCompleteListener2020
                {
                    Service = this
                });
            }
            catch (Java.Lang.SecurityException securityException)
            {
                Log.Error(Tag, "Lost location permission." + securityException);
            }
        }

        /// <summary>
        ///     Create Location .
        /// </summary>
        private void CreateLocationRequest()
        {
            // Builds a new high-accuracy request from the static intervals and sets LocInit, which
            // PowerReduce, PowerFallBack and OnNewLocation check before they touch
            // LocationRequest.
            LocationRequest = new LocationRequest();

            LocationRequest.SetInterval(UpdateIntervalInMilliseconds);

            LocationRequest.SetFastestInterval(FastestUpdateIntervalInMilliseconds);

            LocationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
            LocInit = true;

        }

        // Switches the shared request to 1800000 ms (30 minutes), a fastest interval of 900000 ms
        // (15 minutes) and no-power priority. Under that priority the client passes on only fixes
        // that other apps have requested. The static interval properties are left alone, so
        // PowerFallBack can restore them. Before CreateLocationRequest has run it returns false
        // and changes nothing.
        public async Task<bool> PowerReduce()
        {
            return await Task.Run(() => {
                if (LocInit == true)
                {
                    long _UpdateIntervalInMilliseconds = 1800000;
                    long _FastestUpdateIntervalInMilliseconds = 900000;
                    LocationRequest.SetInterval(_UpdateIntervalInMilliseconds);
                    LocationRequest.SetFastestInterval(_FastestUpdateIntervalInMilliseconds);
                    LocationRequest.SetPriority(LocationRequest.PriorityNoPower);
                    LowPowerEnabled = true;
                    return true;
                } else
                {
                    return false;
                }
                

            });
        }

        // Puts back the intervals held in UpdateIntervalInMilliseconds and
        // FastestUpdateIntervalInMilliseconds with high accuracy and clears LowPowerEnabled. Like
        // PowerReduce, it only edits the request object; CheckPowerState passes it to the client
        // again.
        public async Task<bool> PowerFallBack()
        {
            return await Task.Run(() => {
                if (LocInit == true)
                {
                    LocationRequest.SetInterval(UpdateIntervalInMilliseconds);
                    LocationRequest.SetFastestInterval(FastestUpdateIntervalInMilliseconds);
                    LocationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
                    LowPowerEnabled = false;
                    return true;
                }
                else
                {
                    return false;
                }
               

            });
        }

        /// <summary>
        ///     Removes location updates from the FusedLocationApi.
        /// </summary>
        public void RemoveLocationUpdates()
        {
            Log.Info(Tag, "Removing location updates");
            try
            {
                // StopSelf follows the removal inside the try, so a SecurityException during
                // removal leaves the service running.
                FusedLocationClient.RemoveLocationUpdates(LocationCallback);
                StopSelf();
            }
            catch (Java.Lang.SecurityException securityException)
            {
                Log.Error(Tag, "Lost location permission. Could not remove updates. " + securityException);
            }
        }

        /// <summary>
        ///     Requests location updates from the FusedLocationApi.
        /// </summary>
        public void RequestLocationUpdates()
        {
            Log.Info(Tag, "Requesting location updates");

            // Does nothing before OnCreate has created the fused client. It passes the current
            // LocationRequest with the same LocationCallback, which is how CheckPowerState applies
            // a change of profile.
            if (FusedLocationClient != null)
            {
                try
                {
                    FusedLocationClient.RequestLocationUpdates(LocationRequest,
                        LocationCallback, Looper.MyLooper());
                }
                catch (Java.Lang.SecurityException securityException)
                {
                    Log.Error(Tag, "Lost location permission. Could not request updates. " + securityException);
                }
                catch
                {

                }
            }
        }

        // Writes one string into the NEUSP preferences on a worker thread, and thisLock lets only
        // one write run at a time within this instance. Apply queues the write, then Commit writes
        // it synchronously before the method returns true.
        public async Task<bool> Vsaveset(string VarName, string value)
        {
            return await Task.Run(() =>
            {
                lock (thisLock)
                {
                    var prefs = Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                    var prefEditor = prefs.Edit();
                    prefEditor.PutString(VarName, value);
                    prefEditor.Apply();
                    prefEditor.Commit();
                    prefEditor.Dispose();
                    return true;
                }
            });
        }

        // Returns the stored string, or null when the key is absent. Callers rely on that null to
        // choose defaults.
        public async Task<string> Vretrieveset(string VarName)
        {
            return await Task.Run(() =>
            {
                var prefs = Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                String result = prefs.GetString(VarName, null);
                return result;
            });
        }

        private object thisLock = new object();

        // Great-circle distance by the spherical law of cosines. The central angle is turned into
        // degrees, then multiplied by 60 nautical miles per degree, 1.1515 statute miles per
        // nautical mile and 1.609344 km per mile. Example: two points one degree of latitude apart
        // on the same meridian give an angle of 1 degree, about 111.19 km.
        public static double GetDistanceBetweenTwoPoints(
                        double latitude1,
                        double longitude1,
                        double latitude2,
                        double longitude2)
        {
            var longitude = longitude1 - longitude2;
            var distance = Math.Acos(Math.Sin(ConvertDecimalDegreesToRadians(latitude1)) *
                      Math.Sin(ConvertDecimalDegreesToRadians(latitude2)) +
                      Math.Cos(ConvertDecimalDegreesToRadians(latitude1)) *
                      Math.Cos(ConvertDecimalDegreesToRadians(latitude2)) *
                      Math.Cos(ConvertDecimalDegreesToRadians(longitude)));
            return ConvertRadiansToDecimalDegrees(distance) * 60 * 1.1515 * 1.609344;
        }

        private static double ConvertDecimalDegreesToRadians(double degree)
        {
            return (degree * Math.PI / 180.0);
        }
        private static double ConvertRadiansToDecimalDegrees(double radian)
        {
            return radian / Math.PI * 180.0;
        }


        // Holds the distinct distances between fixes until OnNewLocation has collected two of
        // them.
        private List<double> distanceList = new List<double>();


        // Called when a client binds again after OnUnbind returned true. It removes the foreground
        // notification and clears ChangingConfiguration.
        public override void OnRebind(Intent intent)
        {
            Log.Info(Tag, "in onRebind()");
            StopForeground(true);
            ChangingConfiguration = false;
            base.OnRebind(intent);
        }

        // When the last client unbinds, it rebuilds the ongoing notification with the
        // SR_BGTracking2 text under id 10 and calls StartForeground, so the service stays in the
        // foreground without clients. It then calls BoundSMSReceiver. Returning true makes the
        // system call OnRebind when a client binds again.
        public override bool OnUnbind(Intent intent)
        {
            Log.Info(Tag, "Last client unbound from service");


            int notifyID = 10;
            // Notification Settings
            string name = @"ServiceChannel";
            string CHANNEL_ID = "Service_channel_01";
            Java.Lang.ICharSequence Cname = new Java.Lang.String(name);

            // Getting Activity
            var res = Application.Context.Resources;
            Intent notificationIntent = new Intent(this, typeof(MainActivity));
            notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
            PendingIntent BuildpendingIntent = PendingIntent.GetActivity(this, 0, notificationIntent, PendingIntentFlags.UpdateCurrent);

            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                notification = new Notification.Builder(Android.App.Application.Context, CHANNEL_ID)
               .SetSmallIcon(Resource.Drawable.ic_location)
               .SetContentTitle(Resources.GetString(Resource.String.app_name))
               .SetContentText(res.GetString(Resource.String.SR_BGTracking2))
               .SetContentIntent(BuildpendingIntent)
               .SetChannelId(CHANNEL_ID)
               .SetCategory(Notification.CategorySystem)
               .SetOngoing(true)
               .Build();
            }
            else
            {
                notification = new Notification.Builder(Android.App.Application.Context)
               .SetSmallIcon(Resource.Drawable.ic_location)
               .SetContentTitle(Resources.GetString(Resource.String.app_name))
               .SetContentText(res.GetString(Resource.String.SR_BGTracking2))
               .SetContentIntent(BuildpendingIntent)
               .SetCategory(Notification.CategorySystem)
               .SetOngoing(true)
               .Build();

            }
            NotificationManager notificationManager = NotificationManager.FromContext(Android.App.Application.Context);

            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                NotificationChannel channelNotification = new NotificationChannel(CHANNEL_ID, Cname, NotificationImportance.High);
                channelNotification.EnableLights(true);
                channelNotification.EnableVibration(true);

                notificationManager.CreateNotificationChannel(channelNotification);
            }

            StartForeground(notifyID, notification);
            EVMERIOAzureServices LU01 = new EVMERIOAzureServices();
            LU01.CreateServiceBusMSG("OnCreate called in the Location Update Service", "debug");

            BoundSMSReceiver();
            return true;

        }
        public async void BoundSMSReceiver()
        {
            // Register SMS Receiver when running service
            bool SMSLicense = false;
            bool SMSReceiver = false;

            string PSMSReceiver = await Vretrieveset("SMSReceiver");
            if (PSMSReceiver != null && PSMSReceiver.Contains("1"))
            {
                SMSReceiver = true;
            }

            if (SMSReceiver == true && SMSLicense == true && SMSStartetByLocation==false)
            {

                if (ContextCompat.CheckSelfPermission(
                        this,
                        Android.Manifest.Permission.ReceiveSms) == Android.Content.PM.Permission.Granted
                  )
                {


                    IntentFilter SMSReceivefilter = new IntentFilter();
                    AlvaVel.Services.SMSBroadcastReceiver SMSReceiver2Ignore = new AlvaVel.Services.SMSBroadcastReceiver();
                    // we have to unregister otherwise onreceive will be called freqently
                    try
                    {
                        UnregisterReceiver(SMSReceiver2Ignore);
                    }
                    catch
                    {

                    }
                    RegisterReceiver(SMSReceiver2Ignore, new IntentFilter("android.provider.Telephony.SMS_RECEIVED"));

                }
            }

        }

        /// <summary>
        ///     Called by the system when the service is no longer in use. I.e.,: when all clients have
        ///     unbound.
        /// </summary>
        public override async void OnDestroy()
        {
            // Handler removes callbacks and messages, in other word our location updates
            try {

                // Each teardown step has its own try, so a null ServiceHandler or
                // FusedLocationClient, as when OnCreate never reached them, doesn't stop the steps
                // after it.
                ServiceHandler.RemoveCallbacksAndMessages(null);
            } catch
            {

            }

            try
            {
                FusedLocationClient.RemoveLocationUpdates(LocationCallback);
            }
            catch
            {
            }
            // ReleaseReceiver ignores null, so receivers that were never set are passed over, and
            // the fields are cleared afterwards.
            ReleaseReceiver(screenReceiver);
            ReleaseReceiver(powerReceiver);
            ReleaseReceiver(smsReceiver);
            screenReceiver = null;
            powerReceiver = null;
            smsReceiver = null;

            bool AutoRestart = false;
            string Aar = await Vretrieveset("AutoRestart");
            if (Aar != null && Aar.Contains("1"))
            {
                AutoRestart = true;
            }

            string SSStar = await Vretrieveset("GeoAutoRestart");
            if (SSStar != null && SSStar.Contains("1")) { }
            // With AutoRestart containing "1", MainActivity is launched in a new task when the
            // service is destroyed.
            if (AutoRestart == true)
            {

                Intent intentRestart = new Intent(this, typeof(MainActivity));
                intentRestart.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                StartActivity(intentRestart);
            }


            // If the class is not listed among running services, it is started again as a
            // foreground service. Otherwise it is queued through JobIntentService.EnqueueWork with
            // job id 900, and any failure there is swallowed.
            if (IsServiceRunning(typeof(AlvaVel.Common.LocationUpdate2020)) == false)
            {
                Intent locationServiceIntent = new Intent(Android.App.Application.Context, typeof(AlvaVel.Common.LocationUpdate2020));
                Android.App.Application.Context.StartForegroundService(locationServiceIntent);

            } else
            {

                try
                {
                    Intent work = new Intent(Android.App.Application.Context, typeof(AlvaVel.Common.LocationUpdate2020));
                    var serviceName = new ComponentName(Android.App.Application.Context,
                        Java.Lang.Class.FromType(typeof(AlvaVel.Common.LocationUpdate2020)));
                    JobIntentService.EnqueueWork(Android.App.Application.Context, serviceName, 900, work);
                    
                }
                catch
                {


                }
            }

            
        }
        // Used as the log tag and as the name of the handler thread created in OnCreate.
        public string Tag = "LocationUpdate2020";

        // Unregisters a receiver. It ignores null and swallows the exception Android throws when
        // the receiver is not registered.
        private void ReleaseReceiver(BroadcastReceiver receiver)
        {
            if (receiver == null) { return; }
            try
            {
                UnregisterReceiver(receiver);
            }
            catch
            {
            }
        }

        public void OnProviderDisabled(string provider)
        {
            

        }

        public void OnProviderEnabled(string provider)
        {
            


        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
            


        }
    }
}
