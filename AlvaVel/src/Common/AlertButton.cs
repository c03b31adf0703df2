/*
 * Runs an alert screen: on creation it reads stored settings through utilitys, checks the SMS and
 * location permissions, fills the layout with status and address texts and with optional recipient
 * controls, and wires the image to SendAlert. SendAlert is the main path. It starts the
 * AlertWaiter activity and polls the StoppResult key for a time derived from AppSec, may place a
 * voice call, sends SMS texts, and then posts position and notification messages through
 * BW0AzureServices with retries. State is shared through string keys, written with Vsaveset and
 * read with Vretrieveset and mostly tested with Contains("1"), and through static members of
 * VariablenPublic and MainActivity. The lifecycle overrides record whether the page is live under
 * the AlertButtonOnScreen and AlertPageDestroy keys.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Gms.Location;
using Android.Locations;
using Android.Media;
using Android.OS;
using Android.Telephony;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AlvaVel.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Timers;
using Xamarin.Essentials;
using Toast = Android.Widget.Toast;
using Application = Android.App.Application;
using Geocoder = Android.Locations.Geocoder;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;


namespace AlvaVel.Common
{
    /// <summary>
    /// Declares this screen as a launcher entry with its own task affinity, so Android can keep it
    /// in a task apart from the rest of the app; label, icon and theme come from resources.
    /// </summary>
    [Activity(Label = "@string/ALPageButtonTitle", Icon = "@drawable/RedButton", TaskAffinity = "eu.telrivio.AlvaVel.AlertButton", Name = "eu.telrivio.AlvaVel.AlertButton", Theme = "@style/Theme.MyTheme", MainLauncher = true)]
    internal class AlertButton : Activity
    {
        /// <summary>
        /// OnCreate looks up these view fields only after several awaited settings reads, so they
        /// stay null until then; ChkHomeZoneAlert, RemoteAlert's caller and SendAlert run after the
        /// lookups and rely on them.
        /// </summary>
        private TextView textView1;
        private TextView textView1a;
        private TextView textView2;
        private TextView textView3;
        private TextView textView4;
        private TextView textView4a;
        private TextView textView5;
        private TextView textView5a;
        private TextView textView5b;
        private TextView textView5c;
        private TextView textView5d;
        private TextView textView5e;
        private TextView textView6;
        private TextView textView7;
        private ImageView imageView1;
        private Switch togglePD;
        private Switch toggleFD;
        private Switch toggleHU;
        /// <summary>
        /// These are five help-type choices. The click handlers at the end of the class keep one of
        /// them checked, and SendAlert maps the checked one to the help-type line of the composed
        /// message.
        /// </summary>
        private RadioButton RBFeuer;
        private RadioButton RBRettung;
        private RadioButton RBNotarzt;
        private RadioButton RBHausarzt;
        private RadioButton RBPolizei;
        /// <summary>
        /// Free text typed by the user, copied into the message sent to the numbers stored under
        /// PolizeiSMS, FeuerwehrSMS and HelpSMS.
        /// </summary>
        private MultiAutoCompleteTextView ALNachricht;

        /// <summary>
        /// Set only from the permission checks in OnCreate, so a permission granted through the
        /// request made there is not seen until the activity is created again; SendAlert resets
        /// AssistRun to "0" when either flag is false.
        /// </summary>
        public bool SMSPermission;
        public bool SMSRpermission;

        /// <summary>
        /// Set once a SendAlarm value of "1" has shown and spoken the zone message, and cleared
        /// when SendAlarm holds "0"; while it is set, the screen-wake branches at the end of
        /// ChkHomeZoneAlert are skipped.
        /// </summary>
        private bool HZMessage;
        private bool DualSIM;
        /// <summary>
        /// Result of the fine-location check in OnCreate. It decides whether the address is shown,
        /// whether SendAlert reads the last location, and whether the composed SMS goes to the
        /// three stored numbers.
        /// </summary>
        private bool AllowFineLocation;
        /// <summary>
        /// Static, so the value outlives a single instance of this activity; OnCreate sets it from
        /// the SpeachOn key.
        /// </summary>
        private static bool v_SpeachOn;
        /// <summary>
        /// Created on demand in OnCreate and SendAlert and used only for GetLastLocationAsync,
        /// which returns the last cached fix or null instead of requesting a new one.
        /// </summary>
        private FusedLocationProviderClient fusedLocationProviderClient;

        public static bool SpeachOn
        {
            get => v_SpeachOn;
            set => v_SpeachOn = value;
        }

        /// <summary>
        /// Marks the page as on screen. Because the override is async void, the base call completes
        /// first and the save finishes after OnResume has already returned to Android.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();

            utilitys utilitys = new utilitys();
            await utilitys.Vsaveset("AlertButtonOnScreen", "1");
        }

        /// <summary>
        /// OnPause, OnDestroy and OnDetachedFromWindow all write "0" under AlertPageDestroy, while
        /// OnCreate writes "1", so whichever of them runs last decides the stored value.
        /// </summary>
        protected override async void OnDestroy()
        {
            base.OnDestroy();

            utilitys utilitys = new utilitys();
            await utilitys.Vsaveset("AlertPageDestroy", "0");
        }

        public override async void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();

            utilitys utilitys = new utilitys();
            await utilitys.Vsaveset("AlertPageDestroy", "0");
        }

        protected override async void OnPause()
        {
            base.OnPause();
            utilitys utilitys = new utilitys();
            await utilitys.Vsaveset("AlertPageDestroy", "0");
        }

        /// <summary>
        /// Because OnCreate is async void, Android treats creation as done at the first await.
        /// SetContentView comes only after the settings reads below, so OnResume can run before any
        /// view field is set.
        /// </summary>
        protected override async void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var res = Resources;

            utilitys _Utils = new utilitys();
            bool DarkModeEnabled = false;
            // Flags are stored as strings and tested with Contains("1"); a missing key returns
            // null and counts as off.
            string sKey1 = await _Utils.Vretrieveset("DarkModeEnabled");
            if (sKey1 != null && sKey1.Contains("1"))
            {
                DarkModeEnabled = true;
            }
            // The theme is switched only on Android 10 or later with the stored flag on. The
            // UiMode test matches only the exact value night-yes combined with normal type, and
            // any other value, for example one carrying extra bits, selects the light style.
            if (DarkModeEnabled && Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                Context context = this;
                if (context.Resources.Configuration.UiMode == (UiMode.NightYes | UiMode.TypeNormal))
                {
                    context.SetTheme(Resource.Style.EUS_DarkMode);
                }
                else
                {
                    context.SetTheme(Resource.Style.EUS_LightMode);
                }
            }

            bool AGB = false;
            // If the stored AGB value lacks "1", a dialog is shown whose button finishes the
            // activity. Show does not block, so the rest of OnCreate still runs behind the dialog.
            string sKey2 = await _Utils.Vretrieveset("AGB");
            if (sKey2 != null && sKey2.Contains("1"))
            {
                AGB = true;
            }
            if (!AGB)
            {

                new AlertDialog.Builder(this).SetPositiveButton(res.GetString(Resource.String.AB), OK_True_Finish).SetMessage(Resource.String.Rec3).SetTitle(res.GetString(Resource.String.Rec2)).Show();
            }

            // Both permission requests use request code 123. The toast only tells the user that
            // access is being asked for, and a failure to show it is swallowed.
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.SendSms) != Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.SendSms }, 123);
                try
                {
                    Toast.MakeText(this, res.GetString(Resource.String.pAL), ToastLength.Short).Show();
                }
                catch
                {

                }

            }
            else
            {
                SMSPermission = true;
            }
            try
            {
                // The receive check runs only when MainActivity.HardwareSMSR is true; otherwise
                // SMSRpermission stays false, which later makes the textView2 status text appear.
                if (MainActivity.HardwareSMSR)
                {
                    if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReceiveSms) != Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.ReceiveSms }, 123);
                        try
                        {
                            Toast.MakeText(this, res.GetString(Resource.String.pAL), ToastLength.Short).Show();
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        SMSRpermission = true;
                    }
                }
            }
            catch
            {

            }

            utilitys prog = new utilitys();
            // Records that the page is live; the lifecycle overrides write "0" under the same key.
            await prog.Vsaveset("AlertPageDestroy", "1");

            // Without fine location, "0" is stored under Show_LocationNotice_fine before
            // UserNotice.DialogMessageLocation is called with this activity. The shared
            // VariablenPublic flag is set on the granted path only.
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation) != Permission.Granted)
            {
                UserNotice StartNotice = new UserNotice();
                await prog.Vsaveset("Show_LocationNotice_fine", "0");
                StartNotice.DialogMessageLocation(this);
            }
            else
            {
                AllowFineLocation = true;
                VariablenPublic.AllowFineLocation = true;
            }
            // A missing SpeachOn key is treated as a first run: "1" is stored and speech is
            // switched on. A stored value without "1" leaves the static property unchanged, so it
            // may still be true from an earlier instance.
            string VSKey2 = await prog.Vretrieveset("SpeachOn");
            if (VSKey2 != null)
            {
                if (VSKey2.Contains("1"))
                {
                    SpeachOn = true;
                }
            }
            else
            {
                await prog.Vsaveset("SpeachOn", "1");
                SpeachOn = true;
            }


            // The layout has to be set before the FindViewById lookups that follow, because every
            // later step reads these fields.
            SetContentView(Resource.Layout.ALPage);

            textView1 = FindViewById<TextView>(Resource.Id.textView1);
            textView1a = FindViewById<TextView>(Resource.Id.textView1a);
            textView2 = FindViewById<TextView>(Resource.Id.textView2);
            textView3 = FindViewById<TextView>(Resource.Id.textView3);
            textView4 = FindViewById<TextView>(Resource.Id.textView4);
            textView4a = FindViewById<TextView>(Resource.Id.textView4a);
            textView5 = FindViewById<TextView>(Resource.Id.textView5);
            textView5a = FindViewById<TextView>(Resource.Id.textView5a);
            textView5b = FindViewById<TextView>(Resource.Id.textView5b);
            textView5c = FindViewById<TextView>(Resource.Id.textView5c);
            textView5d = FindViewById<TextView>(Resource.Id.textView5d);
            textView5e = FindViewById<TextView>(Resource.Id.textView5e);
            textView6 = FindViewById<TextView>(Resource.Id.textView6);
            textView7 = FindViewById<TextView>(Resource.Id.textView7);
            togglePD = FindViewById<Switch>(Resource.Id.toggle_PD);
            toggleFD = FindViewById<Switch>(Resource.Id.toggle_FD);
            toggleHU = FindViewById<Switch>(Resource.Id.toggle_HU);
            RBFeuer = FindViewById<RadioButton>(Resource.Id.RB_Feuer);
            RBRettung = FindViewById<RadioButton>(Resource.Id.RB_Rettung);
            RBNotarzt = FindViewById<RadioButton>(Resource.Id.RB_Notarzt);
            RBHausarzt = FindViewById<RadioButton>(Resource.Id.RB_Hausarzt);
            RBPolizei = FindViewById<RadioButton>(Resource.Id.RB_Polizei);
            ALNachricht = FindViewById<MultiAutoCompleteTextView>(Resource.Id.ALNachricht);
            imageView1 = FindViewById<ImageView>(Resource.Id.imageView1);
            // ChkHomeZoneAlert is async void and is not awaited. It runs until its first settings
            // read and then OnCreate moves on, so the two continue interleaved on the UI thread
            // and both can change textView2.
            TextToSpeechImplementation Speach = new TextToSpeechImplementation();
            ChkHomeZoneAlert();
            // RemoteAlert is awaited, so a pending remote request wakes the screen before the
            // click handler and the status texts are set.
            await RemoteAlert();

            // Each tap starts its own run of SendAlert. The image is hidden only once the
            // countdown in SendAlert has ended and is shown again when the run finishes.
            imageView1.Click += SendAlert;

            // The spoken status text and the stored AllowFineLocation key, "1" or "0", both follow
            // the permission result.
            if (AllowFineLocation)
            {
                textView1.Text = res.GetString(Resource.String.ALP1);
                if (SpeachOn)
                {
                    Speach.Speak(this, textView1.Text);
                }
                await prog.Vsaveset("AllowFineLocation", "1");
            }
            else
            {
                textView1.Text = res.GetString(Resource.String.ALP31);
                if (SpeachOn)
                {
                    Speach.Speak(this, textView1.Text);
                }
                await prog.Vsaveset("AllowFineLocation", "0");
            }
            // textView2 is built from ALP32, with ALP33 added when receive permission is missing
            // and ALP34 added as well when HardwareSMSR is true. For example, send granted and
            // receive missing on receive-capable hardware gives ALP32 + ALP33 + ALP34.
            if (!SMSPermission || !SMSRpermission)
            {
                textView2.Text = res.GetString(Resource.String.ALP32);
                if (!SMSRpermission)
                {
                    textView2.Text = textView2.Text + res.GetString(Resource.String.ALP33);
                }
                try
                {
                    if (MainActivity.HardwareSMSR)
                    {
                        if (!SMSRpermission)
                        {
                            textView2.Text = textView2.Text + res.GetString(Resource.String.ALP34);
                        }
                    }
                }
                catch
                {

                }
                textView2.Visibility = ViewStates.Visible;
            }

            // textView7 starts with the ALP35 heading and then gets either the geocoded address or
            // the ALP36 text.
            textView7.Text = "";
            textView7.Text = textView7.Text + res.GetString(Resource.String.ALP35) + ": \n";
            if (AllowFineLocation)
            {
                try
                {
                    double myAltitude = 0.0;
                    double myLalitude = 0.0;
                    double myLongitude = 0.0;
                    fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(this);
                    // A null last location falls back to 0,0, and those coordinates are still
                    // geocoded. If no placemark comes back, reading its fields throws; the empty
                    // catch then leaves only the heading, and any geocoding error has the same
                    // result.
                    Android.Locations.Location location = await fusedLocationProviderClient.GetLastLocationAsync();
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
                    IEnumerable<Xamarin.Essentials.Placemark> placemarks = await Geocoding.GetPlacemarksAsync(myLalitude, myLongitude);
                    Xamarin.Essentials.Placemark placemark = placemarks?.FirstOrDefault();

                    textView7.Text = textView7.Text + placemark.Thoroughfare + " " + placemark.SubThoroughfare + " \n" + placemark.PostalCode + " " + placemark.Locality + " (" + placemark.SubLocality + ") \n(" + placemark.CountryCode + ") " + placemark.CountryName;
                }
                catch
                {

                }
            }
            else
            {
                textView7.Text = textView7.Text + res.GetString(Resource.String.ALP36);
            }
            // Missing keys leave the three numbers empty, which hides the extra controls below.
            string PolizeiSMS = "";
            string FeuerwehrSMS = "";
            string HelpSMS = "";
            string storedPolizeiSMS = await prog.Vretrieveset("PolizeiSMS");
            if (storedPolizeiSMS != null)
            {
                PolizeiSMS = storedPolizeiSMS.ToString();
            }
            string storedFeuerwehrSMS = await prog.Vretrieveset("FeuerwehrSMS");
            if (storedFeuerwehrSMS != null)
            {
                FeuerwehrSMS = storedFeuerwehrSMS.ToString();
            }
            string storedHelpSMS = await prog.Vretrieveset("HelpSMS");
            if (storedHelpSMS != null)
            {
                HelpSMS = storedHelpSMS.ToString();
            }
            // The extra controls appear if any stored number has at least 2 characters, but a
            // toggle is enabled only when its number has more than 2. A number of exactly 2
            // characters therefore shows its toggle disabled. The radio handlers are attached only
            // in this branch.
            if (PolizeiSMS.Length >= 2 || FeuerwehrSMS.Length >= 2 || HelpSMS.Length >= 2)
            {
                textView1a.Visibility = ViewStates.Visible;
                textView3.Visibility = ViewStates.Visible;
                textView4.Visibility = ViewStates.Visible;
                textView4a.Visibility = ViewStates.Visible;
                textView5.Visibility = ViewStates.Visible;
                textView5a.Visibility = ViewStates.Visible;
                textView5b.Visibility = ViewStates.Visible;
                textView5c.Visibility = ViewStates.Visible;
                textView5d.Visibility = ViewStates.Visible;
                textView5e.Visibility = ViewStates.Visible;
                textView6.Visibility = ViewStates.Visible;
                textView7.Visibility = ViewStates.Visible;
                togglePD.Visibility = ViewStates.Visible;
                toggleFD.Visibility = ViewStates.Visible;
                toggleHU.Visibility = ViewStates.Visible;
                RBFeuer.Visibility = ViewStates.Visible;
                RBRettung.Visibility = ViewStates.Visible;
                RBNotarzt.Visibility = ViewStates.Visible;
                RBHausarzt.Visibility = ViewStates.Visible;
                RBPolizei.Visibility = ViewStates.Visible;
                ALNachricht.Visibility = ViewStates.Visible;

                if (PolizeiSMS.Length > 2)
                {
                    togglePD.Enabled = true;
                }
                else
                {
                    togglePD.Enabled = false;
                }
                if (FeuerwehrSMS.Length > 2)
                {
                    toggleFD.Enabled = true;
                }
                else
                {
                    toggleFD.Enabled = false;
                }
                if (HelpSMS.Length > 2)
                {
                    toggleHU.Enabled = true;
                }
                else
                {
                    toggleHU.Enabled = false;
                }
                RBFeuer.Click += RBFeuer_Click;
                RBHausarzt.Click += RBHausarzt_Click;
                RBNotarzt.Click += RBNotarzt_Click;
                RBPolizei.Click += RBPolizei_Click;
                RBRettung.Click += RBRettung_Click;
            }
        }

        /// <summary>
        /// Reads the one-shot RemoteAlertSend flag. With "1", the window is flagged to show over
        /// the lock screen, dismiss the keyguard and turn the screen on. The key is reset to "0" in
        /// every case, so a later creation wakes the screen again only if the flag is set anew. The
        /// method always returns true.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> RemoteAlert()
        {
            utilitys _Utils = new utilitys();
            bool SendAlarm = false;
            string sKey5 = await _Utils.Vretrieveset("RemoteAlertSend");
            if (sKey5 != null && sKey5.Contains("1"))
            {
                SendAlarm = true;
            }

            if (SendAlarm)
            {
                Window.AddFlags(WindowManagerFlags.DismissKeyguard | WindowManagerFlags.ShowWhenLocked | WindowManagerFlags.TurnScreenOn);
               
            }
            await _Utils.Vsaveset("RemoteAlertSend", "0");
            return true;
        }

        /// <summary>
        /// Async void, so the caller cannot await it or see its exceptions. It reads SendAlarm,
        /// ScreenOff and GeoFenceAktiv, shows and speaks the zone message when asked, and may then
        /// wake the screen.
        /// </summary>
        public async void ChkHomeZoneAlert()
        {
            utilitys _Utils = new utilitys();

            bool ScreenOff = false;
            bool ScreenOffA = false;
            bool HomeZoneAktiv = false;
            // Splits the current time, formatted for the device culture, on spaces. For a format
            // of date, space, time, index 0 is the date part and index 1 the time part used in the
            // message.
            string[] RDateTime = DateTime.Now.ToString().Split(' ');


            string sendKey = await _Utils.Vretrieveset("SendAlarm");
            string SendAlarm;
            if (sendKey != null)
            {
                SendAlarm = sendKey.ToString();
            }
            else
            {
                SendAlarm = "0";
            }

            // A stored value containing "1" sets ScreenOff and one containing "2" sets ScreenOffA;
            // a value containing both sets both.
            string sKey3 = await _Utils.Vretrieveset("ScreenOff");
            if (sKey3 != null)
            {
                if (sKey3.Contains("1"))
                {
                    ScreenOff = true;
                }
                if (sKey3.Contains("2"))
                {
                    ScreenOffA = true;
                }
            }
            string sKey4 = await _Utils.Vretrieveset("GeoFenceAktiv");
            if (sKey4 != null && sKey4.Contains("1"))
            {
                HomeZoneAktiv = true;
            }

            Resources res = Resources;
            // With the zone active, the text is always built but is shown and spoken only while
            // SendAlarm holds "1" and HZMessage is still false. Otherwise it is made Invisible,
            // keeping its layout space. With the zone inactive, textView2 is set to Gone.
            if (HomeZoneAktiv)
            {
                textView2.Text = res.GetString(Resource.String.ALP37) + " " + RDateTime[0] + " " + res.GetString(Resource.String.ALP38) + " " + RDateTime[1] + " " + res.GetString(Resource.String.ALP39);
                if (SendAlarm.Contains("1") && !HZMessage)
                {
                    Window.AddFlags(WindowManagerFlags.DismissKeyguard | WindowManagerFlags.ShowWhenLocked | WindowManagerFlags.TurnScreenOn);
                    textView2.Visibility = ViewStates.Visible;
                    HZMessage = true;
                    if (SpeachOn)
                    {
                        TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                        Speach.Speak(this, res.GetString(Resource.String.ALP40) + textView2.Text);
                    }
                    // The 10 s delay holds only this method before the ScreenOff checks run; the
                    // UI and OnCreate have already continued.
                    await System.Threading.Tasks.Task.Delay(10000);
                }
                else
                {
                    textView2.Visibility = ViewStates.Invisible;
                }

            }
            else
            {
                textView2.Visibility = ViewStates.Gone;
            }
            // A SendAlarm value containing "0" clears HZMessage, which re-arms the zone message
            // for the next call.
            if (SendAlarm.Contains("0"))
            {
                HZMessage = false;
            }

            // Each screen-off request is consumed by writing "0" and then wakes the screen. The
            // method waits 10 s for "1" and 2 s for "2". Both branches are skipped while the zone
            // message is active.
            if (ScreenOff && !HZMessage)
            {
                await _Utils.Vsaveset("ScreenOff", "0");
                ScreenOff = false;
                Window.AddFlags(WindowManagerFlags.DismissKeyguard | WindowManagerFlags.ShowWhenLocked | WindowManagerFlags.TurnScreenOn);
                await System.Threading.Tasks.Task.Delay(10000);
            }
            if (ScreenOffA && !HZMessage)
            {
                await _Utils.Vsaveset("ScreenOff", "0");
                ScreenOff = false;
                Window.AddFlags(WindowManagerFlags.DismissKeyguard | WindowManagerFlags.ShowWhenLocked | WindowManagerFlags.TurnScreenOn);
                await System.Threading.Tasks.Task.Delay(2000);
            }
        }

        /// <summary>
        /// Runs a full alert after a tap. It warns about missing location, starts AlertWaiter and
        /// waits on the StoppResult key, and may place a voice call. It sends the composed SMS when
        /// location is allowed, then the registered SMS list, and then posts position and
        /// notification messages with retries. It is async void and runs on the UI thread between
        /// awaits, so the screen stays usable during the waits.
        /// </summary>
        public async void SendAlert(object sender, EventArgs e)
        {
            TextToSpeechImplementation Speach = new TextToSpeechImplementation();
            var res = Resources;
            // Missing fine location does not stop the alert. It only warns, and the coordinates
            // later stay 0.
            if (!AllowFineLocation)
            {
                try
                {

                    Toast.MakeText(this, res.GetString(Resource.String.ALP41), ToastLength.Long).Show();
                }
                catch
                {

                }
                if (MainActivity.SpeachOn)
                {
                    Speach.Speak(this, res.GetString(Resource.String.ALP41));
                }
            }

            utilitys _utilitys = new utilitys();
            string mui = await _utilitys.Vretrieveset("MUI");
            if (mui != null)
            {
                string muiValue = mui.ToString();
            }

            // When MainActivity.HardwareSMSS is false, the ALP15L/ALP15S dialog is shown and
            // ALP15L_Speach is spoken, yet the sequence still continues.
            if (!MainActivity.HardwareSMSS)
            {
                string dialogTitle = "";
                string dialogMessage = ""; ;
                string speechText = ""; ;
                dialogTitle = res.GetString(Resource.String.ALP15L);
                dialogMessage = res.GetString(Resource.String.ALP15S);
                speechText = res.GetString(Resource.String.ALP15L_Speach);
                new AlertDialog.Builder(this).SetPositiveButton(res.GetString(Resource.String.AB), OK_True).SetMessage(dialogMessage).SetTitle(dialogTitle).Show();
                if (MainActivity.SpeachOn)
                {
                    Speach.Speak(this, speechText);
                }
            }
            // AssistRun is written as "0" when either permission flag is false.
            if (!SMSPermission)
            {
                await _utilitys.Vsaveset("AssistRun", "0");
            }
            if (!SMSRpermission)
            {
                await _utilitys.Vsaveset("AssistRun", "0");
            }
            // StoppResult must be "0" before AlertWaiter starts; otherwise a "1" left from an
            // earlier run would end the wait loop on its first pass.
            await _utilitys.Vsaveset("StoppResult", "0");
            string AppSec = await _utilitys.Vretrieveset("AppSec");
            string AppSec1a = AppSec;
            Intent MBserviceStart = new Intent(this, typeof(AlertWaiter));
            MBserviceStart.PutExtra("Timer", AppSec1a);
            // AppSec is passed to AlertWaiter as the Timer extra and is treated here as seconds of
            // 100 ms ticks, plus 40 ticks. For example, "30" gives 30 * 10 + 40 = 340 ticks, about
            // 34 s. A missing value converts to 0, giving 40 ticks, and non-numeric text makes
            // Convert.ToInt32 throw a FormatException.
            int rNtimer = Convert.ToInt32(AppSec1a) * 10 + 40;
            await _utilitys.Vsaveset("AccuraryWWaiter", AppSec1a);
            // NewTask lets the activity start from this context as a new task, and ClearTop brings
            // an AlertWaiter already in that task to the top by closing the activities above it.
            MBserviceStart.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
            StartActivity(MBserviceStart);


            bool ALWaitBreak = false;
            bool ALWaitCusto = false;
            int N = 0;
            int NTime = rNtimer;
            int D2 = 0;
            int NTimerAV = (NTime - N - 40) / 10;
            // Polls every 100 ms. A "1" under StoppResult marks the run as cancelled, and the
            // method returns after the loop; otherwise the loop stops once N exceeds NTime, after
            // 341 ticks for 340. The remaining seconds (NTime - N - 40) / 10 are written under
            // AccuraryWWaiter whenever they are non-zero, since D2 stays 0. For NTime 340, the
            // first tick writes 29 and N from 300 to 309 gives 0. The final ticks give -1 to -4,
            // because integer division truncates toward zero.
            do
            {
                string sKey6 = await _utilitys.Vretrieveset("StoppResult");
                if (sKey6 != null && sKey6.Contains("1"))
                {
                    ALWaitCusto = true;
                    ALWaitBreak = true;
                }

                await System.Threading.Tasks.Task.Delay(100);
                N++;
                if (N > NTime)
                {
                    ALWaitBreak = true;
                }
                try
                {
                    if ((NTime - N - 40) / 10 != D2)
                    {
                        await _utilitys.Vsaveset("AccuraryWWaiter", ((NTime - N - 40) / 10).ToString());
                    }
                    NTimerAV = (NTime - N - 40) / 10;
                    NTimerAV.ToString();
                }
                catch
                {

                }

            }
            while (ALWaitBreak == false);
            if (ALWaitCusto)
            {
                return;
            }


            //Sprachanruf

            bool VoiceEnabled = false;
            // A voice call is placed only if toggleVoiceALPage holds "1" and VoiceALPage has at
            // least 2 characters. ActionCall dials directly, which needs the call permission. Any
            // failure, including a denied permission, is swallowed and the alert goes on.
            string VoiceNumber = "";
            string nameKey = await _utilitys.Vretrieveset("VoiceALPage");
            if (nameKey != null)
            {
                VoiceNumber = nameKey.ToString();
            }
            string sKey7 = await _utilitys.Vretrieveset("toggleVoiceALPage");
            if (sKey7 != null && sKey7.Contains("1"))
            {
                VoiceEnabled = true;
            }
            if (VoiceEnabled && VoiceNumber.Length > 1)
            {
                try
                {
                    var intent2 = new Intent(Intent.ActionCall);
                    intent2.SetData(Android.Net.Uri.Parse("tel:" + VoiceNumber));
                    StartActivity(intent2);
                    // The speakerphone is forced on and the microphone unmuted. After 1 s the
                    // speakerphone is checked and switched on again if the call setup turned it
                    // off.
                    AudioManager audioManager = (AudioManager)GetSystemService(AudioService);
                    audioManager.Mode = Mode.InCall;
                    audioManager.SpeakerphoneOn = true;
                    audioManager.MicrophoneMute = false;
                    await System.Threading.Tasks.Task.Delay(1000);
                    if (!audioManager.SpeakerphoneOn)
                    {
                        audioManager.SpeakerphoneOn = true;
                    }
                }
                catch
                {

                }
            }



            // StoppResult is cleared again, the status changes to ALP20, and the image is hidden
            // until the end of the sequence.
            await _utilitys.Vsaveset("StoppResult", "0");
            textView1.Text = res.GetString(Resource.String.ALP20);
            imageView1.Visibility = ViewStates.Invisible;
            double myAltitude = 0;
            double myLalitude = 0;
            double myLongitude = 0;

            // ALState keeps the shared AlertActive value so it can be restored at the end. Without
            // fine location, AlertActive is forced to true for this run.
            bool ALState = VariablenPublic.AlertActive;

            BW0AzureServices _Azure = new BW0AzureServices();
            // ReadAlertParameters is awaited here and again before the VariablenPublic alert
            // values are read for the registered SMS step.
            await _utilitys.ReadAlertParameters();
            // The last cached location is used. A null result or any error leaves latitude,
            // longitude and altitude at 0.
            if (AllowFineLocation)
            {
                try
                {
                    fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(this); ;
                    Android.Locations.Location location = await fusedLocationProviderClient.GetLastLocationAsync();
                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.ALP19), ToastLength.Short).Show();
                    }
                    catch
                    {

                    }

                    if (location != null)
                    {
                        myAltitude = location.Altitude;
                        myLalitude = location.Latitude;
                        myLongitude = location.Longitude;
                    }
                    else
                    {
                        myAltitude = 0;
                        myLalitude = 0;
                        myLongitude = 0;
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

            int ENHel;
            // The composed SMS to the three stored numbers is sent only with fine location.
            // Without it, the user gets the ALP22 toast and the spoken ALP21SP text instead.
            if (AllowFineLocation)
            {
                string PatStatus = "keine Angabe/not set";
                string PatName = "keine Angabe/not set";
                string HilfeArt = "Vom Sender nicht angegeben./No Information from sender.";

                string storedPolizeiSMS = await _utilitys.Vretrieveset("PolizeiSMS");
                if (storedPolizeiSMS != null)
                {
                    string _polizeisms = storedPolizeiSMS.ToString();
                }

                string storedFeuerwehrSMS = await _utilitys.Vretrieveset("FeuerwehrSMS");
                if (storedFeuerwehrSMS != null)
                {
                    string _feuerwehrsms = storedFeuerwehrSMS.ToString();
                }
                string storedHelpSMS = await _utilitys.Vretrieveset("HelpSMS");
                if (storedHelpSMS != null)
                {
                    string _helpsms = storedHelpSMS.ToString();
                }
                // Missing PatStatus and PatName keys are written as "n/a" for later runs, while
                // this run keeps the defaults assigned above.
                string storedPatStatus = await _utilitys.Vretrieveset("PatStatus");
                if (storedPatStatus != null)
                {
                    PatStatus = storedPatStatus.ToString();
                }
                else
                {
                    await _utilitys.Vsaveset("PatStatus", "n/a");
                }
                string storedPatName = await _utilitys.Vretrieveset("PatName");
                if (storedPatName != null)
                {
                    PatName = storedPatName.ToString();
                }
                else
                {
                    await _utilitys.Vsaveset("PatName", "n/a");
                }

                string EmergencyAlertText = "";
                string add2 = "";

                int ENPol = 0;
                int ENFeu = 0;
                ENHel = 0;

                string STNENPol = await _utilitys.Vretrieveset("ENPol");
                if (STNENPol != null)
                {
                    ENPol = Convert.ToInt32(STNENPol.ToString());
                }
                if ((ENPol - 4) >= 0)
                {
                    ENPol = ENPol - 4;
                }
                if ((ENPol - 2) >= 0)
                {
                    ENPol = ENPol - 2;
                }


                string STNENFeu = await _utilitys.Vretrieveset("ENFeu");
                if (STNENFeu != null)
                {
                    ENFeu = Convert.ToInt32(STNENFeu.ToString());
                }
                if ((ENFeu - 4) >= 0)
                {
                    ENFeu = ENFeu - 4;
                }
                if ((ENFeu - 2) >= 0)
                {
                    ENFeu = ENFeu - 2;
                }


                string STNENHel = await _utilitys.Vretrieveset("ENHel");
                if (STNENHel != null)
                {
                    ENHel = Convert.ToInt32(STNENHel.ToString());
                }
                if ((ENHel - 4) >= 0)
                {
                    ENHel = ENHel - 4;
                }
                if ((ENHel - 2) >= 0)
                {
                    ENHel = ENHel - 2;
                }


                try
                {
                    // Reverse geocoding of the coordinates gives the address block. A missing
                    // placemark or a geocoding failure lands in the catch, which shows ALP21,
                    // speaks ALP21SP without checking SpeachOn, and uses ALP37L as the address.
                    IEnumerable<Xamarin.Essentials.Placemark> placemarks2 = await Xamarin.Essentials.Geocoding.GetPlacemarksAsync(myLalitude, myLongitude);
                    Xamarin.Essentials.Placemark placemark = placemarks2?.FirstOrDefault();
                    add2 = placemark.Thoroughfare + " " + placemark.SubThoroughfare + "\n" + placemark.PostalCode + " " + placemark.Locality + " (" + placemark.SubLocality + ")\n" + "(" + placemark.CountryCode + ") " + placemark.CountryName;

                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.ALP19), ToastLength.Short).Show();
                    }
                    catch
                    {

                    }
                }
                catch
                {

                    try
                    {

                        Toast.MakeText(this, res.GetString(Resource.String.ALP21), ToastLength.Long).Show();
                    }
                    catch
                    {

                    }
                    Speach.Speak(this, res.GetString(Resource.String.ALP21SP));
                    add2 = res.GetString(Resource.String.ALP37L);

                }
                // The checks run in order, so if several buttons were checked, the last match,
                // RBRettung, would decide HilfeArt; the click handlers keep only one checked. With
                // none checked, the default text set above stays.
                if (RBFeuer.Checked)
                {
                    HilfeArt = res.GetString(Resource.String.ALP2FF);
                }
                if (RBHausarzt.Checked)
                {
                    HilfeArt = res.GetString(Resource.String.ALP2HA);
                }
                if (RBNotarzt.Checked)
                {
                    HilfeArt = res.GetString(Resource.String.ALP2NA);
                }
                if (RBPolizei.Checked)
                {
                    HilfeArt = res.GetString(Resource.String.ALP2PD);
                }
                if (RBRettung.Checked)
                {
                    HilfeArt = res.GetString(Resource.String.ALP2RD);
                }

                // The message joins the help type, address, ALNachricht text, PatName, PatStatus,
                // altitude, latitude and longitude, each after its resource heading; the numbers
                // use the device culture's format.
                EmergencyAlertText = res.GetString(Resource.String.ALP2) + HilfeArt + "\n" + res.GetString(Resource.String.ALP3) + "\n" + add2 + "\n" + res.GetString(Resource.String.ALP3a) + "\n" +
                ALNachricht.Text + "\n" + res.GetString(Resource.String.ALP3b) + "\n" + PatName + "\n \n" + res.GetString(Resource.String.ALP3c) + "\n" + PatStatus + "\n \n" + res.GetString(Resource.String.ALP3d) + "\n" + res.GetString(Resource.String.ALP3e) + myAltitude.ToString() + "\n" + res.GetString(Resource.String.ALP3f) + myLalitude.ToString() + "\n" + res.GetString(Resource.String.ALP3g) + myLongitude.ToString();

                // Each checked toggle rereads its number and sends the same text. DivideMessage
                // splits the text into SMS-sized parts, and the null intents mean no sent or
                // delivery result is reported. Only a null lookup skips the send.
                if (togglePD.Checked)
                {
                    string ReceiverID = null;

                    string prefsSMS = await _utilitys.Vretrieveset("PolizeiSMS");
                    if (prefsSMS != null)
                    {
                        ReceiverID = prefsSMS.ToString();
                    }
                    if (ReceiverID != null)
                    {
                        var sManager = SmsManager.Default;
                        var subMsgs = sManager.DivideMessage(EmergencyAlertText);
                        sManager.SendMultipartTextMessage(ReceiverID, null, subMsgs, null, null);
                    }
                    ReceiverID = null;
                }
                if (toggleFD.Checked)
                {
                    string ReceiverID = null;
                    string prefsSMS = await _utilitys.Vretrieveset("FeuerwehrSMS");
                    if (prefsSMS != null)
                    {
                        ReceiverID = prefsSMS.ToString();
                    }
                    if (ReceiverID != null)
                    {
                        var sManager = SmsManager.Default;
                        var subMsgs = sManager.DivideMessage(EmergencyAlertText);
                        sManager.SendMultipartTextMessage(ReceiverID, null, subMsgs, null, null);
                    }
                    ReceiverID = null;
                }
                if (toggleHU.Checked)
                {
                    string ReceiverID = null;
                    string prefsSMS = await _utilitys.Vretrieveset("HelpSMS");
                    if (prefsSMS != null)
                    {
                        ReceiverID = prefsSMS.ToString();
                    }
                    if (ReceiverID != null)
                    {
                        var sManager = SmsManager.Default;
                        var subMsgs = sManager.DivideMessage(EmergencyAlertText);
                        sManager.SendMultipartTextMessage(ReceiverID, null, subMsgs, null, null);

                    }
                }
            }
            else
            {
                try
                {

                    Toast.MakeText(this, res.GetString(Resource.String.ALP22), ToastLength.Long).Show();
                }
                catch
                {

                }

                Speach.Speak(this, res.GetString(Resource.String.ALP21SP));
            }

            // Stored settings override DeviceID and GeoSearchMe, taken first from VariablenPublic;
            // both fall back to "0" when their key is missing. GeoMSGID defaults to empty and
            // Entfernung to "0".
            await _utilitys.ReadAlertParameters();
            string DeviceID = VariablenPublic.DeviceHardwareID;
            string GeoSearchMe = VariablenPublic.GeoSearchMe;
            string GeoMSGID = "";
            string Entfernung = "0";
            string storedGeoMSGID = await _utilitys.Vretrieveset("GeoMSGID");
            if (storedGeoMSGID != null)
            {
                GeoMSGID = storedGeoMSGID.ToString();
            }
            string storedEntfernung = await _utilitys.Vretrieveset("Entfernung");
            if (storedEntfernung != null)
            {
                Entfernung = storedEntfernung.ToString();
            }
            string storedDeviceID = await _utilitys.Vretrieveset("DeviceID");
            if (storedDeviceID != null)
            {
                DeviceID = storedDeviceID.ToString();
            }
            else
            {
                DeviceID = "0";
            }
            string storedGeoSearchMe = await _utilitys.Vretrieveset("GeoSearchMe");
            if (storedGeoSearchMe != null)
            {
                GeoSearchMe = storedGeoSearchMe.ToString();
            }
            else
            {
                GeoSearchMe = "0";
            }
            string storedDualSIM = await _utilitys.Vretrieveset("DualSIM");
            if (storedDualSIM != null)
            {
                if (storedDualSIM.Contains("1"))
                {
                    DualSIM = true;
                }
            }
            // AlertActive decides the rest. When false, the user only sees the ALP24 toast here
            // and ALP27 below. When true, the registered SMS is built from AlertSMSText, with
            // coordinates added when AlertSendPos is set and the device ID added when AlertSendID
            // is set.
            if (VariablenPublic.AlertActive == false)
            {
                try
                {

                    Toast.MakeText(this, res.GetString(Resource.String.ALP24), ToastLength.Long).Show();
                }
                catch
                {

                }
            }
            else
            {
                string SMSMessage = VariablenPublic.AlertSMSText;
                SMSMessage = SMSMessage + "\r\n";

                if (VariablenPublic.AlertSendPos)
                {
                    // The position appears twice: once as labelled lines and once as a compact
                    // latitude:longitude line.
                    SMSMessage = SMSMessage + "Lalitude : " + myLalitude.ToString() + "\r\n" + "Longitude : " + myLongitude.ToString() + "\r\n" + "Altitude : " + myAltitude.ToString() + "\r\n";
                    SMSMessage = SMSMessage + "\r\n\r\n" + myLalitude.ToString() + ":" + myLongitude.ToString() + "\r\n\r\n";
                }
                if (VariablenPublic.AlertSendID)
                {
                    SMSMessage = SMSMessage + "Geräte-ID : " + DeviceID + "\r\n\r\n";
                }
                if (VariablenPublic.AlertActive)
                {
                    await SendRegisteredSMS(SMSMessage);
                }
                else
                {
                    try
                    {

                        Toast.MakeText(this, res.GetString(Resource.String.ALP27), ToastLength.Long).Show();
                    }
                    catch
                    {

                    }
                }
            }
            // Three delivery loops follow, reusing ENHel as the attempt counter. A call returning
            // true sets the counter to 10 and ends its loop. A false result waits and counts one
            // attempt, so each loop makes at most 10 calls. The emergency loop waits 500 ms per
            // failure, up to 5 s in total, the geo1 loop waits 10 s, up to 100 s, and the
            // notification loop waits 500 ms, with a 1 s pause between the first two loops.
            if (VariablenPublic.AlertActive)
            {
                ENHel = 0;
                bool TAlert = false;
                bool AAlert = false;
                bool PAlert = false;
                do
                {
                    // Colon-separated fields: prefix, DeviceID, latitude, longitude and
                    // GeoSearchMe. The doubles use the current culture's ToString, so their
                    // decimal separator follows the device locale.
                    AAlert = await _Azure.CreateServiceBusMSG("APOSITION:" + DeviceID.ToString() + ":" + myLalitude.ToString() + ":" + myLongitude.ToString() + ":" + GeoSearchMe.ToString(), "emergency");
                    if (!AAlert && ENHel < 10)
                    {
                        await System.Threading.Tasks.Task.Delay(500);
                        ENHel++;
                    }
                    else
                    {
                        ENHel = 10;
                    }
                } while (ENHel < 10);
                ENHel = 0;
                await System.Threading.Tasks.Task.Delay(1000);
                do
                {
                    PAlert = await _Azure.CreateServiceBusMSG("POSITION:" + DeviceID.ToString() + ":" + myLalitude.ToString() + ":" + myLongitude.ToString() + ":" + GeoSearchMe.ToString(), "geo1");

                    if (!PAlert && ENHel < 10)
                    {
                        await System.Threading.Tasks.Task.Delay(10000);
                        ENHel++;
                    }
                    else
                    {
                        ENHel = 10;
                    }
                }
                while (ENHel < 10);

                ENHel = 0;
                do
                {
                    // The notification text carries GeoMSGID, the fixed alarm text with
                    // AlertSMSText, Entfernung and DeviceID, separated by colons.
                    TAlert = await _Azure.SendRawNotificationAsync("NOTIFY:" + GeoMSGID + ":ALARM AUSGELÖST ! .." + VariablenPublic.AlertSMSText + ":" + Entfernung + ":" + DeviceID);
                    if (!TAlert && ENHel < 10)
                    {
                        await System.Threading.Tasks.Task.Delay(500);
                        ENHel++;
                    }
                    else
                    {
                        ENHel = 10;
                    }
                } while (ENHel < 10);
                // This permission request uses request code 1, and its result is not waited for.
                ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.SendSms }, 1);
                // If any of the three deliveries failed in the end, ALP25 is shown after 3.5 s;
                // ALP23 is shown afterwards in every case.
                if (!TAlert || !AAlert || !PAlert)
                {
                    await System.Threading.Tasks.Task.Delay(3500);
                    try
                    {

                        Toast.MakeText(this, res.GetString(Resource.String.ALP25), ToastLength.Long).Show();
                    }
                    catch
                    {

                    }
                }

                try
                {

                    Toast.MakeText(this, res.GetString(Resource.String.ALP23), ToastLength.Long).Show();
                }
                catch
                {

                }

            }
            else
            {
                try
                {

                    Toast.MakeText(this, res.GetString(Resource.String.ALP27), ToastLength.Long).Show();
                }
                catch
                {

                }

            }

            // Returns the screen to its idle state: status ALP1 and the image visible again.
            // AlertActive gets ALState back only when the shared VariablenPublic.AllowFineLocation
            // flag is false.
            textView1.Text = res.GetString(Resource.String.ALP1);
            imageView1.Visibility = ViewStates.Visible;
            if (!VariablenPublic.AllowFineLocation)
            {
                VariablenPublic.AlertActive = ALState;
            }


        }
        /// <summary>
        /// Empty handler, so the dialog just closes while the alert sequence goes on.
        /// </summary>
        private void OK_True(object sender, DialogClickEventArgs e)
        {

        }
        /// <summary>
        /// Closes the activity when the AGB notice is confirmed.
        /// </summary>
        private void OK_True_Finish(object sender, DialogClickEventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Sends one text to one number on the SIM chosen by SIM, and reports progress through two
        /// CreateServiceBusMSG calls on the debug channel that are not awaited. Exceptions from the
        /// send are shown in a toast. The method returns true in every case, so callers cannot tell
        /// success from failure.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> SendSMS(string ReceiverID, string SMSMessage, int SIM)
        {
            BW0AzureServices _Azure = new BW0AzureServices();

            try
            {

                _Azure.CreateServiceBusMSG("SMS Aalrm über intern ausgelöst. Empfänger: " + ReceiverID, "debug");

                // SIM 0 sends on the default manager. SIM 1 uses the subscription active in slot
                // index 1, or the default manager while that slot has none. Any other value sends
                // nothing and still returns true.
                if (SIM == 0)
                {
                    var sManager = SmsManager.Default;
                    var subMsgs = sManager.DivideMessage(SMSMessage);
                    sManager.SendMultipartTextMessage(ReceiverID, null, subMsgs, null, null);
                }
                if (SIM == 1)
                {
                    SmsManager smsManager = utilitys.SmsManagerForSecondSim();
                    var subMsgs = smsManager.DivideMessage(SMSMessage);
                    smsManager.SendMultipartTextMessage(ReceiverID, null, subMsgs, null, null);
                }



                _Azure.CreateServiceBusMSG("SMS Aalrm über intern gesendet", "debug");
            }
            catch (Exception ex)
            {

                try
                {

                    Toast.MakeText(this, "Fehler beim SMS Versand." + ex.Message, ToastLength.Long).Show();
                }
                catch
                {

                }

            }
            // This short delay is the only await on the path, giving the method an asynchronous
            // completion before it returns true.
            await System.Threading.Tasks.Task.Delay(10);
            return true;
        }

        /// <summary>
        /// Empty handler for the missing-number warning dialog.
        /// </summary>
        private void AVR_True(object sender, DialogClickEventArgs e)
        {
        }

        /// <summary>
        /// Sends Message to up to five registered numbers, AlertSMS1 to AlertSMS5, in order,
        /// awaiting one SendSMS call at a time. For slot n, a stored SMSnSIM value containing "1"
        /// picks SIM 1, and anything else, including a missing key, picks SIM 0. The method always
        /// returns true.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> SendRegisteredSMS(string Message)
        {
            utilitys _utilitys = new utilitys();
            int Simx;
            Resources res = Resources;
            // An empty or null first slot only raises the warning dialog and the speech, which is
            // spoken when SpeachOn is true; slots 2 to 5 are still tried.
            if (VariablenPublic.AlertSMS1 == "" || VariablenPublic.AlertSMS1 == null)
            {
                try
                {
                    TextToSpeechImplementation Speach = new TextToSpeechImplementation();

                    string warningMessage = res.GetString(Resource.String.ALP30);
                    string warningSpeech = res.GetString(Resource.String.ALP30);
                    new AlertDialog.Builder(this).SetPositiveButton("OK", AVR_True).SetMessage(warningMessage).SetTitle("Warnung !").Show();
                    if (SpeachOn)
                    {
                        Speach.Speak(this, warningSpeech);
                    }

                }
                catch
                {

                }
            }
            else
            {
                string SMSSIM = await _utilitys.Vretrieveset("SMS1SIM");
                if (SMSSIM != null && SMSSIM.Contains("1"))
                {
                    Simx = 1;
                }
                else
                {
                    Simx = 0;
                }
                await SendSMS(VariablenPublic.AlertSMS1, Message, Simx);
            }
            // Slots 2 to 5 are skipped silently when empty or null, and each reads its own SIM
            // key.
            if (!(VariablenPublic.AlertSMS2 == "") && VariablenPublic.AlertSMS2 != null)
            {
                string SMSSIM = await _utilitys.Vretrieveset("SMS2SIM");
                if (SMSSIM != null && SMSSIM.Contains("1"))
                {
                    Simx = 1;
                }
                else
                {
                    Simx = 0;
                }
                await SendSMS(VariablenPublic.AlertSMS2, Message, Simx);
            }
            if (!(VariablenPublic.AlertSMS3 == "") && VariablenPublic.AlertSMS3 != null)
            {
                string SMSSIM = await _utilitys.Vretrieveset("SMS3SIM");
                if (SMSSIM != null && SMSSIM.Contains("1"))
                {
                    Simx = 1;
                }
                else
                {
                    Simx = 0;
                }
                await SendSMS(VariablenPublic.AlertSMS3, Message, Simx);
            }
            if (!(VariablenPublic.AlertSMS4 == "") && VariablenPublic.AlertSMS4 != null)
            {
                string SMSSIM = await _utilitys.Vretrieveset("SMS4SIM");
                if (SMSSIM != null && SMSSIM.Contains("1"))
                {
                    Simx = 1;
                }
                else
                {
                    Simx = 0;
                }
                await SendSMS(VariablenPublic.AlertSMS4, Message, Simx);
            }
            if (!(VariablenPublic.AlertSMS5 == "") && VariablenPublic.AlertSMS5 != null)
            {
                string SMSSIM = await _utilitys.Vretrieveset("SMS5SIM");
                if (SMSSIM != null && SMSSIM.Contains("1"))
                {
                    Simx = 1;
                }
                else
                {
                    Simx = 0;
                }
                await SendSMS(VariablenPublic.AlertSMS5, Message, Simx);
            }

            return true;
        }

        /// <summary>
        /// Each handler checks its own button and clears the other four, so one help type stays
        /// selected whatever the layout groups.
        /// </summary>
        private void RBFeuer_Click(object sender, EventArgs e)
        {
            RBFeuer.Checked = true;
            RBHausarzt.Checked = false;
            RBNotarzt.Checked = false;
            RBPolizei.Checked = false;
            RBRettung.Checked = false;
        }

        private void RBRettung_Click(object sender, EventArgs e)
        {
            RBFeuer.Checked = false;
            RBHausarzt.Checked = false;
            RBNotarzt.Checked = false;
            RBPolizei.Checked = false;
            RBRettung.Checked = true;
        }

        private void RBHausarzt_Click(object sender, EventArgs e)
        {
            RBFeuer.Checked = false;
            RBHausarzt.Checked = true;
            RBNotarzt.Checked = false;
            RBPolizei.Checked = false;
            RBRettung.Checked = false;
        }

        private void RBNotarzt_Click(object sender, EventArgs e)
        {
            RBFeuer.Checked = false;
            RBHausarzt.Checked = false;
            RBNotarzt.Checked = true;
            RBPolizei.Checked = false;
            RBRettung.Checked = false;
        }

        private void RBPolizei_Click(object sender, EventArgs e)
        {
            RBFeuer.Checked = false;
            RBHausarzt.Checked = false;
            RBNotarzt.Checked = false;
            RBPolizei.Checked = true;
            RBRettung.Checked = false;
        }
    }
}
