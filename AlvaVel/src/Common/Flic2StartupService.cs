/*
 * Runs a sticky foreground service that connects every button known to the Flic2 manager and keeps
 * a "FlicServiceTime" UTC tick stamp refreshed every 240000 ms. Each connected button gets its own
 * Flic2BtnLstn. That listener turns press length into one of three actions: a short sound, a
 * spoken battery report, or an alert. On disconnect it can run a countdown and then an SMS and
 * alarm loop. Fil2ScnListner handles scan results, records the button address and starts the
 * service. The three classes share state only through string values saved and read by key through
 * BTutilitys and through static fields such as ButtonPressed and BluetoothActivity.Flic2Scan.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.App;
using Alvavel.Telrivio.EU.Flic2lib;
using AlvaVel.Common;
using AlvaVel.Fragments;
using AlvaVel.Services;
using Java.Lang;
using PCLStorage;
using Xamarin.Essentials;
using Xamarin.Forms;
using Environment = System.Environment;
using Timer = System.Threading.Timer;

namespace AlvaVel.Common
{
    /// <summary>
    /// BindJobService restricts binding to the system job scheduler. MainActivity enqueues work
    /// to this component under job id 1900; the boot, the location service and Fil2ScnListner
    /// start it.
    /// </summary>
    [Service(Exported = true, Permission = Android.Manifest.Permission.BindJobService, Name = "eu.telrivio.AlvaVel.Common.Flic2StartupService", Enabled = true)]
    [IntentFilter(new System.String[] { "eu.telrivio.AlvaVel.Common.Flic2StartupService" })]

    public class Flic2StartupService : Android.App.Service
    {
        // Built by StartForeGroundNotify and passed to StartForeground; it is rebuilt on each
        // call.
        Notification notification;
        // Looper handler on the background HandlerThread created in OnCreate.
        private Handler ServiceHandler;
        private string Tag = "Flic2Button";
        // True while a scan started by this instance may still be running, so OnCreate stops it
        // before starting another.
        private bool isScanning;
        private IBinder binder;
        private Timer _timer;
        private Intent intent;
        // Heartbeat period used for both the first delay and the repeat period of _timer: 240000
        // ms is four minutes.
        long UpdateIntervalInMilliseconds = 240000;

        // Returning Sticky asks Android to recreate the service after the process is killed, which
        // runs OnCreate again and reconnects the buttons.
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            base.OnStartCommand(intent, flags, startId);
            return StartCommandResult.Sticky;
        }
        // Hands out a new binder wrapping this instance on every bind.
        public override IBinder OnBind(Intent intent)
        {
            binder = new Flic2StartupServiceBinder(this);
            return binder;
        }
        // Android runs OnCreate once per service instance, so later StartForegroundService calls
        // (for example from Fil2ScnListner.OnComplete) reach only OnStartCommand.
        public async override void OnCreate()
        {
            base.OnCreate();
            HandlerThread thread = new HandlerThread(Tag);
            
            BTutilitys _Utils = new BTutilitys();
            
            thread.Start();
            ServiceHandler = new Handler(thread.Looper);
            // Goes to the foreground before the slower setup below; a service started with
            // StartForegroundService must call StartForeground soon after starting.
            StartForeGroundNotify();

            // Button callbacks are given a handler on the main looper, so the listener methods
            // below are scheduled there.
            var manager1 = Flic2Manager.InitAndGetInstance(this, new Handler(Looper.MainLooper));

            if (isScanning)
            {
                Flic2Manager.Instance.StopScan();
                isScanning = false;
            }

            // The scan callback object does its own bookkeeping; a successful result stores the
            // address and starts this service again.
            Flic2Manager.Instance.StartScan(new Fil2ScnListner());

            isScanning = true;
            // Every button the manager already knows is connected and gets its own Flic2BtnLstn,
            // so per-listener fields such as FirstInit and SPCount are kept per button, while the
            // static ButtonPressed is shared.
            foreach (var button in manager1.Buttons) {
                {
                    button.Connect();
                    listenToButtonWithToast(button);
                }
            }
            
            // Saves the start time as UtcNow.Ticks text, in 100-nanosecond units, under the same
            // key the timer later refreshes.
            await _Utils.Vsaveset("FlicServiceTime", DateTime.UtcNow.Ticks.ToString());
            PerformBackgroundWork();

        }
        // Builds the ongoing notification shown while the service runs in the foreground and posts
        // it under id 10. On Android O and later it first registers "Service_channel_01" at high
        // importance, because notifications need a channel there. The tapped notification opens
        // MainActivity.
        private async void  StartForeGroundNotify() 
        {
            new BTutilitys();
            int NId = 10;
            string channelName = "ServiceChannel";
            string CId = "Service_channel_01";

            ICharSequence csName = new Java.Lang.String(channelName);


            // SingleTop with ClearTask opens MainActivity from the notification without stacking
            // it over an existing copy.
            Intent notificationIntent = new Intent(this, typeof(MainActivity));
            notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
            Android.App.PendingIntent contentIntent = PendingIntent.GetActivity(this, 0, notificationIntent, PendingIntentFlags.UpdateCurrent);
            // This channel object only supplies settings for the builder branch; the channel that
            // is actually registered is created again below.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationImportance importance = NotificationImportance.High;
                
                NotificationChannel channel = new NotificationChannel(CId, csName, importance);

                channel.EnableLights(true);
                channel.EnableVibration(true);

                notification = new Notification.Builder((Android.Content.Context)Android.App.Application.Context, CId)
                    .SetSmallIcon(Resource.Drawable.PremiumBlaueSonneScaled)
                    .SetContentTitle(Resources.GetString(Resource.String.AlertHeader))
                    .SetContentText("BlueTooth Button Flic2 gestartet.")
                    .SetContentIntent(contentIntent)
                    .SetChannelId(CId)
                    .SetOngoing(true)
                    .SetAutoCancel(true).Build();

            }
            else
            {
                notification = new Notification.Builder(Android.App.Application.Context)
               .SetSmallIcon(Resource.Drawable.PremiumBlaueSonneScaled)
               .SetContentTitle(Resources.GetString(Resource.String.AlertHeader))
               .SetContentText("BlueTooth Button gestartet.")
               .SetContentIntent(contentIntent)
               .SetOngoing(true)
               .SetAutoCancel(true)
               .Build();

            }

            NotificationManager Nmanager = NotificationManager.FromContext(this);
            // Creating a channel whose id already exists does not replace it, so calling this
            // method again leaves the first channel settings in place.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationImportance importance = NotificationImportance.High;

                NotificationChannel channel = new NotificationChannel(CId, csName, importance);
               
                channel.EnableLights(true);
                channel.EnableVibration(true);
                
                Nmanager.CreateNotificationChannel(channel);
            }

            // Reusing id 10 on later calls (from OnUnbind) replaces the existing foreground
            // notification instead of adding one.
            StartForeground(NId, notification);
        }

        // Each call attaches a fresh listener, so calling it twice for one button would deliver
        // every event twice.
        public void listenToButtonWithToast(Flic2Button button)
        {
            button.AddListener(new Flic2BtnLstn());
        }
              

        // Re-posts the foreground notification when the last client unbinds; returning true makes
        // Android call OnRebind for a later bind.
        public override bool OnUnbind(Intent intent)
        {
            StartForeGroundNotify();
            return true;
        }


        // Reads the saved button address and the AllowFineLocation setting into locals; any stored
        // value containing "0" counts as false.
        public async override void OnDestroy()
        {
            BTutilitys _Utils = new BTutilitys();
            string ButtonMac = await _Utils.Vretrieveset("Flic2Button");
            bool AllowFineLocation = true;
            string AllowFineLocationStr = await _Utils.Vretrieveset("AllowFineLocation");
            if (AllowFineLocationStr != null)
            {
                if (AllowFineLocationStr.ToString().Contains("0")) AllowFineLocation = false;
            }
        }

        // Creates the heartbeat timer on the first call; later calls only restart its schedule, so
        // the timer is never duplicated.
        private async void PerformBackgroundWork()
        {
            if (_timer == null)
            {
                // If the timer wasn't already created, create it and execute the callback at interval.
                _timer = new Timer(new System.Threading.TimerCallback(SetTimeVar), null, UpdateIntervalInMilliseconds, UpdateIntervalInMilliseconds);

            }
            else
            {
                // Otherwise, reset the time between callbacks.
                _timer.Change(UpdateIntervalInMilliseconds, UpdateIntervalInMilliseconds);
            }
        }
        // Timer callback on a thread-pool thread: overwrites "FlicServiceTime" with the current
        // UTC ticks, so while the timer runs the stored value is at most one interval old.
        private async void SetTimeVar(object State)
        {
            BTutilitys _Utils = new BTutilitys();
            await _Utils.Vsaveset("FlicServiceTime", DateTime.UtcNow.Ticks.ToString());
        }

    }
    /// <summary>
    /// Per-button event handler. It shows notifications, tracks press timing through the stored
    /// "BTPress" ticks and runs the disconnect alarm. Its async void overrides return to the
    /// library at the first await, so their remaining steps run later.
    /// </summary>
    public class Flic2BtnLstn : Flic2ButtonListener
    {
        /// <summary>
        /// Tick text of the last press, read back from storage in OnButtonUpOrDown.
        /// </summary>
        private string BTPress = "";
        private string Saybatt = "unbekannt";
        /// <summary>
        /// Number of battery reports given by this listener, shown in each report.
        /// </summary>
        private double SPCount = 0;
        private MediaPlayer player;
        private Timer _timer;
        private double _Counter;
        private bool AlertQuit;
        /// <summary>
        /// Static, so a press started on one button can be finished by an up event handled for
        /// another.
        /// </summary>
        public static bool ButtonPressed { get; set; }
        /// <summary>
        /// Makes the first up/down event after creation reset "BTPress" and block the alert branch;
        /// OnButtonClickOrHold also clears it.
        /// </summary>
        private bool FirstInit = true;
        /// <summary>
        /// Reports the loss and sets "FLB2Connected" to "0". If "BTAntiTheftService" contains "1",
        /// it opens AlertWaiter and polls about every 100 ms until the user stops it, the button
        /// reconnects or the countdown ends. After a timeout it sends SMS and loops an alarm sound.
        /// </summary>
        public async override void OnDisconnect(Flic2Button p0)
        {
            base.OnDisconnect(p0);

            Android.Content.Res.Resources res = Android.App.Application.Context.Resources;

            GattClientObserver _GATUtils = new GattClientObserver();
            BTutilitys _Utils = new BTutilitys();
            _GATUtils.SendNotification(res.GetString(Resource.String.BTconnectionSystemMissing), "R");
            ButtonPressed = false;
            // The wait loops below poll this key; OnConnect sets it back to "1", which ends them.
            await _Utils.Vsaveset("FLB2Connected", "0");
              bool BTAntiTheftService = false;
            string BTAntiTheftServiceStr = await _Utils.Vretrieveset("BTAntiTheftService");

            if (BTAntiTheftServiceStr != null)
            {
                if (BTAntiTheftServiceStr.Contains("1")) BTAntiTheftService = true;
            }


            if (BTAntiTheftService)
            {
                MediaPlayer Mplayer = new MediaPlayer();

                if (Mplayer == null)
                    Mplayer = new MediaPlayer();

                try
                {
                    Android.Content.Res.AssetManager assets = Android.App.Application.Context.Resources.Assets;
                    // Opened before the countdown so the alarm can be played later; a missing
                    // asset throws into the silent catch and no countdown starts.
                    Android.Content.Res.AssetFileDescriptor afd = assets.OpenFd("alert1.wav");
                    if (Mplayer == null)
                    {
                        Mplayer = new MediaPlayer();
                        return;
                    }
                    else
                    {

                        // Cleared first so only a "1" written during this countdown counts as a
                        // stop.
                        await _Utils.Vsaveset("StoppResult", "0");
                        string Osec = await _Utils.Vretrieveset("AppSec");

                        Intent MBserviceStart = new Intent(Android.App.Application.Context, typeof(AlertWaiter));
                        MBserviceStart.PutExtra("Timer", Osec);


                        // Loop passes of 100 ms: "AppSec" seconds times ten plus 40, e.g. "30"
                        // gives 340 passes, roughly 34 s. Convert.ToInt32 returns 0 for null,
                        // giving 40 passes; non-numeric text throws into the catch and ends the
                        // handler.
                        int rNtimer = Convert.ToInt32(Osec) * 10 + 40;
                        await _Utils.Vsaveset("AccuraryWWaiter", Osec);
                        MBserviceStart.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        Android.App.Application.Context.StartActivity(MBserviceStart);


                        bool ALWaitBreak = false;
                        bool ALWaitCusto = false;
                        int N = 0;
                        int NTime = rNtimer;
                        int D2 = 0;

                        // Each pass ends the wait if StoppResult contains "1" (stopped, no alarm)
                        // or once N exceeds NTime (timeout, alarm).
                        do
                        {
                            string Waitresponse = await _Utils.Vretrieveset("StoppResult");
                            if (Waitresponse != null)
                            {
                                if (Waitresponse.Contains("1"))
                                {
                                    ALWaitCusto = true;
                                    ALWaitBreak = true;
                                }
                            }

                            await Task.Delay(100);
                            N++;
                            if (N > NTime) ALWaitBreak = true;
                            string secondsLeftText = "";
                            try
                            {
                                // Seconds left, (NTime - N - 40) / 10 in integer math, e.g. 340
                                // and N = 100 give 20. It is written to "AccuraryWWaiter" for the
                                // countdown display; the last 40 passes yield zero or less.
                                if ((NTime - N - 40) / 10 != D2)
                                    await _Utils.Vsaveset("AccuraryWWaiter", ((NTime - N - 40) / 10).ToString());
                                secondsLeftText = ((NTime - N - 40) / 10).ToString();
                                // A reconnect counts like a user stop: the display is set to "0"
                                // and the alarm is skipped.
                                string ButtonResponse = await _Utils.Vretrieveset("FLB2Connected");
                                if (ButtonResponse != null)
                                {
                                    if (ButtonResponse.Contains("1"))
                                    {
                                        await _Utils.Vsaveset("AccuraryWWaiter", "0");
                                        ALWaitBreak = true;
                                        ALWaitCusto = true;
                                    }

                                }
                            }
                            catch
                            {
                            }
                        }

                        while (ALWaitBreak == false);
                        // Only a timeout reaches here; a stop or a reconnect skips the SMS and the
                        // sound.
                        if (ALWaitCusto == false)
                        {
                            string FullName = "No name set";
                            // A stored name shorter than five characters, or no name at all, is
                            // sent as "NO IDENTIFICATION".
                            var PatNameO = await _Utils.Vretrieveset("PatName");
                            if (PatNameO != null)
                                if (PatNameO.Length < 5)
                                    FullName = "NO IDENTIFICATION";
                                else
                                    FullName = PatNameO;
                            else FullName = "NO IDENTIFICATION";
                            _GATUtils.SendNotification(res.GetString(Resource.String.BTconnectionSystemMissingTrue), "R");
                            string AlertMessageSMS = res.GetString(Resource.String.smsAlertMessage) + " " + FullName;
                            // Loads the alert settings, then waits a second before sending the
                            // first SMS.
                            await _Utils.ReadAlertParameters();
                            await Task.Delay(1000);
                            await _GATUtils.SendRegisteredSMS(AlertMessageSMS);
                            Mplayer.Reset();
                            Mplayer.SetDataSource(afd);
                            Mplayer.Prepare();
                            Mplayer.SetVolume(1.0f, 1.0f);
                            Mplayer.Start();
                            bool MyLooper = false;
                            int TCounter = 0;
                            // Every 5 s the alarm is restarted and "FLB2Connected" is checked. A
                            // reconnect ends the loop. The SMS is sent again at passes 50, 100 and
                            // 150. At pass 200, about 1000 s in, the counter is zeroed before the
                            // last check and the loop ends.
                            do
                            {
                                
                                await Task.Delay(5000);
                                Mplayer.Start();
                                TCounter++;
                                string ButtonResponse = "0";
                                ButtonResponse = await _Utils.Vretrieveset("FLB2Connected");
                                if (ButtonResponse != null)
                                {
                                    if (ButtonResponse.Contains("1"))
                                    {
                                        MyLooper = true;
                                    }
                                }
                                
                                if (TCounter == 200)
                                {
                                    MyLooper = true;
                                    TCounter = 0;
                                }
                                if (TCounter == 50)
                                    await _GATUtils.SendRegisteredSMS(AlertMessageSMS);
                                if (TCounter == 100)
                                    await _GATUtils.SendRegisteredSMS(AlertMessageSMS);
                                if (TCounter == 150)
                                    await _GATUtils.SendRegisteredSMS(AlertMessageSMS);
                                if (TCounter == 200)
                                    await _GATUtils.SendRegisteredSMS(AlertMessageSMS);
                            }
                            while (MyLooper == false);
                        }
                    }

                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// Shows a connected notification and saves the button address and "FLB2Connected" = "1";
        /// the second value is what ends both waiting loops in OnDisconnect.
        /// </summary>
        public async override void OnConnect(Flic2Button p0)
        {
            
            base.OnConnect(p0);

            Android.Content.Res.Resources res = Android.App.Application.Context.Resources;
            BTutilitys _Utils = new BTutilitys();
            GattClientObserver _GATUtils = new GattClientObserver();
            
            _GATUtils.SendNotification(res.GetString(Resource.String.BTFlicConnected), "G");
            
            await _Utils.Vsaveset("Flic2Button", p0.BdAddr);
            await _Utils.Vsaveset("FLB2Connected", "1");

        }

        /// <summary>
        /// Only shows an update notification; the version number is not used.
        /// </summary>
        public override void OnFirmwareVersionUpdated(Flic2Button p0, int p1)
        {
            base.OnFirmwareVersionUpdated(p0, p1);

            Android.Content.Res.Resources res = Android.App.Application.Context.Resources;
            GattClientObserver _GATUtils = new GattClientObserver();

            _GATUtils.SendNotification(res.GetString(Resource.String.BTActiveUpdated), "Y");

        }

        /// <summary>
        /// Shows a communication error notification; both error codes are ignored.
        /// </summary>
        public override void OnFailure(Flic2Button p0, int p1, int p2)
        {
            base.OnFailure(p0, p1, p2);
            Android.Content.Res.Resources res = Android.App.Application.Context.Resources;

            GattClientObserver _GATUtils = new GattClientObserver();
            _GATUtils.SendNotification(res.GetString(Resource.String.BTComError), "R");

        }

        /// <summary>
        /// Clears the saved address by writing an empty string, not by removing the key.
        /// </summary>
        public override async void OnUnpaired(Flic2Button p0)
        {

            base.OnUnpaired(p0);
            Android.Content.Res.Resources res = Android.App.Application.Context.Resources;

            GattClientObserver _GATUtils = new GattClientObserver();
            BTutilitys _Utils = new BTutilitys();

            _GATUtils.SendNotification(res.GetString(Resource.String.BTActivePaired), "R");
            await _Utils.Vsaveset("Flic2Button", "");
        }

        /// <summary>
        /// Clears FirstInit, so a later long press may raise the alert instead of being treated as
        /// the first click.
        /// </summary>
        public override void OnButtonClickOrHold(Flic2Button p0, bool p1, bool p2, long p3, bool p4, bool p5)
        {

            base.OnButtonClickOrHold(p0, p1, p2, p3, p4, p5);
            FirstInit = false;

        }

        /// <summary>
        /// Times each press through the stored "BTPress" ticks. A down event saves the current time
        /// and sets ButtonPressed. The next up event measures the value TickToMinutes returns since
        /// that save: below 0.033 plays a sound, above 0.08 raises the alert, and in between reads
        /// out the battery level.
        /// </summary>
        public async override void OnButtonUpOrDown(Flic2Button p0, bool wasQueued, bool lastQueued, long timestamp, bool isUp, bool isDown)
        {

            base.OnButtonUpOrDown(p0, wasQueued, lastQueued, timestamp, isUp, isDown);
            Android.Content.Res.Resources res = Android.App.Application.Context.Resources;
            GattClientObserver _GATUtils = new GattClientObserver();
            BTutilitys _Utils = new BTutilitys();
            TextToSpeechImplementation Speach = new TextToSpeechImplementation(); ;
            bool RunAlert = false;

            // A first event with FirstInit set leaves RunAlert false, so the first long press only
            // gives the "ignore first click" message.
            if (FirstInit == false)
                RunAlert = true;
            else
                await _Utils.Vsaveset("BTPress", DateTime.UtcNow.Ticks.ToString());
            FirstInit = false;
            // If nothing is stored yet, the current time is saved and used, making the elapsed
            // value near zero.
            string savestr = await _Utils.Vretrieveset("BTPress");
            if (savestr != null)
                BTPress = savestr;
            else
            {
                await _Utils.Vsaveset("BTPress", DateTime.UtcNow.Ticks.ToString());
                BTPress = DateTime.UtcNow.Ticks.ToString();
            }
            // Read before any down event below updates "BTPress". On an up event it therefore
            // measures the time since the matching down.
            double BTMinutes = await _GATUtils.TickToMinutes(Convert.ToInt64(BTPress));
            // Queued events whose timestamp is more than 15000 behind the button's ready timestamp
            // are dropped, after FirstInit has already been cleared.
            if (wasQueued && ((p0.ReadyTimestamp - timestamp) > 15 * 1000))

                return;

            if (isDown)
            {
                await _Utils.Vsaveset("BTPress", DateTime.UtcNow.Ticks.ToString());
                ButtonPressed = true;
            }
            // A press held past 5 cancels ButtonPressed, so none of the up branches below fire.
            if ((isUp) && BTMinutes > 5) ButtonPressed = false;

            // Checked before the 0.08 and 0.033 branches; a value of exactly 0.033 matches none of
            // the three branches.
            if ((isUp) && (ButtonPressed) && BTMinutes < 0.033)
            {
                MediaPlayer player = new MediaPlayer();
                Android.Content.Res.AssetManager assets = Android.App.Application.Context.Assets;
                Android.Content.Res.AssetFileDescriptor afd = assets.OpenFd("bingsound.wav");
                player = new MediaPlayer();

                if (player == null)
                    player = new MediaPlayer();
                else
                {
                    // Fires AlertTimerEvent every 5000 ms with this listener as state; the Timer
                    // object is not kept in a field.
                    new Timer(AlertTimerEvent, this, 5000, 5000);

                    player.Reset();
                    player.SetDataSource(afd);
                    player.Prepare();
                    player.Start();
                }
                ButtonPressed = false;
                return;
            }

            // Tested before the battery branch, so any value above 0.08 (which is also above
            // 0.033) ends here and returns.
            if ((isUp) && (ButtonPressed) && (BTMinutes > 0.08))
            {
                bool SaveGuard = false;
                string savestr1 = await _Utils.Vretrieveset("SaveGuard");
                if (savestr1 != null)
                {
                    if (savestr1.Contains("1")) SaveGuard = true;
                }

                // Notifies and, unless "SaveGuard" contains "1", speaks the alert text, then waits
                // five seconds before SendAlert.
                if (RunAlert == true)
                {
                    _GATUtils.SendNotification(res.GetString(Resource.String.BTAlertDone), "R");
                    
                    if (SaveGuard == false)
                        Speach.Speak(Android.App.Application.Context, res.GetString(Resource.String.BTAlertDoneVal));
                    // The wait happens even when speech is suppressed, so SendAlert always runs
                    // five seconds after the notification.
                    await Task.Delay(5000);
                    _GATUtils.SendAlert();
                }
                else
                {
                    _GATUtils.SendNotification(res.GetString(Resource.String.BTIgnoreFirstClick), "G");
                    if (SaveGuard == false)

                        Speach.Speak(Android.App.Application.Context, res.GetString(Resource.String.BTIgnoreFirstClickVal));
                }
                ButtonPressed = false;
                return;
            }

            // Only values above 0.033 and up to 0.08 reach this battery report.
            if ((isUp) && (ButtonPressed) && (BTMinutes > 0.033))
            {
                // Voltage times 1000 is mapped linearly within each band to a percentage; the
                // bands do not overlap, so at most one assignment applies.
                float mvBttLevel = p0.LastKnownBatteryLevel.Voltage;
                mvBttLevel = mvBttLevel * 1000;
                string color = "G";
                string down = "";
                float newwert = 0;

                if (mvBttLevel >= 3000) { newwert = 100; };

                // E.g. 2950 gives 42 + (50 * 58) / 100 = 71, with color left at "G" and no warning
                // text.
                if (mvBttLevel >= 2900 && mvBttLevel < 3000) { newwert = 42 + ((mvBttLevel - 2900) * 58) / 100; };

                // E.g. 2800 gives 18 + (60 * 24) / 160 = 27 with flag "Y"; the next band, e.g.
                // 2500 giving 8.4, keeps the warning but leaves the flag at "G".
                if (mvBttLevel >= 2740 && mvBttLevel < 2900) { newwert = 18 + ((mvBttLevel - 2740) * 24) / 160; color = "Y"; down = res.GetString(Resource.String.BTLowBall); };

                if (mvBttLevel >= 2440 && mvBttLevel < 2740) { newwert = 6 + ((mvBttLevel - 2440) * 12) / 300; down = res.GetString(Resource.String.BTLowBall); };

                // E.g. 2200 gives 100 * 6 / 340, about 1.76, with flag "R"; float math keeps
                // fractions, so the spoken number may have decimals.
                if (mvBttLevel >= 2100 && mvBttLevel < 2440) { newwert = ((mvBttLevel - 2100) * 6 / 340); color = "R"; down = res.GetString(Resource.String.BTLowMat); };

                if (mvBttLevel < 2100) { newwert = 0; };

                // The same text goes into the notification (with the report count) and into speech
                // (with the low-battery warning, if any).
                Saybatt = newwert.ToString() + " " + res.GetString(Resource.String.BTLowLevelper);
                SPCount++;

                _GATUtils.SendNotification(res.GetString(Resource.String.BTMeasuredVal) + " " + SPCount.ToString() + " " + res.GetString(Resource.String.BTLevelVal) + " " + Saybatt, color);
                Speach.Speak(Android.App.Application.Context, res.GetString(Resource.String.BTLowVal) + Saybatt + " " + down);
                ButtonPressed = false;
            };
        }

        /// <summary>
        /// Timer callback. On calls one to five it restarts the player field's playback unless
        /// AlertQuit is set. From the sixth call it tries to stop _timer and the player and clears
        /// AlertQuit. Each step has its own try so one failure does not skip the next.
        /// </summary>
        private async void AlertTimerEvent(object state) {

            try
            {
                _Counter++;

                if (_Counter > 5)
                {
                    try
                    {
                    _timer.Change(0, 0);
                    }
                    catch
                    {
                    }

                    try
                    {
                        player.Stop();
                        AlertQuit = false;
                    }
                    catch
                    {

                    }

                }
                else
                {
                    try
                    {
                        if (AlertQuit == false)
                            player.Start();


                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
            // Wraps the counter after it passes 10, so a further run of calls starts playback
            // again.
            if (_Counter > 10) _Counter = 0;
           
        }

    }


    /// <summary>
    /// Scan callback for the Flic2 manager. Every result clears BluetoothActivity.Flic2Scan and
    /// tries to hide its progress bar. A successful completion or a discovery saves the button
    /// address, and several callbacks also restamp "BTPress".
    /// </summary>
    public class Fil2ScnListner : Java.Lang.Object, IFlic2ScanCallback
    {
        /// <summary>
        /// Clears the activity's scan flag when the callback object is disposed.
        /// </summary>
        public void Dispose()
        {
            BluetoothActivity.Flic2Scan = false;
        }
        /// <summary>
        /// Restamps "BTPress" first, so the next press timing starts from the end of the scan.
        /// </summary>
        public async void OnComplete(int result, int subCode, Flic2Button button)
        {
  
            BTutilitys _Utils = new BTutilitys();
            await _Utils.Vsaveset("BTPress", DateTime.UtcNow.Ticks.ToString());

            Android.Content.Res.Resources res = Android.App.Application.Context.Resources;
            // Result 0 is handled as success: it starts the service (which connects all known
            // buttons), notifies and stores the address. Any other code only shows a notification.
            if (result == 0)
            {
                Intent intentb = new Intent(Android.App.Application.Context, typeof(Flic2StartupService));
                // Flic2StartupService is a plain service, not a job: it is started and goes to the
                // foreground itself.
                Android.App.Application.Context.StartForegroundService(intentb);
                GattClientObserver _GATUtils = new GattClientObserver();
                _GATUtils.SendNotification(res.GetString(Resource.String.BTOfferpossible), "G");

                // Saved after the service was asked to start, so the service's own startup may run
                // before this value is written.
                await _Utils.Vsaveset("Flic2Button", button.BdAddr);
            }
            else
            {
                GattClientObserver _GATUtils = new GattClientObserver();
                _GATUtils.SendNotification(res.GetString(Resource.String.BTOfferMessage), "G");
            }
            // Exceptions from the activity's static fields are swallowed so the callback completes
            // whether or not that screen can be updated.
            try
            {
                BluetoothActivity.Flic2Scan = false;
                BluetoothActivity.Progressbar.Visibility = Android.Views.ViewStates.Invisible;

            }
            catch
            {

            }

        }

        /// <summary>
        /// Restamps "BTPress" and resets the scan display; the button is not stored here.
        /// </summary>
        public async void OnConnected()
        {
            BTutilitys _Utils = new BTutilitys();
            await _Utils.Vsaveset("BTPress", DateTime.UtcNow.Ticks.ToString());
            try
            {
                BluetoothActivity.Flic2Scan = false;
                BluetoothActivity.Progressbar.Visibility = Android.Views.ViewStates.Invisible;

            }
            catch
            {

            }
        }

        /// <summary>
        /// The discovered address is saved as "Flic2Button" immediately, before pairing completes.
        /// </summary>
        public async void OnDiscovered(string p0)
        {

            GattClientObserver _GATUtils = new GattClientObserver();
            BTutilitys _Utils = new BTutilitys();
            await _Utils.Vsaveset("Flic2Button", p0);
            await _Utils.Vsaveset("BTPress", DateTime.UtcNow.Ticks.ToString());
            try
            {
                BluetoothActivity.Flic2Scan = false;
                BluetoothActivity.Progressbar.Visibility = Android.Views.ViewStates.Invisible;

            }
            catch
            {

            }


        }

        /// <summary>
        /// Only resets the scan display; the already paired button is neither stored nor connected
        /// here.
        /// </summary>
        public void OnDiscoveredAlreadyPairedButton(Flic2Button p0)
        {

            try
            {
                BluetoothActivity.Flic2Scan = false;
                BluetoothActivity.Progressbar.Visibility = Android.Views.ViewStates.Invisible;

            }
            catch
            {

            }
         }
    }
}
