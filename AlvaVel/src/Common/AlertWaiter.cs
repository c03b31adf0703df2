/*
 * Shows a countdown screen that can appear over the lock screen and wake the display. It also
 * posts a status notification with a wearable action, and ends when the count runs out or when a
 * stop flag is found in the settings store. OnCreate applies the theme and speech settings and
 * takes the start count from the "Timer" extra or the stored "AccuraryWWaiter" value. It then
 * blinks the image and shows the remaining count about once per second. Tapping the button or the
 * image runs Button1_Click, which may ask for a PIN through a dialog handled by BIHI_True. A
 * confirmed stop stores "StoppResult" = "1", which the countdown loop polls; when the loop ends it
 * stores "2" and closes the task.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Core.Hardware.Fingerprint;
using Java.Lang;
using AlvaVel.Helpers;
using Android.Graphics.Drawables;
using Android.Telephony;


namespace AlvaVel.Common
{
    /// <summary>
    /// Its own task affinity puts this screen in a separate task, which FinishAndRemoveTask later
    /// removes as a whole.
    /// </summary>
    [Activity(Label = "Alarm Waiter", Theme = "@style/Theme.MyTheme", MainLauncher = false, Icon = "@drawable/RedButton", TaskAffinity = "eu.telrivio.AlvaVel.AlertWaiter", Exported = true, Name = "eu.telrivio.AlvaVel.AlertWaiter")]
    class AlertWaiter : Activity
    {

        TextView textView3;
        ImageView imageView1;
        public const string REQUEST_CODE = "request_code";

        // Key for the string that's delivered in the action's intent
        public const string EXTRA_ACTION_REPLY = "extra_action_reply";
        /// <summary>
        /// Becomes true when no PIN guard is active or when BIHI_True finds a matching PIN. Once
        /// true it stays true for this instance, so later taps skip nothing but the check.
        /// </summary>
        public bool authenticated;
        /// <summary>
        /// Set to 1 while the PIN dialog is open; Button1_Click polls it every 100 ms until
        /// BIHI_True sets it back to 0.
        /// </summary>
        public int ConfirmRequestId;
        EditText userInput;
        public static bool SpeachOn { get; set; }
        public static double y { get; set; }
        Button button1;
       
        
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            utilitys prog = new utilitys();
            bool DarkModeEnabled = false;
            // Dark mode counts as enabled only if the stored value contains "1"; a null (never
            // saved) value keeps the manifest theme.
            string storedDarkMode = await prog.Vretrieveset("DarkModeEnabled");
            if (storedDarkMode != null) { if (storedDarkMode.Contains("1")) { DarkModeEnabled = true; } }
            if (DarkModeEnabled == true)
            {
                
                // The theme is switched only on API 29 and above, and before SetContentView, which
                // is where a theme has to be set to take effect.
                if ((int)Build.VERSION.SdkInt >= 29)
                {
                    // The whole UiMode value must equal NightYes|TypeNormal exactly; any other
                    // combination of mode bits selects the light theme.
                    if (Resources.Configuration.UiMode == (Android.Content.Res.UiMode.NightYes | Android.Content.Res.UiMode.TypeNormal))
                    {
                        SetTheme(Resource.Style.MyTheme_Dark);
                    }
                    else
                    {
                        SetTheme(Resource.Style.MyTheme_Light);
                    }

                }


            }

            // A missing speech setting is written as "1", so speech starts enabled on first run.
            string Res = await prog.Vretrieveset("SpeachOn");
            if (Res != null) { if (Res.Contains("1")) { SpeachOn = true; } }
            else { await prog.Vsaveset("SpeachOn", "1"); SpeachOn = true; }



            SetContentView(Resource.Layout.alert_waiter);

            textView3 = FindViewById<TextView>(Resource.Id.textView3);
            imageView1 = FindViewById<ImageView>(Resource.Id.imageView1);
            button1 = FindViewById<Button>(Resource.Id.button1);




            var tts = new TextToSpeechImplementation();

            // These flags let the activity show on top of the keyguard and turn the screen on.
            Window.AddFlags(WindowManagerFlags.ShowWhenLocked | WindowManagerFlags.TurnScreenOn | WindowManagerFlags.DismissKeyguard);



            string Timer = "";
            if ((Intent != null))
            {
                // The stored "AccuraryWWaiter" value replaces the intent's "Timer" extra whenever
                // it exists, even if the extra was set.
                Timer = Intent.GetStringExtra("Timer");
                //Falls der Timer von der Settings überschrieben wurde
                var JLog = await prog.Vretrieveset("AccuraryWWaiter"); if (JLog != null) { Timer = JLog.ToString(); }
            }

            

            button1.Click += Button1_Click;
            imageView1.Click += Button1_Click;

            string OutputText = "";

            // A fixed id of 2 makes each new launch replace the same notification instead of
            // adding another.
            int notificationId = 2;
            var resources = Resources;
            // Any exception while building or posting the notification is caught and ignored, so
            // the countdown below still starts.
            try
            {
                var channelId = "GeoChannel";
                var Notichannel = "Geo_channel_01";
                var uniqueICode = 2;
                var LEDCol = Android.Graphics.Color.Yellow;
                var IDIcon = Resource.Drawable.ic_location_off_black_48dp;
                var ColorRGBLED = Android.Graphics.Color.Rgb(0, 255, 0);

                var WaitText = resources.GetString(Resource.String.NOTI_TimerWarte);
                var NChannel = new Java.Lang.String(channelId);
                var ButtonText = resources.GetString(Resource.String.NOTI_NoAlarm);

                //Lunch WearbaleBroker
                var ActionIntent = new Intent(this, typeof(WearAlertBroker))
                    .AddFlags(ActivityFlags.IncludeStoppedPackages)
                    .PutExtra(REQUEST_CODE, uniqueICode);

                // The wearable action starts the WearAlertBroker service with REQUEST_CODE 2.
                // UpdateCurrent refreshes the extras of an existing pending intent with the same
                // request code.
                var pendingIntentAlarm = PendingIntent.GetService(this, uniqueICode, ActionIntent, PendingIntentFlags.UpdateCurrent);
                var remoteInput = new RemoteInput.Builder(AlertWaiter.EXTRA_ACTION_REPLY)
                .SetLabel(ButtonText)
                .Build();
                var alarm = new Notification.Action.Builder(Resource.Drawable.RedButton, resources.GetString(Resource.String.NOTI_NoAlarm), pendingIntentAlarm).Build();

                //Wearable-Action
                var wearableExtender = new Notification.WearableExtender().AddAction(alarm);
                if ((int)Build.VERSION.SdkInt >= 23)
                {
                    wearableExtender.SetHintContentIntentLaunchesActivity(true);
                }


                // Notification channels exist from API 26. The channel must be created on the
                // manager before Notify is called with a notification that names it.
                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    NotificationChannel notificationChannel = new NotificationChannel(Notichannel, NChannel, NotificationImportance.High);
                    notificationChannel.EnableVibration(false);
                    notificationChannel.LightColor = (int)ColorRGBLED;
                    notificationChannel.EnableLights(true);
                    notificationChannel.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });


                    var notification = new Notification.Builder(this, Notichannel)
                    .SetContentTitle(resources.GetString(Resource.String.NOTI_TimerScharf))
                    .SetContentText(WaitText)
                    .SetSmallIcon(IDIcon)
                    .SetChannelId(Notichannel)
                    .SetCategory(Notification.CategoryStatus)
                    .SetAutoCancel(true) //Entfernen bei Klick
                    .SetColor((int)LEDCol)
                    .Extend(wearableExtender)
                    .Build();
                    var manager = NotificationManager.FromContext(this);
                    manager.CreateNotificationChannel(notificationChannel);
                    manager.Notify(notificationId, notification);
                }
                else
                {

                    var notification = new Notification.Builder(this)
                        .SetContentTitle(resources.GetString(Resource.String.NOTI_TimerScharf))
                        .SetContentText(WaitText)
                        .SetSmallIcon(IDIcon)
                        .SetCategory(Notification.CategoryStatus)
                        .SetAutoCancel(true) //Entfernen bei Klick
                        .SetColor((int)LEDCol)
                        .Extend(wearableExtender)
                        .Build();


                    NotificationManager.FromContext(this).Notify(notificationId, notification);
                }
            }
            catch { }


            



            // Convert.ToInt64 turns a null string into 0 and throws on text that is not a whole
            // number. Example: "3" shows 3, 2, 1 and ends once the count reaches 0. Because the
            // loop is a do-while, "0" still runs one pass.
            long secondsLeft = Convert.ToInt64(Timer);


            do
            {
                // Both branches yield the same text, so the language check does not change the
                // display.
                if ((MainActivity.IMUI.Contains("DE") == true) |
                (MainActivity.IMUI.Contains("de") == true)) { OutputText = secondsLeft.ToString(); }
                else { OutputText = secondsLeft.ToString(); }

                // The two 500 ms delays make one blink and set the pace of roughly one second per
                // count.
                imageView1.Visibility = ViewStates.Invisible;
                await Task.Delay(500);
                imageView1.Visibility = ViewStates.Visible;
                await Task.Delay(500);
                //Coonnect to settings to check for QUIT
                var JLog = await prog.Vretrieveset("StoppResult");
                // A stored "1" sets the count to 0. The decrement below then makes it -1, so the
                // loop ends after this pass.
                if (JLog != null) { if (JLog.Contains("1")) { secondsLeft = 0; } }
                textView3.Text = OutputText;
                secondsLeft = secondsLeft - 1;

            } while (secondsLeft > 0);

            // Replacing the stop value keeps a leftover "1" from ending the next countdown on its
            // first pass.
            await prog.Vsaveset("StoppResult", "2");
            FinishAndRemoveTask();
            Finish();

        }


        /// <summary>
        /// Stops the countdown by storing "StoppResult" = "1", but only after the optional PIN
        /// check succeeds. A wrong PIN leaves the screen open, and another tap asks again.
        /// </summary>
        private async void Button1_Click(object sender, EventArgs e)
        {

            y = 0;

            bool SaveGuard = false;
            utilitys prog = new utilitys();
            Resources res = Resources;




            // A fresh EditText is made on each tap; it becomes the dialog's view and is later read
            // by BIHI_True.
            userInput = new EditText(this);
            Permission result;
            if ((int)Build.VERSION.SdkInt >= 29) { result = ContextCompat.CheckSelfPermission(this, "android.permission.USE_BIOMETRIC"); }
            else { result = ContextCompat.CheckSelfPermission(this, "android.permission.USE_FINGERPRINT"); }

            if (result == Permission.Granted)
            {
                var fingerprintManager = FingerprintManagerCompat.From(this);
                if (fingerprintManager.IsHardwareDetected)
                {
                    var hasEnrolledFingerprints = fingerprintManager.HasEnrolledFingerprints;
                }
            }



            var MBComment = await prog.Vretrieveset("SaveGuard");
            if (MBComment != null) { if (MBComment.Contains("1")) { SaveGuard = true; } }



            if (SaveGuard == true)
            {
                userInput.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                var title = res.GetString(Resource.String.GG_EntsBeste);
                var message = res.GetString(Resource.String.GG_EntsBes);
                // These overwrite the GG_ strings read just above, so the dialog shows the SG_
                // title and message.
                title = res.GetString(Resource.String.SG_HINT);
                message = res.GetString(Resource.String.SG_Message);
                // Set before Show so the wait loop below blocks until the dialog's button runs
                // BIHI_True.
                ConfirmRequestId = 1;

                // Because the dialog is not cancelable, only its positive button can close it and
                // release the wait.
                new AndroidX.AppCompat.App.AlertDialog.Builder(this).SetPositiveButton(res.GetString(Resource.String.NOTI_Yes), BIHI_True).SetView(userInput).SetMessage(message).SetCancelable(false).SetTitle(title).Show();
            }
            else { authenticated = true; }

            // Without the guard, ConfirmRequestId is not set to 1 here, so normally this passes
            // after a single 100 ms pause.
            do { await Task.Delay(100); } while (ConfirmRequestId == 1);

            if (authenticated == true)
            {
                bool WriteRDY = false;
                // Writes and re-reads the flag every 100 ms until the stored value contains "1",
                // so the screen closes only once the countdown loop can see the stop.
                do
                {
                    await prog.Vsaveset("StoppResult", "1");
                    await Task.Delay(100);
                    var JLog = await prog.Vretrieveset("StoppResult");
                    if (JLog != null) { if (JLog.Contains("1")) { WriteRDY = true; } }
                } while (WriteRDY == false);


                FinishAndRemoveTask();
                Finish();
            }
        }


        /// <summary>
        /// A PIN is accepted only if the stored one is longer than four characters and matches the
        /// typed text exactly. For example, a stored "12345" accepts "12345", while a stored
        /// "1234", or no stored PIN, accepts nothing.
        /// </summary>
        private async void BIHI_True(object sender, DialogClickEventArgs e)
        {
            utilitys prog = new utilitys();
            var UserPin = "";
            var JLog = await prog.Vretrieveset("UserPin"); if (JLog != null) { UserPin = JLog; }
            if (UserPin.Length > 4)
            { if (userInput.Text == UserPin) { authenticated = true; } }

            // Cleared whether or not the PIN matched, so Button1_Click always stops waiting and
            // then checks authenticated.
            ConfirmRequestId = 0;
        }
    }
}
