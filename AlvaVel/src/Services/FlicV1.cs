/*
 * Turns button events into an emergency alert chain on Android. OnButtonUpOrDown times each press
 * with tick stamps, which it keeps both in static properties and in the multi-process preferences
 * file "NEUSP" through Vsaveset and Vretrieveset. The length of the hold decides between a counted
 * short press with a green notification and FlicSMSAlert. FlicSMSAlert speaks, posts a red
 * notification and starts SendAlert. SendAlert shows a cancellable countdown, may place a voice
 * call, sends SMS to configured receivers and posts position messages with retries. A "1" under
 * "StoppResult" during the countdown ends SendAlert before anything is sent.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Telephony;
using AlvaVel.Common;
using IO.Telrivo.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using AndroidApp = Android.App.Application;

namespace AlvaVel.Services
{
    /// <summary>
    /// Subscribes to the library's event broadcast with a high priority. Exported = true is needed
    /// so that a broadcast from another app's process can reach this receiver. Each event arrives
    /// through the FlicBroadcastReceiver overrides below.
    /// </summary>
    [IntentFilter(new string[] { "io.flic.FLICLIB_EVENT" }, Priority = 1000)]
    [BroadcastReceiver(Name = "eu.telrivio.AlvaVel.Services.FlicV1", Enabled = true, Exported = true)]
    public class FlicV1 : IO.Telrivo.Lib.FlicBroadcastReceiver
    {
        // Created in SendAlert just before the last known location is requested.
        private Android.Gms.Location.FusedLocationProviderClient fusedLocationProviderClient;
        // Per-instance flag, so it only stops OnRequestAppCredentials from registering twice on
        // the same object. It stays false when SetAppCredentials throws, which lets a later call
        // try again.
        private bool Authenticated = false;
        // Serializes the Vsaveset commits made through this instance. It does not coordinate with
        // other instances or with other processes that share the "NEUSP" file.
        private readonly object thisLock = new object();

        // Only forwards to the base class. Alert decisions are made from press and release timing
        // in OnButtonUpOrDown, not from the library's click classification.
        public override void OnButtonSingleOrDoubleClick(Context context, FlicButton button, bool wasQueued, int timeDiff, bool isSingleClick, bool isDoubleClick)
        {
            base.OnButtonSingleOrDoubleClick(context, button, wasQueued, timeDiff, isSingleClick, isDoubleClick);
        }

        // Tick stamp of the latest button-down seen in this process, stored as
        // DateTime.UtcNow.Ticks text and empty until the first down event. Being static, it is
        // shared by all receiver instances and lost when the process ends. For that reason the
        // release path also reloads it from the "FlicTimeBaseButton" setting.
        private static string v_TimeBaseButton = "";
        public static string TimeBaseButton
        {
            get { return v_TimeBaseButton; }
            set { v_TimeBaseButton = value; }

        }
        // Overwritten with the current tick stamp on every up or down event.
        private static string v_LastTimeBaseButton = "";
        public static string LastTimeBaseButton
        {
            get { return v_LastTimeBaseButton; }
            set { v_LastTimeBaseButton = value; }

        }
        // Running count of short presses in this process, shown in the green notification text.
        // Nothing in this class resets it.
        private static int v_SPCount = 0;
        public static int SPCount
        {
            get { return v_SPCount; }
            set { v_SPCount = value; }
        }

        // Runs once for the press and once for the release. Example: a press at tick T stores T,
        // and a release 2 s later gives a hold of about 0.033 min. That passes the 0.00833 min
        // (0.5 s) floor and the 0.01 min (0.6 s) short-press threshold but not 0.05 min (3 s), so
        // the counter path runs. A 4 s hold calls FlicSMSAlert instead. Being async void, the
        // method is not awaited by its caller.
        public override async void OnButtonUpOrDown(Context context, FlicButton button, bool wasQueued, int timeDiff, bool isUp, bool isDown)
        {
            base.OnButtonUpOrDown(context, button, wasQueued, timeDiff, isUp, isDown);
            var Speach = new TextToSpeechImplementation();
            LastTimeBaseButton = DateTime.UtcNow.Ticks.ToString();
            var res = context.Resources;
            double LastBTMinutes = 0;
            Console.WriteLine("Flic Taster gedrückt.");
            if (isDown)
            {
                // Kept in memory and also persisted under "FlicTimeBaseButton". The release path
                // prefers the persisted copy when it exists.
                TimeBaseButton = DateTime.UtcNow.Ticks.ToString();
                await Vsaveset("FlicTimeBaseButton", DateTime.UtcNow.Ticks.ToString());
            }
            // Empty only when no down event has been seen since the process started. A release
            // without a recorded press is ignored.
            if (TimeBaseButton.Length > 0)
            {
                // On a down event this is almost zero. On the up event it is the hold time,
                // measured from the in-memory press stamp.
                LastBTMinutes = await TickToMinutes(Convert.ToInt64(TimeBaseButton));
                // On the release, "FlicBtnpressed" holds the stamp stored during the matching
                // press, so the check below measures how long the button was held.
                var Lastpress = await Vretrieveset("FlicBtnpressed");
                if (Lastpress != null)
                {
                    // 0.00833 min is about 0.5 s. A shorter hold ends the handler before the
                    // release logic, so quick taps raise nothing. The stamp is still written so
                    // the next comparison starts from it.
                    if (await TickToMinutes(Convert.ToInt64(Lastpress)) < 0.00833)
                    {
                        await Vsaveset("FlicBtnpressed", TimeBaseButton);
                        return;
                    }
                }
                await Vsaveset("FlicBtnpressed", TimeBaseButton);
            }
            else
            {
                return;
            }
            // All evaluation happens on the release; the down event only records its time.
            if (isUp)
            {
                /*
                 * Ein- und Aluswertung erfolgt bei erreichen vom isUP
                 */
                await Task.Delay(new Random().Next(50, 200));
                // After a random pause of 50 to 199 ms (Next excludes its upper bound), "FlicLock"
                // is read and then set to "1". If another handling had already set it, this one
                // skips the evaluation but still clears the lock after 500 ms.
                bool ILock = false;
                var Lockdata = await Vretrieveset("FlicLock");
                if (Lockdata != null)
                {
                    if (Lockdata.Contains("1"))
                    {
                        ILock = true;
                    }
                }
                await Vsaveset("FlicLock", "1");
                if (!ILock)
                {
                    try
                    {
                        var OnAlert = true;
                        // When present, the persisted press stamp replaces the in-memory one, so
                        // TimeCurrent is measured from the press recorded in shared preferences.
                        var timedata = await Vretrieveset("FlicTimeBaseButton");
                        if (timedata != null)
                        {
                            TimeBaseButton = timedata;
                        }
                        // Minutes from the press to now. Example: 3 s is 30,000,000 ticks, which
                        // gives 0.05 min.
                        double TimeCurrent = await TickToMinutes(Convert.ToInt64(TimeBaseButton));
                        // Long hold: more than 0.05 min (3 s). LastBTMinutes > 0.00833 repeats the
                        // half-second floor using the in-memory stamp. FlicSMSAlert is async void
                        // and is not awaited, so it continues in the background. OnAlert = false
                        // keeps the short-press branch from also running.
                        if (TimeCurrent > 0.05 && LastBTMinutes > 0.00833)
                        {
                            FlicSMSAlert();
                            OnAlert = false;
                        }
                        // Short hold: more than 0.01 min (0.6 s) and not already handled as a long
                        // hold. Holds between 0.5 s and 0.6 s pass the early floor but match
                        // neither branch.
                        if (TimeCurrent > 0.01 && OnAlert && LastBTMinutes > 0.00833)
                        {
                            SPCount++;
                            // The text is a resource prefix, the running count and a suffix; for
                            // example, count 3 puts "3" between them. Badge "G" selects the green
                            // icon.
                            SendNotification(res.GetString(Resource.String.RemoteButtonPressed) + SPCount.ToString() + res.GetString(Resource.String.RemoteButtonPressed_space), "G");
                            // A "1" stored under "SaveGuard" silences the spoken prompt, while the
                            // notification and the counter still update.
                            bool SaveGuard = false;
                            var Saveguarddata = await Vretrieveset("SaveGuard");
                            if (Saveguarddata != null)
                            {
                                if (Saveguarddata.Contains("1"))
                                {
                                    SaveGuard = true;
                                }
                            }
                            if (!SaveGuard)
                            {
                                Speach.Speak(AndroidApp.Context, res.GetString(Resource.String.SetAlertCSM));
                            }
                            Console.WriteLine("Flic Taster gedrückt. Counter" + SPCount.ToString());
                        }
                    }
                    catch
                    {
                    }
                }
                // The lock is released after a fixed 500 ms, whether or not this handling did the
                // evaluation.
                await Task.Delay(500);
                await Vsaveset("FlicLock", "0");
            }
        }


        // Posts a yellow status notification when the library reports the button as removed.
        public override void OnButtonRemoved(Context context, FlicButton button)
        {
            base.OnButtonRemoved(context, button);
            var res = context.Resources;
            SendNotification(res.GetString(Resource.String.RemoteButtonDeleted), "Y");
        }

        // Registers the app credentials with FlicManager the first time the library asks this
        // instance. Any exception is swallowed.
        protected override void OnRequestAppCredentials(Context p0)
        {
            try
            {
                if (!Authenticated)
                {
                    FlicManager.SetAppCredentials("YOUR_FLIC_APP_ID", "YOUR_FLIC_APP_SECRET", "YOUR_FLIC_APP_NAME");
                    Authenticated = true;
                }
            }
            catch
            {
            }
        }
        // Long-press path. Unless "SaveGuard" contains "1", it speaks the alert text followed by a
        // stop prompt. It then posts a red notification and starts SendAlert, which is async void
        // and runs without being awaited.
        public async void FlicSMSAlert()
        {
            var res = AndroidApp.Context.Resources;
            bool SaveGuard = false;
            var Saveguarddata = await Vretrieveset("SaveGuard");
            if (Saveguarddata != null)
            {
                if (Saveguarddata.Contains("1"))
                {
                    SaveGuard = true;
                }
            }
            if (!SaveGuard)
            {
                var CSM3 = new TextToSpeechImplementation();
                CSM3.Speak(AndroidApp.Context, res.GetString(Resource.String.AlertSMS) + res.GetString(Resource.String.pleasestop));
            }
            SendNotification(res.GetString(Resource.String.AlertSMS), "R");
            SendAlert();
        }

        // Posts or replaces the status notification while holding a wake lock. BadageControl picks
        // the icon: "G", "Y" and "R" are tested in that order with Contains, so the last match
        // wins. For example, "GR" gives the red icon. Any other string keeps the default eu_logo.
        public void SendNotification(string notificationDetails, string BadageControl)
        {
            var powerManager = (PowerManager)(AndroidApp.Context.GetSystemService(AndroidApp.PowerService));
            // WakeLockFlags.Full keeps the screen and CPU on while the notification is built and
            // posted. The lock is released and disposed at the end of this method.
            var wakeLock = powerManager.NewWakeLock(WakeLockFlags.Full, "NotificationTask");
            var res = AndroidApp.Context.Resources;
            wakeLock.Acquire();
            // A fixed ID means every call replaces the previous status notification instead of
            // adding another one.
            var msgNotificationID = 3;
            // Instantiate the builder and set notification elements:
            var Notificationname = "BT-Alert";
            var channelId = "Alert_channel_01";
            var Snotification_name = new Java.Lang.String(Notificationname);
            var ColorR = System.Drawing.Color.Green;
            var resourceId = Resource.Drawable.eu_logo;
            var ColorG = System.Drawing.Color.FromArgb(0, 255, 0); //green
            if (BadageControl.Contains("G"))
            {
                ColorR = System.Drawing.Color.Green;
                resourceId = Resource.Drawable.a0009_eu;
                ColorG = System.Drawing.Color.FromArgb(0, 255, 0); //green
            }
            if (BadageControl.Contains("Y"))
            {
                ColorR = System.Drawing.Color.Yellow;
                resourceId = Resource.Drawable.a0011_eu;
                ColorG = System.Drawing.Color.FromArgb(255, 255, 0);
            }
            if (BadageControl.Contains("R"))
            {
                ColorR = System.Drawing.Color.Red;
                resourceId = Resource.Drawable.a0010_eu;
                ColorG = System.Drawing.Color.FromArgb(255, 0, 0); ;
            }


            // Tapping the notification opens AlertButton as a new task, clearing anything above an
            // existing instance. OneShot lets the PendingIntent fire only once.
            var msgIntent = new Intent(AndroidApp.Context, typeof(AlertButton));
            msgIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
            var msgPendingIntent = PendingIntent.GetActivity(AndroidApp.Context, 0, msgIntent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent);
            // From Android 8.0 (API 26) a channel must exist before Notify. Creating a channel
            // again with an existing ID does not add a second one.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                var msgNotificationChannel = new NotificationChannel(channelId, Snotification_name, NotificationImportance.High);
                msgNotificationChannel.EnableVibration(false);
                msgNotificationChannel.EnableLights(true);
                msgNotificationChannel.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });

                var builder1 = new Notification.Builder(AndroidApp.Context, channelId)
                    .SetContentTitle(res.GetString(Resource.String.button_trigger))
                    .SetContentText(notificationDetails)
                    .SetContentIntent(msgPendingIntent)
                    .SetSmallIcon(resourceId)
                    .SetChannelId(channelId)
                    .SetCategory(Notification.CategoryStatus)
                    .SetAutoCancel(true);
                var msgNotification1 = builder1.Build();

                var msgNotificationManager1 = NotificationManager.FromContext(AndroidApp.Context);
                msgNotificationManager1.CreateNotificationChannel(msgNotificationChannel);
                msgNotificationManager1.Notify(msgNotificationID, msgNotification1);
            }
            else
            {
                var builder = new Notification.Builder(AndroidApp.Context)
                 .SetContentTitle(res.GetString(Resource.String.button_trigger))
                 .SetContentText(notificationDetails)
                 .SetContentIntent(msgPendingIntent)
                 .SetSmallIcon(resourceId)
                 .SetCategory(Notification.CategoryStatus)
                 .SetAutoCancel(true);
                var msgNotification = builder.Build();

                var msgNotificationManager = NotificationManager.FromContext(AndroidApp.Context);
                msgNotificationManager.Notify(msgNotificationID, msgNotification);
            }
            wakeLock.Release();
            wakeLock.Dispose();
        }

        // Converts the time since a tick stamp into minutes. The difference is taken when the
        // method is called, and Task.Run only hands back the value already computed. Example: a
        // stamp 6,000,000 ticks old (0.6 s at 100 ns per tick) gives 0.01. A stamp in the future
        // gives a negative result.
        public Task<double> TickToMinutes(long Ticks)
        {
            var Start = DateTime.UtcNow.Ticks;
            var Againordone = Start - Ticks;
            TimeSpan duration = new TimeSpan(Againordone);
            return Task.Run(() =>
             {
                 return duration.TotalMinutes;
             });

        }


        // Writes one string setting to the "NEUSP" preferences file, opened in multi-process mode,
        // and commits it synchronously under thisLock. Nothing is awaited, so the write finishes
        // before the method returns, and the result is always true.
        public async Task<bool> Vsaveset(string VarName, string value)
        {
            lock (thisLock)
            {
                var Context = Android.App.Application.Context;
                var pref = Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                var prefEditor = pref.Edit();
                prefEditor.PutString(VarName, value);
                prefEditor.Commit();
            }
            return true;
        }
        // Reads one string from the same "NEUSP" file and returns null when the key was never
        // written. The 1 ms delay only makes the method yield; the value has already been read.
        public async Task<String> Vretrieveset(string VarName)
        {
            var pref = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
            var somePref = pref.GetString(VarName, null);
            await Task.Delay(1);
            return somePref;
        }

        // Full alarm sequence, started by FlicSMSAlert without awaiting. Order: arm a countdown of
        // "BlueSec" seconds through AlertWaiter, poll "StoppResult" for cancellation, optionally
        // place a voice call, and send SMS to receivers flagged by "ENPol", "ENFeu" and "ENHel".
        // It then sends the registered SMS text, posts three position messages with retries and
        // shows a result toast.
        public async void SendAlert()
        {
            var res = AndroidApp.Context.Resources;
            // BTutilitys has its own Vsaveset and Vretrieveset. This method uses those, not the
            // ones defined in this class.
            var _utilitys = new BTutilitys();
            bool PermNotSet1 = false;

            String test;
            String test1;
            var rNtimer = 0;
            // The countdown length in seconds is read and also stored under "AccuraryWWaiter". The
            // polling loop below keeps rewriting that setting with the seconds left.
            var rTimer = await _utilitys.Vretrieveset("BlueSec");
            await _utilitys.Vsaveset("AccuraryWWaiter", rTimer);
            var notificationIntent = new Intent(AndroidApp.Context, typeof(AlertWaiter));
            // Android 10 (API 29) and later get notifications with a stop action, and the waiter
            // is launched through a PendingIntent. Older versions start AlertWaiter directly.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
            {
                string name = "SMSAlertChannel";
                var PWCHANNEL_ID = "SMS_Channel_00";
                Java.Lang.ICharSequence Snotification_name = new Java.Lang.String(name);
                int notifyID = 0;
                int requestCode = 2;
                var EXTRA_ACTION_REPLY = "extra_action_reply";
                var REQUEST_CODE = "request_code";

                // Clearing "StoppResult" before the countdown means only a stop made during this
                // alert can cancel it.
                await _utilitys.Vsaveset("StoppResult", "0");
                notificationIntent.PutExtra("Timer", rTimer);
                // Number of 100 ms polls: ten per second plus 40 extra. Example: "30" gives 340,
                // so the wait lasts about 34 s. Convert.ToInt32 turns a null string into 0.
                rNtimer = (Convert.ToInt32(rTimer) * 10) + 40;

                /************************************************************ AlertWaiter *********************************************/
                //This flag means Doesn't create new instance, if exist intance received this int by new intent.
                notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
                // Request code 0 with UpdateCurrent means a later call reuses this PendingIntent
                // and refreshes its "Timer" extra.
                var waiterPendingIntent = PendingIntent.GetActivity(AndroidApp.Context, 0, notificationIntent, PendingIntentFlags.UpdateCurrent);
                var ReplyLabel = res.GetString(Resource.String.stop);
                /*** Custom notification Button to stop ***/
                var replyIntentStop = new Intent(AndroidApp.Context, typeof(WearAlertBroker))
                    .AddFlags(ActivityFlags.IncludeStoppedPackages)
                    .PutExtra(REQUEST_CODE, requestCode);

                // The stop action goes to the WearAlertBroker service with request code 2, which
                // is also passed as the "request_code" extra.
                var sendIntentStop = PendingIntent.GetService(AndroidApp.Context, requestCode, replyIntentStop, PendingIntentFlags.UpdateCurrent);

                new RemoteInput.Builder(EXTRA_ACTION_REPLY)
               .SetLabel(ReplyLabel)
               .Build();

                var replyActionTest = new Notification.Action.Builder(Resource.Drawable.press, res.GetString(Resource.String.stop), sendIntentStop)
                    .Build();
                // The stop action is attached only through the wearable extender, so it appears on
                // a paired watch rather than as a phone action button.
                var wearableExtender1 = new Notification.WearableExtender()
                    .AddAction(replyActionTest);
                wearableExtender1.SetHintContentIntentLaunchesActivity(true);
                var msgNotificationManager = NotificationManager.FromContext(AndroidApp.Context);
                // Ongoing alarm-category notification; tapping it opens AlertWaiter.
                var msgNotification = new Notification.Builder(AndroidApp.Context, PWCHANNEL_ID)
                    .SetSmallIcon(Resource.Drawable.a0011_eu)
                    .SetContentTitle(res.GetString(Resource.String.Alert_banner))
                    .SetContentText(res.GetString(Resource.String.Alert_banner_mem))
                    .SetChannelId(PWCHANNEL_ID)
                    .SetContentIntent(waiterPendingIntent)
                    .SetCategory(Android.App.Notification.CategoryAlarm)
                    .Extend(wearableExtender1)
                    .SetAutoCancel(true)
                    .SetOngoing(true)
                    .Build();
                var msgNotificationChannel = new NotificationChannel(PWCHANNEL_ID, Snotification_name, NotificationImportance.High);
                msgNotificationChannel.EnableLights(true);
                msgNotificationChannel.EnableVibration(true);
                msgNotificationManager.CreateNotificationChannel(msgNotificationChannel);
                msgNotificationManager.Notify(notifyID, msgNotification);
                // Fires the waiter PendingIntent at once, so AlertWaiter opens without a tap.
                waiterPendingIntent.Send(AndroidApp.Context, 0, notificationIntent);


                string name1 = "WearAlertChannel";
                var CHANNEL_ID = "Wear_Channel_00";
                Java.Lang.ICharSequence notification_name = new Java.Lang.String(name1);
                var colorG = Android.Graphics.Color.Rgb(0, 255, 0); //green
                var celltriggeredtext = res.GetString(Resource.String.CellSMSOutText);
                var resourceId = Resource.Drawable.a0011_eu;
                var colorY = Android.Graphics.Color.Yellow;


                var notificationChannel = new NotificationChannel(CHANNEL_ID, notification_name, NotificationImportance.High);
                notificationChannel.EnableVibration(false);
                notificationChannel.LightColor = (int)colorG;
                notificationChannel.EnableLights(true);
                notificationChannel.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });

                var notification = new Notification.Builder(AndroidApp.Context, CHANNEL_ID)
                    .SetContentTitle(res.GetString(Resource.String.WearText))
                    .SetContentText(celltriggeredtext)
                    .SetSmallIcon(resourceId)
                    .SetChannelId(CHANNEL_ID)
                    .SetCategory(Notification.CategoryStatus)
                    .SetAutoCancel(true)
                    .SetColor((int)colorY)
                    .Extend(wearableExtender1)
                    .Build();
                var notificationManager = NotificationManager.FromContext(AndroidApp.Context);
                notificationManager.CreateNotificationChannel(notificationChannel);
                // Posting with notifyID 0 again replaces the alarm notification from the first
                // channel with this one.
                notificationManager.Notify(notifyID, notification);
            }
            else
            {
                try
                {

                    // On versions before Android 10, the setting is cleared and "BlueSec" is read
                    // again before AlertWaiter starts. If anything here throws, rNtimer stays 0
                    // and the wait loop ends after its first 100 ms poll.
                    await _utilitys.Vsaveset("StoppResult", "0");
                    rTimer = await _utilitys.Vretrieveset("BlueSec");
                    var intent = new Intent(AndroidApp.Context, typeof(AlertWaiter));
                    intent.PutExtra("Timer", rTimer);
                    rNtimer = (Convert.ToInt32(rTimer) * 10) + 40;
                    intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                    AndroidApp.Context.StartActivity(intent);

                }
                catch
                {
                }
            }

            // Polls every 100 ms until the alert is stopped or N passes NTime. (NTime - N - 40) /
            // 10 gives the whole seconds left before the 40 extra polls. Example with NTime 340: N
            // 100 gives 20, N 300 gives 0, and N 341 gives -4 by truncation. The loop ends there
            // because 341 > 340.
            bool ALWaitBreak = false;
            bool ALWaitCusto = false;
            int N = 0;
            int NTime = rNtimer;
            test = "";
            int Dtime2 = 0;
            do
            {
                // A "1" under "StoppResult" marks the alert as cancelled and ends the loop on this
                // pass.
                test1 = await _utilitys.Vretrieveset("StoppResult");
                if (test1 != null)
                {
                    if (test1.Contains("1"))
                    {
                        ALWaitCusto = true;
                        ALWaitBreak = true;
                    }
                }
                await Task.Delay(100);
                N++;
                if (N > NTime)
                {
                    ALWaitBreak = true;
                }

                try
                {
                    // Dtime2 stays 0, so "AccuraryWWaiter" is rewritten on every pass where the
                    // seconds left are nonzero.
                    if (((NTime - N-40) / 10) != Dtime2)
                    {
                        var test3x = (NTime - N-40) / 10;
                        await _utilitys.Vsaveset("AccuraryWWaiter", test3x.ToString());
                    }
                    var test3 = (NTime - N-40) / 10;
                    test = test3.ToString();
                    notificationIntent.PutExtra("Timer", test);
                }
                catch
                {
                }


            } while (ALWaitBreak == false);

            // The alert was cancelled during the countdown, so no call, SMS or position message is
            // sent.
            if (ALWaitCusto == true)
            {
                return;
            }

            // A call is placed only when "toggleVoiceButton" contains "1" and "VoiceButton" holds
            // more than one character.
            var VoiceEnabled = false;
            var VoiceNumber = "";
            var VoiceNumberdata = await _utilitys.Vretrieveset("VoiceButton");
            if (VoiceNumberdata != null)
            {
                test = (VoiceNumberdata).ToString();
                VoiceNumber = (test).ToString();
            }
            var VoiceEnableddata = await _utilitys.Vretrieveset("toggleVoiceButton");
            if (VoiceEnableddata != null)
            {
                if (VoiceEnableddata.Contains("1"))
                {
                    VoiceEnabled = true;
                }
            }
            if (VoiceEnabled && VoiceNumber.Length > 1)
            {
                var num = VoiceNumber;
                var EXTRA_ACTION_REPLY = "extra_action_reply";
                var REQUEST_CODE = "request_code";
                try
                {

                    // From Android 10, the number goes to the CallerServiceIntent service as the
                    // "CallNumber" extra. A full-screen alarm notification announces it, and its
                    // stop action targets WearAlert.
                    if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
                    {
                        int requestCode = 2;
                        // Messanger Alert-Aufruf mit PendingIntent.Send()
                        var intent = new Intent(AndroidApp.Context, typeof(BackHelpers.CallerServiceIntent));
                        intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        // Messanger Alert-Aufruf mit PendingIntent.Send() End
                        intent.AddFlags(ActivityFlags.IncludeStoppedPackages);
                        intent.PutExtra("CallNumber", num);
                        intent.PutExtra(REQUEST_CODE, requestCode);
                        var ReplyLabel = res.GetString(Resource.String.stopreceiving);
                        var replyIntentStop = new Intent(AndroidApp.Context, typeof(BackHelpers.WearAlert))
                                                                           .AddFlags(ActivityFlags.IncludeStoppedPackages)
                                                                           .PutExtra(REQUEST_CODE, requestCode);
                        var sendIntentStop = PendingIntent.GetService(AndroidApp.Context, requestCode, replyIntentStop, PendingIntentFlags.UpdateCurrent);
                        new RemoteInput.Builder(EXTRA_ACTION_REPLY)
                            .SetLabel(ReplyLabel)
                            .Build();
                        var replyActionTest = new Notification.Action.Builder(Resource.Drawable.press, res.GetString(Resource.String.stopreceiving), sendIntentStop)
                            .Build();
                        var wearableExtender2 = new Notification.WearableExtender()
                            .AddAction(replyActionTest);
                        // Always true here, because this branch already requires API 29.
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
                        {
                            wearableExtender2.SetHintContentIntentLaunchesActivity(true);
                        }
                        var msgNotificationManager = NotificationManager.FromContext(AndroidApp.Context);
                        // Uses the same request code 2 as the stop action but targets a different
                        // service, so the two PendingIntents stay distinct.
                        var sendIntent = PendingIntent.GetService(AndroidApp.Context, requestCode, intent, PendingIntentFlags.UpdateCurrent);
                        var msgNotificationID = 0;
                        var PWCHANNEL_ID = "PhoneChannel";
                        Java.Lang.ICharSequence name = new Java.Lang.String(PWCHANNEL_ID);
                        var VC_Channel = "VC_Channel_01";
                        NotificationChannel msgNotificationChannel1 = new NotificationChannel(VC_Channel, name, NotificationImportance.High);
                        msgNotificationChannel1.EnableLights(true);
                        msgNotificationChannel1.EnableVibration(true);
                        msgNotificationManager.CreateNotificationChannel(msgNotificationChannel1);

                        var msgNotification = new Notification.Builder(AndroidApp.Context, VC_Channel)
                            .SetContentTitle(res.GetString(Resource.String.sendphonecall))
                            .SetContentText(res.GetString(Resource.String.sendphonecall_process))
                            .SetCategory(Android.App.Notification.CategoryAlarm)
                            .SetFullScreenIntent(sendIntent, true)
                            .SetContentIntent(sendIntent)
                            .SetColorized(true)
                            .SetColor((int)Android.Graphics.Color.Yellow)
                            .SetAutoCancel(true)
                            .SetSmallIcon(Resource.Drawable.a0011_eu)
                            .Extend(wearableExtender2)
                            .SetChannelId(VC_Channel).Build();

                        // The channel is created a second time with the same ID, which still
                        // leaves a single channel.
                        NotificationChannel msgNotificationChannel = new NotificationChannel(VC_Channel, name, NotificationImportance.High);
                        msgNotificationChannel.EnableLights(true);
                        msgNotificationChannel.EnableVibration(true);
                        msgNotificationManager.CreateNotificationChannel(msgNotificationChannel);
                        msgNotificationManager.Notify(msgNotificationID, msgNotification);
                        // The service intent is both sent through the PendingIntent and started
                        // directly with StartService.
                        sendIntent.Send(AndroidApp.Context, 0, intent);
                        Android.App.Application.Context.StartService(intent);
                        try
                        {
                            // Switches audio to in-call mode with the speakerphone on. After 1 s
                            // it turns the speaker on again if it was reset. Audio errors are
                            // ignored.
                            var audioManager = (AudioManager)AndroidApp.Context.GetSystemService(Context.AudioService);
                            audioManager.Mode = Mode.InCall;
                            audioManager.SpeakerphoneOn = true;
                            audioManager.MicrophoneMute = false;
                            await Task.Delay(1000);
                            if (audioManager.SpeakerphoneOn != true)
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
                        // Before Android 10 the call starts directly with ACTION_CALL on a tel:
                        // URI. A failure, such as a missing call permission, is swallowed by the
                        // outer catch.
                        var intent = new Intent(Intent.ActionCall);
                        intent.SetData(Android.Net.Uri.Parse("tel:" + num));
                        intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        AndroidApp.Context.StartActivity(intent);
                        try
                        {
                            var audioManager = (AudioManager)AndroidApp.Context.GetSystemService(Context.AudioService);
                            audioManager.Mode = Mode.InCall;
                            audioManager.SpeakerphoneOn = true;
                            audioManager.MicrophoneMute = false;
                            await Task.Delay(1000);
                            if (audioManager.SpeakerphoneOn != true)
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

            // Resets "StoppResult" once the countdown and the call step are over.
            await _utilitys.Vsaveset("StoppResult", "0");

            // PermNotSet1 is true when SEND_SMS is granted. Both SMS steps below require it.
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(AndroidApp.Context, Android.Manifest.Permission.SendSms) == Android.Content.PM.Permission.Granted)
            {
                PermNotSet1 = true;
            }

            //Send SMS

            double myAltitude = 0;
            double myLalitude = 0;
            double myLongitude = 0;

            // ALState keeps the current AlertActive value. Without fine location the flag is
            // forced true, so position messages still go out with zero coordinates, and it is
            // restored at the very end.
            bool ALState = VariablenPublic.AlertActive;
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(AndroidApp.Context, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
            {
                // This method only ever sets the flag to true; it never sets it back to false.
                VariablenPublic.AllowFineLocation = true;
            }
            if (VariablenPublic.AllowFineLocation == true)
            {
                try
                {
                    // Get last location. 
                    fusedLocationProviderClient = Android.Gms.Location.LocationServices.GetFusedLocationProviderClient(AndroidApp.Context);
                    // Uses the last known fix without requesting a new one. A null result leaves
                    // all three coordinates at 0, and a failure leaves them at their starting
                    // value of 0.
                    var location = await fusedLocationProviderClient.GetLastLocationAsync();
                    if (location == null)
                    {
                        myAltitude = 0;
                        myLalitude = 0;
                        myLongitude = 0;
                    }
                    else
                    {
                        myAltitude = location.Altitude;
                        myLalitude = location.Latitude;
                        myLongitude = location.Longitude;
                    }
                }
                catch
                {
                }
            }
            else
            {
                myAltitude = 0;
                myLalitude = 0;
                myLongitude = 0;
                VariablenPublic.AlertActive = true;
            }

            // Direct SMS to the receivers stored under "PolizeiSMS", "FeuerwehrSMS" and "HelpSMS".
            // Several locals serve as plain holders here: REQUEST_CODE carries the "PatStatus"
            // text, EXTRA_ACTION_REPLY the "PatName" text, and PWCHANNEL_ID the message body.
            if (AlvaVel.Common.VariablenPublic.AllowFineLocation == true && PermNotSet1)
            {
                var REQUEST_CODE = "keine Angabe/not set";
                var EXTRA_ACTION_REPLY = "keine Angabe/not set";
                test = "Vom Sender nicht angegeben./No Information from sender.";
                var ReceiverID = "";
                var ReceiverID1 = "";
                var EmplID = "";
                var PWCHANNEL_ID = "";
                var EmplStr = "";
                var requestCode = 0;
                var notifyID = 0;
                int ENHel = 0;
                bool AllowENPol = false;
                bool AllowENFeu = false;
                bool AllowENHel = false;

                var RettID = await _utilitys.Vretrieveset("PolizeiSMS");
                if (RettID != null)
                {
                    ReceiverID = (RettID).ToString();
                }
                var RettID1 = await _utilitys.Vretrieveset("FeuerwehrSMS");
                if (RettID1 != null)
                {
                    ReceiverID1 = (RettID1).ToString();
                }
                var RettID2 = await _utilitys.Vretrieveset("HelpSMS");
                if (RettID2 != null)
                {
                    EmplID = (RettID2).ToString();
                }
                var Patstatus = await _utilitys.Vretrieveset("PatStatus");
                if (Patstatus != null)
                {
                    REQUEST_CODE = (Patstatus).ToString();
                }
                else
                {
                    // A missing value is stored as "n/a" for later runs, while this message keeps
                    // its built-in fallback text.
                    await _utilitys.Vsaveset("PatStatus", "n/a");
                }
                var Patname = await _utilitys.Vretrieveset("PatName");
                if (Patname != null)
                {
                    EXTRA_ACTION_REPLY = (Patname).ToString();
                }
                else
                {
                    await _utilitys.Vsaveset("PatName", "n/a");
                }




                // Each "EN..." setting is reduced by taking away 4 and then 2 where possible, and
                // the receiver is allowed only if exactly 1 remains. For 0 to 7 this tests the
                // lowest bit: 5 and 3 reduce to 1 and are allowed, while 6 reduces to 0 and is
                // not. Values of 8 or more leave more than 1 and never allow. A missing setting
                // counts as 0.
                requestCode = 0;
                var ENPol = await _utilitys.Vretrieveset("ENPol");
                if (ENPol != null)
                {
                    requestCode = Convert.ToInt32((ENPol).ToString());
                }
                if (requestCode - 4 >= 0)
                {
                    requestCode = requestCode - 4;
                }
                if (requestCode - 2 >= 0)
                {
                    requestCode = requestCode - 2;
                }
                if (requestCode - 1 == 0)
                {
                    AllowENPol = true;
                }
                notifyID = 0;
                var ENFeu = await _utilitys.Vretrieveset("ENFeu");
                if (ENFeu != null)
                {
                    notifyID = Convert.ToInt32((ENFeu).ToString());
                }
                if (notifyID - 4 >= 0)
                {
                    notifyID = notifyID - 4;
                }
                if (notifyID - 2 >= 0)
                {
                    notifyID = notifyID - 2;
                }
                if (notifyID - 1 == 0)
                {
                    AllowENFeu = true;
                }
                ENHel = 0;
                var ENHel1 = await _utilitys.Vretrieveset("ENHel");
                if (ENHel1 != null)
                {
                    ENHel = Convert.ToInt32((ENHel1).ToString());
                }
                if (ENHel - 4 >= 0)
                {
                    ENHel = ENHel - 4;
                }
                if (ENHel - 2 >= 0)
                {
                    ENHel = ENHel - 2;
                }
                if (ENHel - 1 == 0)
                {
                    AllowENHel = true;
                }
                PWCHANNEL_ID = "";
                var CountryCode = "unknown";
                try
                {
                    // Reverse Geocoding
                    var placemark = (await Xamarin.Essentials.Geocoding.GetPlacemarksAsync(myLalitude, myLongitude))?.FirstOrDefault();

                    EmplStr = placemark.Thoroughfare + " " + placemark.SubThoroughfare + "\n" +
                    placemark.PostalCode + " " + placemark.Locality + " (" + placemark.SubLocality + ")\n(" + placemark.CountryCode + ") " + placemark.CountryName;

                    CountryCode = placemark.CountryCode;
                }
                catch
                {
                    EmplStr = AndroidApp.Context.Resources.GetString(Resource.String.GPSOff) + "\n";
                }

                // The body is built only when the country code contains "DE" or "de". For any
                // other code, including "unknown", it stays empty and none of the three SMS below
                // are sent.
                if (CountryCode.Contains("DE") || CountryCode.Contains("de"))
                {
                    test = AndroidApp.Context.Resources.GetString(Resource.String.onThisPosition);

                    // Body order: intro, position heading and address, status, patient name,
                    // requested status, then the altitude right after SubmitDoneText, followed by
                    // latitude and longitude.
                    PWCHANNEL_ID = res.GetString(Resource.String.PhoneText) + "\n"
                                    + test + "\n"
                                    + res.GetString(Resource.String.Location) + "\n"
                                    + EmplStr + "\n"
                                    + res.GetString(Resource.String.Status) + "\n"
                                    + res.GetString(Resource.String.StatusText) + "\n"
                                    + res.GetString(Resource.String.Patient) + "\n"
                                    + EXTRA_ACTION_REPLY + "\n \n"
                                    + res.GetString(Resource.String.StatusRequest) + "\n"
                                    + REQUEST_CODE + "\n \n"
                                    + res.GetString(Resource.String.SubmitDone) + "\n"
                                    + res.GetString(Resource.String.SubmitDoneText)
                                    + myAltitude.ToString() + "\n"
                                    + "Latitude : " + myLalitude.ToString() + "\n"
                                    + "Longitude : " + myLongitude.ToString();
                }

                // The receiver number is read again just before sending. DivideMessage splits a
                // long body into parts, and SendMultipartTextMessage sends them as one multipart
                // SMS with no sent or delivery callbacks.
                if (AllowENPol && PWCHANNEL_ID.Length > 0)
                {
                    ReceiverID = null;
                    RettID = await _utilitys.Vretrieveset("PolizeiSMS");
                    if (RettID != null)
                    {
                        ReceiverID = (RettID).ToString();
                    }
                    if (ReceiverID != null)
                    {
                        SmsManager manager = SmsManager.Default;
                        IList<string> parts = manager.DivideMessage(PWCHANNEL_ID);
                        manager.SendMultipartTextMessage(ReceiverID, null,
                                    parts, null, null);
                    }
                    ReceiverID = null;
                }

                if (AllowENFeu && PWCHANNEL_ID.Length > 0)
                {
                    ReceiverID = null;
                    RettID = await _utilitys.Vretrieveset("FeuerwehrSMS");
                    if (RettID != null)
                    {
                        ReceiverID = (RettID).ToString();
                    }
                    if (ReceiverID != null)
                    {
                        SmsManager manager = SmsManager.Default;
                        IList<string> parts = manager.DivideMessage(PWCHANNEL_ID);
                        manager.SendMultipartTextMessage(ReceiverID, null,
                                    parts, null, null);
                    }
                    ReceiverID = null;
                }
                if (AllowENHel && PWCHANNEL_ID.Length > 0)
                {
                    ReceiverID = null;
                    RettID = await _utilitys.Vretrieveset("HelpSMS");
                    if (RettID != null)
                    {
                        ReceiverID = (RettID).ToString();
                    }
                    if (ReceiverID != null)
                    {
                        SmsManager manager = SmsManager.Default;
                        IList<string> parts = manager.DivideMessage(PWCHANNEL_ID);
                        manager.SendMultipartTextMessage(ReceiverID, null,
                                    parts, null, null);
                    }
                }
            }

            //Send SMS End
            //Send Location
            var _Azure = new BW0AzureServices();
            // Alert parameters are loaded through BTutilitys. DeviceID and GeoSearchMe start from
            // VariablenPublic but are then replaced by the stored settings, or by "0" when a
            // setting is missing.
            await _utilitys.ReadAlertParameters();
            string DeviceID = VariablenPublic.DeviceHardwareID;
            string GeoSearchMe = VariablenPublic.GeoSearchMe;
            string GeoMSGID = "";
            string Entfernung = "0";
            var GMSGID = await _utilitys.Vretrieveset("GeoMSGID");
            if (GMSGID != null)
            {
                GeoMSGID = (GMSGID).ToString();
            }
            var Entfernungdata = await _utilitys.Vretrieveset("Entfernung");
            if (Entfernungdata != null)
            {
                Entfernung = (Entfernungdata).ToString();
            }
            var DID = await _utilitys.Vretrieveset("DeviceID");
            if (DID != null)
            {
                DeviceID = (DID).ToString();
            }
            else
            {
                DeviceID = "0";
            }
            var GSM = await _utilitys.Vretrieveset("GeoSearchMe");
            if (GSM != null)
            {
                GeoSearchMe = (GSM).ToString();
            }
            else
            {
                GeoSearchMe = "0";
            }
            var GetValue1 = await _utilitys.Vretrieveset("DualSIM");
            if (GetValue1 != null)
            {
                var DualSim = GetValue1.Contains("1");
            }

            // The registered-contact SMS goes out only when AlertActive is set and SEND_SMS is
            // granted. AlertSendPos adds the coordinates twice, first as labelled lines and then
            // as a compact "lat:lon" line. AlertSendID adds the hardware ID.
            if (VariablenPublic.AlertActive && PermNotSet1)
            {
                var smsMessage = AlvaVel.Common.VariablenPublic.AlertSMSText;
                smsMessage += "\r\n";
                if (AlvaVel.Common.VariablenPublic.AlertSendPos)
                {
                    smsMessage += "Lalitude : " + myLalitude.ToString() + "\r\n" +
                                                "Longitude : " + myLongitude.ToString() + "\r\n" +
                                                 "Altitude : " + myAltitude.ToString() + "\r\n";
                    smsMessage += "\r\n\r\n" + myLalitude.ToString() + ":" + myLongitude.ToString() + "\r\n\r\n";
                }
                if (AlvaVel.Common.VariablenPublic.AlertSendID)
                {
                    smsMessage += "Geräte-ID : " + AlvaVel.Common.VariablenPublic.DeviceHardwareID + "\r\n\r\n";
                }
                await SendRegisteredSMS(smsMessage);
            }
            // Three position messages go out in sequence, each retried. On failure it waits 10 s
            // and tries again, for at most 10 attempts, so a send that keeps failing waits about
            // 100 s. The first success sets ENHel to 10 and ends that loop. The Allow flags are
            // reused here as success flags.
            if (AlvaVel.Common.VariablenPublic.AlertActive)
            {
                int ENHel = 0;
                bool AllowENHel = false;
                bool AllowENFeu = false;
                bool AllowENPol = false;
                do
                {
                    // Colon-separated payload of prefix, device ID, latitude, longitude and
                    // GeoSearchMe, sent with the "emergency" label. The second message uses
                    // "geo1".
                    AllowENFeu = await _Azure.CreateServiceBusMSG("APOSITION:" + (DeviceID).ToString() + ":" + myLalitude.ToString() + ":" + myLongitude.ToString() + ":" + (GeoSearchMe).ToString(), "emergency");
                    if (AllowENFeu == false && ENHel < 10)
                    {
                        await Task.Delay(10000);
                        ENHel++;
                    }
                    else
                    ENHel = 10;
                } while (ENHel < 10);
                ENHel = 0;
                await Task.Delay(1000);
                do
                {
                    AllowENPol = await _Azure.CreateServiceBusMSG("POSITION:" + (DeviceID).ToString() + ":" + myLalitude.ToString() + ":" + myLongitude.ToString() + ":" + (GeoSearchMe).ToString(), "geo1");
                    if (AllowENPol == false && ENHel < 10)
                    {
                        await Task.Delay(10000);
                        ENHel++;
                    }
                    else
                        ENHel = 10;
                } while (ENHel < 10);
                ENHel = 0;
                do
                {
                    // Third message: a raw notification carrying GeoMSGID, the alert SMS text, the
                    // stored distance and the hardware ID.
                    AllowENHel = await _Azure.SendRawNotificationAsync("NOTIFY:" + GeoMSGID + ":ALARM AUSGELÖST ! .." + AlvaVel.Common.VariablenPublic.AlertSMSText + ":" + Entfernung + ":" + AlvaVel.Common.VariablenPublic.DeviceHardwareID);
                    if (AllowENHel == false && ENHel < 10)
                    {
                        await Task.Delay(10000);
                        ENHel++;
                    }
                    else
                        ENHel = 10;
                } while (ENHel < 10);

                // If any of the three sends still failed after its retries, an error toast appears
                // after 3.5 s; otherwise a success toast is shown.
                if (AllowENHel == false || AllowENFeu == false || AllowENPol == false)
                {
                    await Task.Delay(3500);
                    Android.Widget.Toast.MakeText(AndroidApp.Context, res.GetString(Resource.String.AlertTransferError), Android.Widget.ToastLength.Long).Show();
                }
                else
                try
                {
                    Android.Widget.Toast.MakeText(AndroidApp.Context, res.GetString(Resource.String.AlertTransfer), Android.Widget.ToastLength.Long).Show();
                }
                catch
                {
                }
            }
            else
            {
                // With AlertActive false, no position messages are sent and only this toast
                // appears.
                try
                {
                    Android.Widget.Toast.MakeText(AndroidApp.Context, res.GetString(Resource.String.EGeoMsg), Android.Widget.ToastLength.Long).Show();
                }
                catch
                {
                }
            }
            //Send Location End

            await Task.Delay(5000);
            // After a 5 s pause, AlertActive is restored only when fine location was unavailable,
            // undoing the override made before the location lookup.
            if (!AlvaVel.Common.VariablenPublic.AllowFineLocation)
            { AlvaVel.Common.VariablenPublic.AlertActive = ALState; }
        }
        // Sends the message to up to five registered numbers. Number 1 is required: when AlertSMS1
        // is null or empty, it speaks the Register_SMS1 text and returns false without sending.
        // Numbers 2 to 5 are skipped when empty. The result is true once number 1 is set, whatever
        // the individual sends did.
        public async Task<bool> SendRegisteredSMS(string Message)
        {
            var _utilitys = new BTutilitys();

            var SIMno1 = 0;
            var res = AndroidApp.Context.Resources;
            string stest = "";
            if (VariablenPublic.AlertSMS1 == "" || VariablenPublic.AlertSMS1 == null)
            {
                var speechTTS = new TextToSpeechImplementation();
                var SMS1 = res.GetString(Resource.String.Register_SMS1);
                var SMS2 = res.GetString(Resource.String.Register_SMS1);
                stest = res.GetString(Resource.String.Register_SMS1);
                speechTTS.Speak(AndroidApp.Context, stest);
                return false;
            }
            else
            {
                // A "1" in the "SMS1SIM" setting selects the second SIM for number 1. The same
                // pattern repeats below for numbers 2 to 5 with their own settings.
                var twilio = await _utilitys.Vretrieveset("SMS1SIM");
                if (twilio != null && twilio.Contains("1"))
                {
                    SIMno1 = 1;
                }
                else { SIMno1 = 0; }
                await SendSMS(VariablenPublic.AlertSMS1, Message, SIMno1);
                if (VariablenPublic.AlertSMS2 != "" && VariablenPublic.AlertSMS2 != null)
                {
                    var twilio1 = await _utilitys.Vretrieveset("SMS2SIM");
                    if (twilio1 != null && twilio1.Contains("1"))
                    {
                        SIMno1 = 1;
                    }
                    else { SIMno1 = 0; }
                    await SendSMS(VariablenPublic.AlertSMS2, Message, SIMno1);
                }
                if (VariablenPublic.AlertSMS3 != "" && VariablenPublic.AlertSMS3 != null)
                {
                    var twilio1 = await _utilitys.Vretrieveset("SMS3SIM");
                    if (twilio1 != null && twilio1.Contains("1"))
                    {
                        SIMno1 = 1;
                    }
                    else { SIMno1 = 0; }
                    await SendSMS(VariablenPublic.AlertSMS3, Message, SIMno1);
                }
                if (VariablenPublic.AlertSMS4 != "" && VariablenPublic.AlertSMS4 != null)
                {
                    var twilio1 = await _utilitys.Vretrieveset("SMS4SIM");
                    if (twilio1 != null && twilio1.Contains("1"))
                    {
                        SIMno1 = 1;
                    }
                    else { SIMno1 = 0; }
                    await SendSMS(VariablenPublic.AlertSMS4, Message, SIMno1);
                }
                if (VariablenPublic.AlertSMS5 != "" && VariablenPublic.AlertSMS5 != null)
                {
                    var twilio1 = await _utilitys.Vretrieveset("SMS5SIM");
                    if (twilio1 != null && twilio1.Contains("1"))
                    {
                        SIMno1 = 1;
                    }
                    else { SIMno1 = 0; }
                    await SendSMS(VariablenPublic.AlertSMS5, Message, SIMno1);
                }
            }
            return true;
        }
        // Sends one SMS through the default SmsManager when SIM is 0, or through
        // Helpers.utilitys.SmsManagerForSecondSim when SIM is 1. Any other value sends nothing.
        // The debug service-bus messages before and after are started without waiting for their
        // results. An exception shows the wrongdata_SMP toast, and the method still returns true.
        public async Task<bool> SendSMS(string ReceiverID, string SMSMessage, int SIM)
        {
            var _Azure = new BW0AzureServices();
            var res = AndroidApp.Context.Resources;
            try
            {
                _ = _Azure.CreateServiceBusMSG("SMS Aalrm über intern ausgelöst über Startpage. Empfänger: " + ReceiverID, "debug");

                if (SIM == 0)
                {
                    SmsManager manager = SmsManager.Default;
                    IList<string> parts = manager.DivideMessage(SMSMessage);
                    manager.SendMultipartTextMessage(ReceiverID, null,
                            parts, null, null);
                }
                if (SIM == 1)
                {
                    SmsManager manager = Helpers.utilitys.SmsManagerForSecondSim();
                    IList<string> parts = manager.DivideMessage(SMSMessage);
                    manager.SendMultipartTextMessage(ReceiverID, null,
                            parts, null, null);
                }
                _ = _Azure.CreateServiceBusMSG("SMS Aalrm über intern gesendet", "debug");
            }
            catch (Exception)
            {
                Android.Widget.Toast.MakeText(AndroidApp.Context, res.GetString(Resource.String.wrongdata_SMP), Android.Widget.ToastLength.Long).Show();

            }
            var getValue11 = VariablenPublic.TwilioSMSLicense;
            var DoTwilio = false;
            if (getValue11 != "0")
            {
                DoTwilio = true;
            }
            await Task.Delay(10);
            return true;
        }
    }
}
