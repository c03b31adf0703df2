/*
 * Edits voice-call options: three texts, three switches, a PIN and three durations in seconds.
 * Each value is saved to the settings store under its own key as soon as its control changes.
 * OnCreate applies the theme and checks the location permissions, showing a notice if one is
 * missing. It then tries to find the device's country code from the last known location before
 * SetToggle fills the controls. PINs shorter than five characters are cleared, together with the
 * "SaveGuard" flag, both when loading and on back press. This matches AlertWaiter's rule that a
 * PIN must be longer than four characters.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Location;
using Android.Hardware;
using Android.Locations;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AlvaVel.Common;
using AlvaVel.Helpers;
using Xamarin.Essentials;

namespace AlvaVel.Common
{
    [Activity(Label = "VoiceCall Settings", Theme = "@style/Theme.MyTheme", MainLauncher = false, Icon = "@drawable/ic_record_voice_over_black_48dp", TaskAffinity = "eu.telrivio.AlvaVel.VoiceCallSettings", Exported = true, Name = "eu.telrivio.AlvaVel.VoiceCallSettings")]
    class VoiceCallSettings : Activity
    {
        public const string Tag = nameof(VoiceCallSettings);
        EditText VoiceMove, VoiceButton, VoiceALPage, UserPin;
        Switch toggleVoiceMove, toggleVoiceButton, toggleVoiceALPage;
        SeekBar seekBarBlue, seekBarApp, seekBarMov;
        TextView BlueSec, AppSec, MovSec;
        /// <summary>
        /// A shared store helper used by OnCreate, the text and toggle handlers, SetToggle and
        /// OnBackPressed; the seek bar handlers create their own.
        /// </summary>
        utilitys _util = new utilitys();

        public static bool SpeachOn { get; set; }

        /// <summary>
        /// Set true in every branch where fine location is granted, whether or not background
        /// location is, and also copied to VariablenPublic.
        /// </summary>
        bool AllowFineLocation;
        /// <summary>
        /// Filled with a placemark country code, or with "DE" or "NOCOUNTRY" when no location or
        /// lookup result is available.
        /// </summary>
        string RealCountry = "";
        FusedLocationProviderClient fusedLocationProviderClient;
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            utilitys prog = new utilitys();
            bool DarkModeEnabled = false;
            string storedDarkMode = await prog.Vretrieveset("DarkModeEnabled");
            if (storedDarkMode != null) { if (storedDarkMode.Contains("1")) { DarkModeEnabled = true; } }
            if (DarkModeEnabled == true)
            {

                if ((int)Build.VERSION.SdkInt >= 29)
                {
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
            SetContentView(Resource.Layout.VoiceCallSettings);
            
            toggleVoiceMove = FindViewById<Switch>(Resource.Id.toggleVoiceMove);
            toggleVoiceButton = FindViewById<Switch>(Resource.Id.toggleVoiceButton);
            toggleVoiceALPage = FindViewById<Switch>(Resource.Id.toggleVoiceALPage);
            VoiceMove = FindViewById<EditText>(Resource.Id.VoiceMove);
            VoiceButton = FindViewById<EditText>(Resource.Id.VoiceButton);
            VoiceALPage = FindViewById<EditText>(Resource.Id.VoiceALPage);
            UserPin = FindViewById<EditText>(Resource.Id.UserPin);
            seekBarBlue = FindViewById<SeekBar>(Resource.Id.seekBarBlue);
            seekBarApp = FindViewById<SeekBar>(Resource.Id.seekBarApp);
            seekBarMov = FindViewById<SeekBar>(Resource.Id.seekBarMov);
            BlueSec = FindViewById<TextView>(Resource.Id.BlueSec);
            AppSec = FindViewById<TextView>(Resource.Id.AppSec);
            MovSec = FindViewById<TextView>(Resource.Id.MovSec);

            // With fine location missing, "Show_LocationNotice_fine" is reset to "0" before the
            // dialog is shown. Any exception from this is logged under Tag.
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation) != Android.Content.PM.Permission.Granted)
            {
                try
                {
                    var StartNotice = new UserNotice();
                    await _util.Vsaveset("Show_LocationNotice_fine", "0");
                    StartNotice.DialogMessageLocation(this);
                }
                catch (Exception f)
                {
                    Android.Util.Log.Info(Tag, f.Message.ToString());
                }
            }
            else
            {
                if ((int)Build.VERSION.SdkInt >= 29)
                {
                    // On API 29 and above, a missing background location permission resets
                    // "Show_LocationNotice" to "0" and shows the background notice instead.
                    if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessBackgroundLocation) != Android.Content.PM.Permission.Granted)
                    {
                        var StartNotice = new UserNotice();
                        await _util.Vsaveset("Show_LocationNotice", "0");
                        StartNotice.DialogMessageBackgroundLocation(this);
                    }
                    else
                    {
                        AllowFineLocation = true;
                    }
                }
                else
                {
                    AllowFineLocation = true;
                }

                AllowFineLocation = true;
                VariablenPublic.AllowFineLocation = true;

                try
                {
                    try
                    {
                        fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(this);
                        var GLocation = await fusedLocationProviderClient.GetLastLocationAsync();
                        // With no cached location, the country comes from the language text: "DE"
                        // when IMUI contains "DE" or "de", otherwise "NOCOUNTRY".
                        if (GLocation == null)
                        {
                            if ((MainActivity.IMUI.Contains("DE") == true) || (MainActivity.IMUI.Contains("de") == true)) { RealCountry = "DE"; } else { RealCountry = "NOCOUNTRY"; } //Standardland Deutschland
                        }
                        else
                        {
                            var placemarks = await Geocoding.GetPlacemarksAsync(GLocation.Latitude, GLocation.Longitude);
                            // If no placemarks come back, placemark is null and reading
                            // CountryCode throws, which the catch below turns into the same
                            // language fallback.
                            var placemark = placemarks?.FirstOrDefault();
                            RealCountry = placemark.CountryCode;

                        }
                    }
                    catch
                    {
                        if ((MainActivity.IMUI.Contains("DE") == true) || (MainActivity.IMUI.Contains("de") == true)) { RealCountry = "DE"; } else { RealCountry = "NOCOUNTRY"; } //Standardland Deutschland
                    }
                }
                catch
                {
                    if ((MainActivity.IMUI.Contains("DE") == true) || (MainActivity.IMUI.Contains("de") == true)) { RealCountry = "DE"; } else { RealCountry = "NOCOUNTRY"; } //Standardland Deutschland

                }
            }
            
            // SetToggle is not awaited, so the handlers attached below may already be active while
            // it fills the controls. In that case, restoring a value triggers its save handler
            // with the same value.
            SetToggle();

            toggleVoiceMove.Click += toggleVoiceMove_changed;
            toggleVoiceButton.Click += toggleVoiceButton_changed;
            toggleVoiceALPage.Click += toggleVoiceALPage_changed;

            VoiceMove.TextChanged += VoiceMove_Changed;
            VoiceButton.TextChanged += VoiceButton_Changed;
            VoiceALPage.TextChanged += VoiceALPage_Changed;
            UserPin.TextChanged += UserPin_Changed;

            seekBarBlue.ProgressChanged += seekBarBlue_Changed;
            seekBarApp.ProgressChanged += seekBarApp_Changed;
            seekBarMov.ProgressChanged += seekBarMov_Changed;

        }

        /// <summary>
        /// Turns the progress into text, for example 30 into "30", labels it "sek." or "sec." by
        /// language, and saves it under "BlueSec". The other two seek bar handlers do the same for
        /// "AppSec" and "MovSec".
        /// </summary>
        async void seekBarBlue_Changed(object sender, SeekBar.ProgressChangedEventArgs e)
        {

            utilitys _util = new utilitys();
            double aa1 = Convert.ToDouble(e.Progress);
            string a1 = aa1.ToString();
            if ((MainActivity.IMUI.Contains("DE") == true) || (MainActivity.IMUI.Contains("de") == true)) { BlueSec.Text = a1 + " sek. "; }
            else { BlueSec.Text = a1 + " sec. "; }
            await _util.Vsaveset("BlueSec", a1);

        }
        async void seekBarApp_Changed(object sender, SeekBar.ProgressChangedEventArgs e)
        {

            utilitys _util = new utilitys();
            double aa1 = Convert.ToDouble(e.Progress);
            string a1 = aa1.ToString();
            if ((MainActivity.IMUI.Contains("DE") == true) || (MainActivity.IMUI.Contains("de") == true)) { AppSec.Text = a1 + " sek. "; }
            else { AppSec.Text = a1 + " sec. "; }
            await _util.Vsaveset("AppSec", a1);

        }
        async void seekBarMov_Changed(object sender, SeekBar.ProgressChangedEventArgs e)
        {

            utilitys _util = new utilitys();
            double aa1 = Convert.ToDouble(e.Progress);
            string a1 = aa1.ToString();
            if ((MainActivity.IMUI.Contains("DE") == true) || (MainActivity.IMUI.Contains("de") == true)) { MovSec.Text = a1 + " sek. "; }
            else { MovSec.Text = a1 + " sec. "; }
            await _util.Vsaveset("MovSec", a1);

        }

        /// <summary>
        /// Saves on every keystroke, so a partly typed short PIN is stored for the moment. The
        /// length rule is applied only in SetToggle and OnBackPressed.
        /// </summary>
        private async void UserPin_Changed(object sender, TextChangedEventArgs e)
        {

            await _util.Vsaveset("UserPin", UserPin.Text);


        }

        /// <summary>
        /// Runs on Click, after the switch has already flipped, so Checked is the new state; it is
        /// stored as "1" or "0".
        /// </summary>
        private async void toggleVoiceMove_changed(object sender, EventArgs e)
        {

            
            if (toggleVoiceMove.Checked == true) { await _util.Vsaveset("toggleVoiceMove", "1"); } else { await _util.Vsaveset("toggleVoiceMove", "0"); }
            
        }
        private async void toggleVoiceButton_changed(object sender, EventArgs e)
        {

            
            if (toggleVoiceButton.Checked == true) { await _util.Vsaveset("toggleVoiceButton", "1"); } else { await _util.Vsaveset("toggleVoiceButton", "0"); }
            
        }
        private async void toggleVoiceALPage_changed(object sender, EventArgs e)
        {

            
            if (toggleVoiceALPage.Checked == true) { await _util.Vsaveset("toggleVoiceALPage", "1"); } else { await _util.Vsaveset("toggleVoiceALPage", "0"); }
            
        }

        private async void VoiceMove_Changed(object sender, TextChangedEventArgs e)
        {

            
            await _util.Vsaveset("VoiceMove", VoiceMove.Text);
            

        }
        private async void VoiceButton_Changed(object sender, TextChangedEventArgs e)
        {

            
            await _util.Vsaveset("VoiceButton", VoiceButton.Text);
            

        }
        private async void VoiceALPage_Changed(object sender, TextChangedEventArgs e)
        {

            
            await _util.Vsaveset("VoiceALPage", VoiceALPage.Text);
            

        }
        /// <summary>
        /// Fills the controls from the store. Texts and switches are changed only when a stored
        /// value exists; a missing key leaves the control as laid out.
        /// </summary>
        public async void SetToggle()
        {

            string VoiceMoveText = await _util.Vretrieveset("VoiceMove");
            if (VoiceMoveText != null) { VoiceMove.Text = VoiceMoveText.ToString(); }
            string VoiceButtonText = await _util.Vretrieveset("VoiceButton");
            if (VoiceButtonText != null) { VoiceButton.Text = VoiceButtonText.ToString(); }
            string VoiceALPageText = await _util.Vretrieveset("VoiceALPage");
            if (VoiceALPageText != null) { VoiceALPage.Text = VoiceALPageText.ToString(); }
           

            string SetResult2b = await _util.Vretrieveset("toggleVoiceMove");
            if (SetResult2b != null) { if (SetResult2b.Contains("1")) { toggleVoiceMove.Checked = true; } else { toggleVoiceMove.Checked = false; } }
            string SetResult2a = await _util.Vretrieveset("toggleVoiceButton");
            if (SetResult2a != null) { if (SetResult2a.Contains("1")) { toggleVoiceButton.Checked = true; } else { toggleVoiceButton.Checked = false; } }

            string SetResult2 = await _util.Vretrieveset("toggleVoiceALPage");
            if (SetResult2 != null) { if (SetResult2.Contains("1")) { toggleVoiceALPage.Checked = true; } else { toggleVoiceALPage.Checked = false; } }

            // A missing PIN is treated as an empty string, so the length check below always has a
            // value.
            string UserPinNow = await _util.Vretrieveset("UserPin"); if(UserPinNow!=null) { UserPin.Text = UserPinNow.ToString(); } else { UserPinNow = ""; }
            // Any PIN under five characters, such as "1234" or an empty one, clears the PIN and
            // sets "SaveGuard" to "0". AlertWaiter then skips its PIN dialog.
            if(UserPinNow.Length<5) { await _util.Vsaveset("UserPin", ""); await _util.Vsaveset("SaveGuard", "0"); UserPin.Text = ""; }
            // Shows a numeric keyboard for the PIN field.
            UserPin.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
            string IBlueSec = await _util.Vretrieveset("BlueSec");
            // The labels filled here always use " sek. ", while the seek bar handlers switch
            // between "sek." and "sec." by language.
            if (IBlueSec != null) { BlueSec.Text = IBlueSec.ToString() + " sek. "; }
            else
            {
                // Missing durations fall back to 30, 10 and 30 seconds and are written back, so
                // later loads find them.
                IBlueSec = "30";
                BlueSec.Text = IBlueSec.ToString() + " sek. ";
                await _util.Vsaveset("BlueSec", "30");
            }
            string IAppSec = await _util.Vretrieveset("AppSec");
            if (IAppSec != null) { AppSec.Text = IAppSec.ToString() + " sek. "; }
            else
            {
                IAppSec = "10";
                AppSec.Text = IAppSec.ToString() + " sek. ";
                await _util.Vsaveset("AppSec", "10");
            }
            string IMovSec = await _util.Vretrieveset("MovSec");
            if (IMovSec != null) { MovSec.Text = IMovSec.ToString() + " sek. "; }
            else
            {
                IMovSec = "30";
                MovSec.Text = IMovSec.ToString() + " sek. ";
                await _util.Vsaveset("MovSec", "30");
            }
            // Setting Progress to a different value raises ProgressChanged, which may save the
            // same value again if its handler is already attached.
            seekBarBlue.Progress = Convert.ToInt32(IBlueSec); seekBarApp.Progress = Convert.ToInt32(IAppSec); seekBarMov.Progress = Convert.ToInt32(IMovSec);


        }
        /// <summary>
        /// Checks the PIN field's current text, not the stored value. Under five characters, it
        /// clears the PIN and SaveGuard and shows a German or English toast before leaving. Toast
        /// failures are ignored so the back navigation still happens.
        /// </summary>
        public override async void OnBackPressed()
        {
            if (UserPin.Text.Length < 5)
            {
                await _util.Vsaveset("UserPin", ""); await _util.Vsaveset("SaveGuard", "0");
                if ((MainActivity.IMUI.Contains("DE") == true) || (MainActivity.IMUI.Contains("de") == true))
                {
                    try { Android.Widget.Toast.MakeText(this, "Pinlänge zu kurz. Safeguard deaktiviert.", Android.Widget.ToastLength.Long).Show(); }
                    catch { }
                }
                else
                {
                    try { Android.Widget.Toast.MakeText(this, "Pin to short, deactivate Safeguard.", Android.Widget.ToastLength.Long).Show(); }
                    catch { }
                }
            }
            base.OnBackPressed();

        }


    }
}
