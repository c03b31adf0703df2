/*
 * Android activity that loads stored sensor, SMS and GPS-interval settings into switches and seek
 * bars, and writes each user change straight back through utilitys.Vsaveset as string flags.
 * OnCreate picks the theme, binds the views and hides the alert controls unless the
 * GeoLicenseAktiv and AlertActive flags contain "1". It then wires the handlers and awaits
 * SetToggle, which reads the stored values, checks runtime permissions and the device's sensor
 * list, and enables or disables controls to match. SetToggle also fills the hardware fields Gyro,
 * Acce, Magn, Step and MagnSwitch, which SaveToggleOn later reads to re-enable switches. The
 * toggle handlers speak a confirmation when the static SpeachOn is set, mark
 * MainActivity.Csetting, and start or stop SensorService with the master switch.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Widget;
using Android.App;
using Android.Views;
using AlvaVel.BackHelpers;

using AndroidX.Core.Content;
using AlvaVel.Fragments;
using AlvaVel.Helpers;
using System.Collections.Generic;
using Android.Hardware;
using SQLite;

using AlvaVel.Services;
using Android.Telephony;
using System.Text;
using Android;
using PCLStorage;
using static PCLStorage.FileAccess;
using System.Threading.Tasks;
using System.Net.Http;
using AndroidX.Core.App;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace AlvaVel.Common
{
    /// <summary>
    /// Registered as a non-launcher activity; the theme given here applies unless OnCreate replaces
    /// it with SetTheme before inflating the layout.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/Theme.MyTheme", MainLauncher = false)]
    class SettingLocation : Activity
    {
        /// <summary>
        /// Shared settings accessor used by SetToggle, GPSBarChanged, SaveGMToggleOn and the
        /// lifecycle overrides; most toggle handlers create their own utilitys instance instead.
        /// </summary>
        utilitys _util  = new utilitys();
        /// <summary>
        /// Used only in SetToggle, to turn stored numeric strings back into doubles before they are
        /// mapped onto seek bar positions.
        /// </summary>
        CharConverters _Convert = new CharConverters();
             
        /// <summary>
        /// GPSSec shows the update interval chosen with seekBarGPS, formatted as whole seconds
        /// below one minute and as minutes plus seconds from one minute up.
        /// </summary>
        TextView GPSSec;
        SeekBar seekBarGPS;
        Switch switch1;
        Switch switch2;
        Switch switch4;
        Switch switch5;
        Switch switch6;
        Switch switch9;
        Switch switchA;
        TextView textView6;
        TextView textView8;
        TextView textView9;
        TextView textView9s;
        TextView textView10;
        TextView textView11;
        TextView textView12;
        TextView textView13;
        TextView textView14;
        TextView textView15;
        TextView textView19;
        TextView textView20;
        TextView textView21;
        TextView textView22;
        TextView textView23;
        TextView textView24;
        SeekBar seekBar1;
        SeekBar seekBar2;
        SeekBar seekBar3;
        SeekBar seekBar4;
        SeekBar seekBar5;

        /// <summary>
        /// Read from the stored AlertActive flag in OnCreate; when it is true and the geo flag is
        /// on, the sensor alert controls are made visible.
        /// </summary>
        bool AlertActive = false;
        /// <summary>
        /// Field copy of the stored SensorState, set in OnCreate only when the geo flag is on;
        /// SetToggle declares a local of the same name and uses that instead.
        /// </summary>
        bool SensorState = false;
        /// <summary>
        /// True while SetToggle writes default thresholds and positions the seek bars;
        /// seekBar2Changed and seekBar3Changed skip their min/max clamping while it is set, and
        /// SetToggle resets it to false once the positions are assigned.
        /// </summary>
        bool InitLoad = false;
        /// <summary>
        /// Static, so the value is shared by every instance of this activity; this class only reads
        /// it, to decide whether a handler speaks its confirmation through
        /// TextToSpeechImplementation.
        /// </summary>
        public static bool SpeachOn { get; set; } = false;
        /// <summary>
        /// Set in OnCreate when a dark or light theme is chosen; seekBar4Changed and SetToggle use
        /// it to pick white or black text for the gyro value when it is not shown in red.
        /// </summary>
        public static bool DisplayDarkView { get; set; } = false;
        /// <summary>
        /// Raw stored string of the geo flag; any value containing "1" lets the alert controls
        /// show, and a missing value is treated as "0".
        /// </summary>
        string GeoLicenseAktiv = "0";

        /// <summary>
        /// Hardware flags filled by SetToggle from the sensor list: Gyro, Acce and Step mark a
        /// gyroscope, accelerometer and step sensor, Magn a magnetic sensor with the MagneticSensor
        /// setting on, and MagnSwitch a magnetic sensor regardless of that setting.
        /// </summary>
        bool Gyro = false;
        bool Acce = false;
        bool Magn = false;
        bool Step = false;
        bool MagnSwitch = false;

        /// <summary>
        /// Because this override is async void, the framework continues the lifecycle as soon as an
        /// await does not complete synchronously, and the rest of the method, including
        /// SetContentView and SetToggle, then runs later as a continuation on the UI thread.
        /// </summary>
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            utilitys _Utils = new utilitys();
            bool DarkModeEnabled = false;
            String rBack = await _Utils.Vretrieveset("DarkModeEnabled");
            // Stored flags are tested with Contains("1"), so null counts as off and any string
            // holding the digit 1 counts as on.
            if (rBack != null && rBack.Contains("1"))
            {
                DarkModeEnabled = true;
            }

            // The alternative themes are applied only on API 29 or later with the stored dark mode
            // flag set; otherwise the activity keeps the theme from the Activity attribute and
            // DisplayDarkView keeps its current value.
            if (DarkModeEnabled && (int)Build.VERSION.SdkInt >= 29)
            {
                // UiMode is compared for exact equality with NightYes combined with TypeNormal, so
                // night mode together with any other UI type bits selects the light theme.
                if (this.Resources.Configuration.UiMode == (Android.Content.Res.UiMode.NightYes | Android.Content.Res.UiMode.TypeNormal))
                {                    
                    this.SetTheme(Resource.Style.Theme_LocationLowDark);
                    DisplayDarkView = true;
                }
                else
                {
                    this.SetTheme(Resource.Style.Theme_LocationLow);
                    DisplayDarkView = false;
                }
            }

            // The layout is inflated after SetTheme, because a theme set afterwards does not
            // restyle views already created.
            SetContentView(Resource.Layout.SettingLocation);
            GPSSec = FindViewById<TextView>(Resource.Id.textViewGPSSect);
            seekBarGPS = FindViewById<SeekBar>(Resource.Id.seekGPS);
            switch1 = FindViewById<Switch>(Resource.Id.switch1);
            switch2 = FindViewById<Switch>(Resource.Id.switch2);
            // Field names and layout ids differ from here on: switch4, switch5, switch6, switch9
            // and switchA are the views with ids switchA, switchB, switchE, switchI and switchJ.
            switch4 = FindViewById<Switch>(Resource.Id.switchA);
            switch5 = FindViewById<Switch>(Resource.Id.switchB);
            switch6 = FindViewById<Switch>(Resource.Id.switchE);
            switch9 = FindViewById<Switch>(Resource.Id.switchI);
            switchA = FindViewById<Switch>(Resource.Id.switchJ);
            textView6 = FindViewById<TextView>(Resource.Id.textView6);
            textView8 = FindViewById<TextView>(Resource.Id.textView8);
            textView9 = FindViewById<TextView>(Resource.Id.textView9);
            textView9s = FindViewById<TextView>(Resource.Id.textView9s);
            textView10 = FindViewById<TextView>(Resource.Id.textView10);
            textView11 = FindViewById<TextView>(Resource.Id.textView11);
            textView12 = FindViewById<TextView>(Resource.Id.textView12);
            textView13 = FindViewById<TextView>(Resource.Id.textView13);
            textView14 = FindViewById<TextView>(Resource.Id.textView14);
            textView15 = FindViewById<TextView>(Resource.Id.textView15);
            textView19 = FindViewById<TextView>(Resource.Id.textView19);
            textView20 = FindViewById<TextView>(Resource.Id.textView20);
            textView21 = FindViewById<TextView>(Resource.Id.textView21);
            textView22 = FindViewById<TextView>(Resource.Id.textView22);
            textView23 = FindViewById<TextView>(Resource.Id.textView23);
            textView24 = FindViewById<TextView>(Resource.Id.textView24);
            seekBar1 = FindViewById<SeekBar>(Resource.Id.seekBar1);
            seekBar2 = FindViewById<SeekBar>(Resource.Id.seekBar2);
            seekBar3 = FindViewById<SeekBar>(Resource.Id.seekBar3);
            seekBar4 = FindViewById<SeekBar>(Resource.Id.seekBar4);
            seekBar5 = FindViewById<SeekBar>(Resource.Id.seekBar5);

            // The sensor list dialog on textView10 is attached only when the static
            // VariablenPublic.ADMLicense string contains "1".
            if (VariablenPublic.ADMLicense.Contains("1"))
            {
                textView10.Click += text10_Click;
            }
            
            // The geo flag gates the alert controls below; a missing value falls back to "0",
            // which hides them.
            String GeoLicense_ = await _util.Vretrieveset("GeoLicenseAktiv");
            if (GeoLicense_ != null)
            {
                GeoLicenseAktiv = GeoLicense_.ToString();
            }
            else
            {
                GeoLicenseAktiv = "0";
            }
            // Three visibility outcomes: geo flag on with AlertActive shows the alert controls,
            // geo flag on without AlertActive hides them, and geo flag off hides them as well.
            if (GeoLicenseAktiv.Contains("1"))
            {                
                // AlertActive and SensorState are read only when the geo flag is on; otherwise
                // both fields keep their false defaults.
                String rBackString = await _util.Vretrieveset("AlertActive");
                if (rBackString != null && rBackString.Contains("1"))
                {
                    AlertActive = true;
                }

                String _SensorState  = await _util.Vretrieveset("SensorState");
                if (_SensorState != null && _SensorState.Contains("1"))
                {
                    SensorState = true;
                }

                // switch1 is explicitly enabled here; the other alert views only change
                // visibility, leaving their enabled state to SetToggle.
                if (AlertActive)
                {
                    switch1.Visibility = ViewStates.Visible;
                    switch1.Enabled = true;
                    switch4.Visibility = ViewStates.Visible;
                    switch5.Visibility = ViewStates.Visible;
                    switchA.Visibility = ViewStates.Visible;
                    textView6.Visibility = ViewStates.Visible;
                    textView8.Visibility = ViewStates.Visible;
                    textView9.Visibility = ViewStates.Visible;
                    textView9s.Visibility = ViewStates.Visible;
                    textView10.Visibility = ViewStates.Visible;
                    textView11.Visibility = ViewStates.Visible;
                    textView12.Visibility = ViewStates.Visible;
                    textView13.Visibility = ViewStates.Visible;
                    textView14.Visibility = ViewStates.Visible;
                    textView15.Visibility = ViewStates.Visible;
                    textView20.Visibility = ViewStates.Visible;
                    textView21.Visibility = ViewStates.Visible;
                    textView22.Visibility = ViewStates.Visible;
                    textView23.Visibility = ViewStates.Visible;
                    seekBar1.Visibility = ViewStates.Visible;
                    seekBar2.Visibility = ViewStates.Visible;
                    seekBar3.Visibility = ViewStates.Visible;
                    seekBar4.Visibility = ViewStates.Visible;
                    seekBar5.Visibility = ViewStates.Visible;
                    switch9.Visibility = ViewStates.Visible;
                }
                else
                {
                    // textView19 is hidden in both hiding branches; SetToggle can show it again
                    // when the debug switch or the stored ADMLicense contains "1".
                    switch1.Visibility = ViewStates.Gone;
                    switch4.Visibility = ViewStates.Gone;
                    switch5.Visibility = ViewStates.Gone;
                    switch9.Visibility = ViewStates.Gone;
                    switchA.Visibility = ViewStates.Gone;
                    textView6.Visibility = ViewStates.Gone;
                    textView8.Visibility = ViewStates.Gone;
                    textView9.Visibility = ViewStates.Gone;
                    textView9s.Visibility = ViewStates.Gone;
                    textView10.Visibility = ViewStates.Gone;
                    textView11.Visibility = ViewStates.Gone;
                    textView12.Visibility = ViewStates.Gone;
                    textView13.Visibility = ViewStates.Gone;
                    textView14.Visibility = ViewStates.Gone;
                    textView15.Visibility = ViewStates.Gone;
                    textView20.Visibility = ViewStates.Gone;
                    textView21.Visibility = ViewStates.Gone;
                    textView22.Visibility = ViewStates.Gone;
                    textView23.Visibility = ViewStates.Gone;
                    textView19.Visibility = ViewStates.Gone;
                    seekBar1.Visibility = ViewStates.Gone;
                    seekBar2.Visibility = ViewStates.Gone;
                    seekBar3.Visibility = ViewStates.Gone;
                    seekBar4.Visibility = ViewStates.Gone;
                    seekBar5.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                // With the geo flag off, switch9 and textView9s are not touched here; SetToggle
                // hides both later for the same reason.
                switch1.Visibility = ViewStates.Gone;
                switch4.Visibility = ViewStates.Gone;
                switch5.Visibility = ViewStates.Gone;
                switchA.Visibility = ViewStates.Gone;
                textView6.Visibility = ViewStates.Gone;
                textView8.Visibility = ViewStates.Gone;
                textView9.Visibility = ViewStates.Gone;
                textView10.Visibility = ViewStates.Gone;
                textView11.Visibility = ViewStates.Gone;
                textView12.Visibility = ViewStates.Gone;
                textView13.Visibility = ViewStates.Gone;
                textView14.Visibility = ViewStates.Gone;
                textView15.Visibility = ViewStates.Gone;
                textView20.Visibility = ViewStates.Gone;
                textView21.Visibility = ViewStates.Gone;
                textView22.Visibility = ViewStates.Gone;
                textView23.Visibility = ViewStates.Gone;
                textView19.Visibility = ViewStates.Gone;
                seekBar1.Visibility = ViewStates.Gone;
                seekBar2.Visibility = ViewStates.Gone;
                seekBar3.Visibility = ViewStates.Gone;
                seekBar4.Visibility = ViewStates.Gone;
                seekBar5.Visibility = ViewStates.Gone;
            }

            // Handlers are attached before SetToggle runs, so each Progress value SetToggle
            // assigns raises ProgressChanged whenever it differs from the current position, and
            // the handler stores the value again and sets SensorConfigChange.
            seekBarGPS.ProgressChanged += GPSBarChanged;
            seekBar1.ProgressChanged += seekBar1Changed;
            seekBar2.ProgressChanged += seekBar2Changed;
            seekBar3.ProgressChanged += seekBar3Changed;
            seekBar4.ProgressChanged += seekBar4Changed;
            seekBar5.ProgressChanged += seekBar5Changed;

            // Each switch saves its setting on Click rather than on a checked-change event, so the
            // Checked assignments made in SetToggle and in the handlers do not call these save
            // methods.
            switch1.Click += delegate
            {
                if (switch1.Checked == true)
                {
                    SaveToggleOn();
                }
                else
                {
                    SaveToggleOff();
                }
            };

            // switch2 turns SMS receiving on or off; switching it on can lead to a ReceiveSms
            // permission notice through SaveSMSToggleOn.
            switch2.Click += delegate
            {
                if (switch2.Checked == true)
                {
                    SaveSMSToggleOn();
                }
                else
                {
                    SaveSMSToggleOff();
                }
            };

            // switch4 controls the step sensor; SaveGoToggleOn may uncheck it again when a step
            // sensor error is stored or the activity recognition permission is missing.
            switch4.Click += delegate
            {

                if (switch4.Checked == true)
                {
                    SaveGoToggleOn();
                }
                else
                {
                    SaveGoToggleOff();
                }
            };
            switch5.Click += delegate
            {
                if (switch5.Checked == true)
                {
                    SaveGYToggleOn();
                }
                else
                {
                    SaveGYToggleOff();
                }
            };
            // switch6 stores AllowRemoteCallTrigger; SaveSMSToggleOn enables it, while
            // SaveSMSToggleOff disables and clears it.
            switch6.Click += delegate
            {
                if (switch6.Checked == true)
                {
                    SaveRCToggleOn();
                }
                else
                {
                    SaveRCToggleOff();
                }
            };
            // switch9 stores GPSMovingEnergy and follows the step sensor: SaveGoToggleOff and
            // SaveToggleOff disable and uncheck it.
            switch9.Click += delegate
            {
                if (switch9.Checked == true)
                {
                    SaveGMToggleOn();
                }
                else
                {
                    SaveGMToggleOff();
                }
            };
            // switchA stores MagneticSensor and also enables or disables the two magnetic
            // threshold bars, seekBar2 and seekBar3.
            switchA.Click += delegate
            {
                if (switchA.Checked == true)
                {
                    SaveToggleMagnOn();
                }
                else
                {
                    SaveToggleMagnOff();
                }
            };

            // SetToggle has to finish before the permission wait below; it loads the stored
            // values, fixes control states and fills the hardware fields that SaveToggleOn relies
            // on.
            await SetToggle();

            // On start a location permission notice may appear, and if background location is
            // still missing after a wait, a dialog closes the activity.
            UserNotice StartNotice = new UserNotice();            
            int CounterW = 0;
            bool SleepWait = false;
            bool _ShowIt = true;
            // The background location check runs only on API 29 or later and only when fine
            // location is already granted; background location is a separate runtime permission
            // from API 29 on.
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessFineLocation) == Permission.Granted && (int)Build.VERSION.SdkInt >= 29)
            {
                // Shows at most one prompt: the fine location notice, otherwise the background
                // location notice, or nothing when both are granted.
                if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Manifest.Permission.AccessFineLocation) != Permission.Granted)
                {
                    StartNotice.DialogMessageLocation(this);
                }                       
                else if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Manifest.Permission.AccessBackgroundLocation) != Permission.Granted)
                {
                    StartNotice.DialogMessageBackgroundLocation(this);
                }
                else
                {
                    _ShowIt = false;
                }
                // Polls once a second and stops after the eleventh pass, about eleven seconds,
                // giving the user time to answer the prompt; _ShowIt ends up holding only the
                // result of the last check.
                do
                {
                    await Task.Delay(1000);
                    CounterW += 1;//Warten auf die gewünschte Permission
                    if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessBackgroundLocation) != Permission.Granted)
                    {
                        _ShowIt = true;
                    }
                    else
                    {
                        _ShowIt = false;
                    }
                    if (CounterW == 11)
                    {
                        SleepWait = true;
                    }
                } while (SleepWait == false);

                // If background location is still missing after the wait, a dialog offers OK,
                // which closes the activity, or the negative button, which resets the notice flag
                // and shows the prompt again.
                if (_ShowIt == true)
                {
                    try
                    {
                        new AlertDialog.Builder(this)

                            .SetCancelable(true)
                            .SetPositiveButton(Resource.String.OkButton, Press_OK_BS)
                            .SetNegativeButton(Resource.String.NegativeButton, Press_Set_Again)
                            .SetMessage(Resource.String.LocationCoarseM)
                            .SetTitle(Resource.String.LocationCoarseH)
                            .Show();
                        // Unless the user picks a button first, the activity closes ten seconds
                        // after the dialog appears; the empty catch swallows any exception from
                        // building the dialog or from Finish.
                        await Task.Delay(10000);

                        Finish();
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Turning the magnetic sensor on also enables both magnetic threshold bars, so the bars
        /// follow switchA without running SetToggle again.
        /// </summary>
        async void SaveToggleMagnOn()
        {
            utilitys Util = new utilitys();
            await Util.Vsaveset("MagneticSensor", "1");
            seekBar3.Enabled = true;
            seekBar2.Enabled = true;
        }

        /// <summary>
        /// Stores "0" and locks both magnetic bars; SaveToggleOff and SetToggle write the same "0"
        /// when the master sensor state is off.
        /// </summary>
        async void SaveToggleMagnOff()
        {
            utilitys Util = new utilitys();
            await Util.Vsaveset("MagneticSensor", "0");
            seekBar3.Enabled = false;
            seekBar2.Enabled = false;
        }

        /// <summary>
        /// Builds one line per sensor from Sensor.ToString() and shows them in a dialog; with an
        /// empty sensor list nothing is shown.
        /// </summary>
        private void text10_Click(object sender, EventArgs e)
        {
            SensorManager mSensorManager = (SensorManager)GetSystemService(Context.SensorService);
            IList<Android.Hardware.Sensor> sensorList = mSensorManager.GetSensorList(SensorType.All);
                     
            String output = "";
            if ((sensorList.Count) > 0)
            {
                foreach (Android.Hardware.Sensor sensor in sensorList)
                {
                    output = output + "\n- " + sensor.ToString();
                }

                String Title = "Sensor Device Overview";
                String Message = "\n " + output;
                String OkText = "OK";

                new AlertDialog.Builder(this)
                         .SetPositiveButton(OkText, Okay_True)
                         .SetMessage(Message)
                         .SetTitle(Title)
                         .Show();
            }
        }

        /// <summary>
        /// Positive button handler for the sensor list dialog; it does nothing, and the dialog
        /// dismisses itself on the press.
        /// </summary>
        private void Okay_True(object sender, DialogClickEventArgs e)
        {

        }

        /// <summary>
        /// Negative button of the background location dialog: stores Show_LocationNotice as "0"
        /// before asking UserNotice to show the background location prompt again.
        /// </summary>
        async void Press_Set_Again(object sender, DialogClickEventArgs e)
        {
            UserNotice StartNotice = new UserNotice();
            utilitys Util = new utilitys();

            await Util.Vsaveset("Show_LocationNotice", "0");
            StartNotice.DialogMessageBackgroundLocation(this);
        }

        /// <summary>
        /// Positive button of the background location dialog; closes the activity at once instead
        /// of waiting for the ten second delay in OnCreate.
        /// </summary>
        void Press_OK_BS(object sender, DialogClickEventArgs e)
        {
            try
            {
                Finish();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Stores GPSMovingEnergy as "1" after an optional spoken confirmation, writing through the
        /// shared _util field.
        /// </summary>
        async void SaveGMToggleOn()
        {
            utilitys Util = new utilitys();
            Resources res = this.Resources;
            if (SpeachOn)
            {
                TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                tTS.Speak(this, res.GetString(Resource.String.SpeachGMDDon));
            }
            await _util.Vsaveset("GPSMovingEnergy", "1");
        }

        /// <summary>
        /// Switching moving energy off also stores GPSLowPower as "2", the same value
        /// SaveGoToggleOff and SaveToggleOff write.
        /// </summary>
        async void SaveGMToggleOff()
        {
            utilitys Util = new utilitys();
            Resources res = this.Resources;
            if (SpeachOn)
            {
                TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                tTS.Speak(this, res.GetString(Resource.String.SpeachGMDDoff));
            }
            await Util.Vsaveset("GPSMovingEnergy", "0");
            await Util.Vsaveset("GPSLowPower", "2");
        }

        /// <summary>
        /// Only stores AllowRemoteCallTrigger; switch6's enabled state is managed by the SMS toggle
        /// methods and SetToggle.
        /// </summary>
        async void SaveRCToggleOff()
        {
            utilitys Util = new utilitys();
            Resources res = this.Resources;
            if (SpeachOn)
            {
                TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                tTS.Speak(this, res.GetString(Resource.String.SpeachRCToff));
            }
            await Util.Vsaveset("AllowRemoteCallTrigger", "0");
        }

        async void SaveRCToggleOn()
        {
            utilitys Util = new utilitys();
            Resources res = this.Resources;
            if (SpeachOn)
            {
                TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                tTS.Speak(this, res.GetString(Resource.String.SpeachRcTon));
            }
            await Util.Vsaveset("AllowRemoteCallTrigger", "1");
        }

        /// <summary>
        /// Each accelerometer bar change first marks SensorConfigChange as "1", then stores half
        /// the bar position as SensorAccelermin.
        /// </summary>
        async void seekBar1Changed(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            utilitys _Utils = new utilitys();
            await _Utils.Vsaveset("SensorConfigChange", "1");

            // Bar positions map to 0.5 steps: position 20 gives "10" and position 21 gives "10.5",
            // with the decimal separator taken from the current culture.
            String Accelermin = ((Convert.ToDouble(e.Progress) / 2)).ToString();

            textView9.Text = (Accelermin) + " m/s "; //10,2 m/s (95%)            

            await _Utils.Vsaveset("SensorAccelermin", Accelermin);
        }

        /// <summary>
        /// Stores the lower magnetic threshold as a third of the bar position, with position 0
        /// treated as 1, so the lowest stored value is 1/3.
        /// </summary>
        async void seekBar2Changed(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            utilitys _Utils = new utilitys();
            await _Utils.Vsaveset("SensorConfigChange", "1");
            double Sum = Convert.ToDouble(e.Progress);
            if (Sum == 0)
            {
                Sum = 1;
            }

            // Outside InitLoad the lower bar may not pass the upper one: with seekBar3 at 39,
            // moving seekBar2 to 45 resets it to 39, and that assignment raises this handler again
            // with the clamped position.
            if ((Sum > seekBar3.Progress) && (InitLoad == false))
            {
                seekBar2.Progress = seekBar3.Progress;
            }

            // Position 5 gives 5/3, displayed as " 1.67 g" by the width-5, two-decimal format and
            // stored with full precision.
            double Magnetmin = Sum / 3;
            textView12.Text = string.Format("{0,5:0.00}", (Magnetmin)) + " g ";
            
            await _Utils.Vsaveset("SensorMagnetmin", Magnetmin.ToString());
        }

        /// <summary>
        /// Upper magnetic threshold, mirroring seekBar2Changed: position 0 counts as 1, and outside
        /// InitLoad the bar is pushed back up to seekBar2's position if it falls below it.
        /// </summary>
        async void seekBar3Changed(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            utilitys _Utils = new utilitys();
            await _Utils.Vsaveset("SensorConfigChange", "1");
            double Sum = Convert.ToDouble(e.Progress);
            if (Sum == 0)
            {
                Sum = 1;
            }
            if ((Sum < seekBar2.Progress) && (InitLoad == false))
            {
                seekBar3.Progress = seekBar2.Progress;
            }

            // Position 39 stores 13 and shows "13.00 g".
            double Magnetmax = Sum / 3;
            textView14.Text = string.Format("{0,5:0.00}", (Magnetmax)) + " g ";
            
            await _Utils.Vsaveset("SensorMagnetmax", Magnetmax.ToString());
        }

        /// <summary>
        /// Gyro threshold: the stored value is the bar position divided by 2.22, while the label
        /// shows five times that value in rad/s.
        /// </summary>
        async void seekBar4Changed(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            utilitys _Utils = new utilitys();
            await _Utils.Vsaveset("SensorConfigChange", "1");
            // Position 3 gives about 1.351, shown as " 6.76 rad /s"; position 20 gives about
            // 9.009, the first position above 9, which turns the label red.
            double GyroMinrad = (Convert.ToDouble(e.Progress) / 2.22);

            textView21.Text = string.Format("{0,5:0.00}", (GyroMinrad * 5)) + " rad /s";
            if (GyroMinrad > 9)
            {
                textView21.SetTextColor(Android.Graphics.Color.Red);
            }
            else
            {
                if (DisplayDarkView)
                {
                    textView21.SetTextColor(Android.Graphics.Color.White);
                }
                else
                {
                    textView21.SetTextColor(Android.Graphics.Color.Black);
                }
            }
            await _Utils.Vsaveset("GyroMinrad", GyroMinrad.ToString());
        }

        /// <summary>
        /// Gyro delay in 30 ms steps: position 67 stores "2010" and shows "2010 ms".
        /// </summary>
        async void seekBar5Changed(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            utilitys _Utils = new utilitys();
            await _Utils.Vsaveset("SensorConfigChange", "1");
            String GyroMaxDelay = ((Convert.ToDouble(e.Progress) * 30)).ToString();

            textView23.Text = GyroMaxDelay + " ms";

            await _Utils.Vsaveset("GyroMaxDelay", GyroMaxDelay);
        }

        /// <summary>
        /// Maps the bar to an interval of 30 s plus 6.9 s per step, shows it in GPSSec, and stores
        /// it along with a third of it as the fastest interval and the LSUpdate and GPSUpdate
        /// flags.
        /// </summary>
        async void GPSBarChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            double Progress = Convert.ToDouble(e.Progress);
            double ProgressSec = 0;
            double Sekunden = 0;
            double Minuten = 0;
            String Text = "";
            String TimeType = " Sekunden";
            // Position 0 gives 30000 ms, position 10 gives 99000 ms and position 100 gives 720000
            // ms, the default SetToggle writes.
            ProgressSec = (Progress * 6900) + 30000;

            // From 60000 ms up the label shows whole minutes plus leftover seconds; below that it
            // shows whole seconds, so 30000 ms becomes "30 Sekunden".
            if (ProgressSec > 59999)
            {
                TimeType = " Minuten";
                Minuten = (ProgressSec / 1000) / 60;
                // Convert.ToInt32 rounds the seconds to an integer before the integer division by
                // 60, giving whole minutes: 99000 ms becomes 99 s and then 1.
                Sekunden = Convert.ToInt32(Math.Abs(ProgressSec) / 1000) / 60;
                Minuten = Minuten - Convert.ToDouble(Sekunden);
                // The leftover fraction of a minute becomes seconds through /100*60 and the later
                // *100, which together multiply by 60: 1.65 minus 1 leaves 0.65, then 0.39, then
                // 39, so the label reads "1 Min. 39 Sek.".
                Minuten = (Minuten / 100) * 60;
                Text = Sekunden.ToString() + " Min. " + Convert.ToInt32(Minuten * 100).ToString() + " Sek.";
            }
            else
            {
                TimeType = " Sekunden";
                Sekunden = Math.Abs(ProgressSec / 1000);
                Text = Convert.ToInt32(Sekunden).ToString() + TimeType;
            }
            GPSSec.Text = Text; //20 sec.

            // The fastest interval is stored as a third of the chosen interval, for example 33000
            // for 99000 ms.
            await _util.Vsaveset("UpdateIntervalInMilliseconds", (ProgressSec).ToString());
            await _util.Vsaveset("FastestUpdateIntervalInMilliseconds", ((ProgressSec) / 3).ToString());
            // LSUpdate and GPSUpdate are set to "1" on each change; OnDestroy and OnBackPressed
            // also set GPSUpdate.
            await _util.Vsaveset("LSUpdate", "1");
            await _util.Vsaveset("GPSUpdate", "1");
        }

        /// <summary>
        /// Reads the stored settings, the current permissions and the sensor hardware, then sets
        /// the controls' checked, enabled and visible states and the seek bar positions, saving
        /// defaults for missing values and "0" for features that cannot run. It returns true in
        /// every path that finishes; callers await it for ordering.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> SetToggle()
        {
            double Sekunden = 0;
            double Minuten = 0;
            double secProgr = 0;
            String Text = "";
            String TimeType = " Sekunden";

            String ADMLicense = "0";
            String UpdateIntervalInMilliseconds = "";
            // ADMLicense is read here from the settings store, separately from the static
            // VariablenPublic.ADMLicense used in OnCreate.
            String rBackString3 = await _util.Vretrieveset("ADMLicense");
            if (rBackString3 != null)
            {
                ADMLicense = rBackString3.ToString();
            }
            else
            {
                ADMLicense = "0";
            }

            // On first run the interval defaults to 720000 ms with a fastest interval of 180000
            // ms, and both are saved.
            String rBackString = await _util.Vretrieveset("UpdateIntervalInMilliseconds");
            if (rBackString != null)
            {
                UpdateIntervalInMilliseconds = rBackString.ToString();
            }
            else
            {
                await _util.Vsaveset("UpdateIntervalInMilliseconds", "720000");
                await _util.Vsaveset("FastestUpdateIntervalInMilliseconds", "180000");
                UpdateIntervalInMilliseconds = "720000";
                rBackString = "720000";
            }
            int Milliseconds = 60000;
            if (rBackString != null)
            {
                Milliseconds = Convert.ToInt32(UpdateIntervalInMilliseconds);                
            }
            else
            {
                FinishAndRemoveTask();
                Finish();
            }

            // Inverse of GPSBarChanged's mapping using integer division: 720000 ms gives (720000 -
            // 30000) / 6900 = 100, and 99000 ms gives 10.
            int secProgress = (Milliseconds - 30000) / 6900; //> 30000 / 6900
            Sekunden = Milliseconds;
            // Same label formatting as GPSBarChanged, with secProgr holding the whole minutes and
            // Minuten the leftover seconds.
            if (Milliseconds > 59999)
            {
                TimeType = " Minuten";
                Minuten = (Sekunden / 1000) / 60;
                secProgr = Convert.ToInt32(Math.Abs(Sekunden) / 1000) / 60;
                Minuten = Minuten - Convert.ToDouble(secProgr);
                Minuten = (Minuten / 100) * 60;
                Text = secProgr.ToString() + " Min. " + Convert.ToInt32(Minuten * 100).ToString() + " Sek.";
            }
            else
            {
                TimeType = " Sekunden";
                Minuten = Math.Abs(Sekunden / 1000);
                Text = Convert.ToInt32(Minuten).ToString() + TimeType;
            }            
            // Assigning Progress raises ProgressChanged when the position changes, so
            // GPSBarChanged re-saves the interval derived from this position and sets LSUpdate and
            // GPSUpdate.
            seekBarGPS.Progress = Convert.ToInt32(secProgress);
            GPSSec.Text = Text; //20 sec.

            
            // This local hides the SensorState field, which OnCreate set only when the geo flag is
            // on; the code below uses the freshly read value.
            bool SensorState = false;
            String _SensorState = await _util.Vretrieveset("SensorState");
            if (_SensorState != null && _SensorState.Contains("1"))
            {
                SensorState = true;
            }
            // Sensor state off disables the step, gyro and magnetic switches and clears the stored
            // MagneticSensor flag; when it is on, switch4 is left for the step checks below.
            if (SensorState == true)
            {
                switch1.Checked = true;
                switch5.Enabled = true;
                switchA.Enabled = true;
            }
            else
            {
                switch1.Checked = false;
                switch4.Enabled = false;
                switch5.Enabled = false;                
                switchA.Enabled = false;
                await _util.Vsaveset("MagneticSensor", "0");
            }

            // The gyro flag only checks switch5 here; it is unchecked later when no gyroscope is
            // found.
            bool GyroScopeSensorState = false;
            String _GyroScopeSensorState = await _util.Vretrieveset("GyroScopeSensorState");
            if (_GyroScopeSensorState != null && _GyroScopeSensorState.Contains("1"))
            {
                GyroScopeSensorState = true;
            }
            if (GyroScopeSensorState == true)
            {
                switch5.Checked = true;
            }

            // DebugSwitch or the stored ADMLicense containing "1" makes textView19 visible with
            // step or restart diagnostics.
            bool DebugSw = false;
            String rBackString6 = await _util.Vretrieveset("DebugSwitch");
            if (rBackString6 != null && rBackString6.Contains("1"))
            {
                DebugSw = true;
            }
            bool SteppSensorState = false;
            String _SteppSensorState = await _util.Vretrieveset("SteppSensorState");
            if (_SteppSensorState != null && _SteppSensorState.Contains("1"))
            {
                SteppSensorState = true;
            }

            // With the step sensor on, switch4 is checked, switch9 is enabled and textView19
            // receives the latest step count and how long ago the last step tick was recorded.
            if (SteppSensorState)
            {
                String Tick_S = DateTime.UtcNow.Ticks.ToString();
                
                String rBackString11 = await _util.Vretrieveset("SteppSensorTimeTick");
                if (rBackString11 != null)
                {
                    Tick_S = rBackString11.ToString();
                }
                else
                {
                    Tick_S = DateTime.UtcNow.Ticks.ToString();
                }
                // Ticks are 100 ns units, so the difference is wrapped in a TimeSpan and read as
                // minutes; without a stored tick the current time is used and the age comes out
                // near 0.
                long _LongNow = DateTime.UtcNow.Ticks;
                long _Ticks = Convert.ToInt64(Tick_S);
                long DiffLongSeksAgo = _LongNow - _Ticks;
                var DiffSecondsAgo = new TimeSpan(DiffLongSeksAgo);
                double DiffMinutesAgo = DiffSecondsAgo.TotalMinutes;


                switch4.Checked = true;
                String _SteppCount = await _util.Vretrieveset("SteppCount");
                String _SteppCount2 = await _util.Vretrieveset("SteppCount2");
                String SteppCount2_VAR = "n/v";

                // When SteppCount is missing, textView19 shows an error text with SteppCount2_VAR,
                // which is still "n/v" at that point.
                if (_SteppCount != null)
                {
                    // SensorServiceStarted containing "1" selects the "gestartet." state text,
                    // anything else "nicht gestartet.".
                    String StateText = "nicht gestartet.";
                    String RService = await _util.Vretrieveset("SensorServiceStarted");
                    if (RService != null && RService.Contains("1"))
                    {
                        StateText = "gestartet.";
                    }

                    if (_SteppCount2 != null)
                    {
                        SteppCount2_VAR = _SteppCount2.ToString();
                    }
                    textView19.Text =  "Stepps: " + SteppCount2_VAR.ToString() + " zuletzt vor " + string.Format("{0,5:0.00}", (DiffMinutesAgo)) + " Minuten und SensorService " + StateText;//Letzte Stepps seit 1673 Minuten und SensorService gestartet.

                }
                else
                {
                    textView19.Text = "Fehler Stepp-Detector " + SteppCount2_VAR.ToString(); //Sensordetector konnte nicht gestartet werden
                }

                if (DebugSw == true || ADMLicense.Contains("1"))
                {
                    textView19.Visibility = ViewStates.Visible;
                }
                switch9.Enabled = true;
            }
            else
            {
                // With the step sensor off, switch9 is disabled and unchecked and GPSMovingEnergy
                // is stored as "0", as in SaveGoToggleOff.
                switch4.Checked = false;
                if (DebugSw == true || ADMLicense.Contains("1"))
                {
                    textView19.Visibility = ViewStates.Visible;
                    String SensorRestart = DateTime.UtcNow.Ticks.ToString();

                    // Without a stored restart tick the current ticks are saved, so this visit
                    // shows about 0 minutes and later visits measure from that moment until the
                    // tick is overwritten.
                    String MServiceStarted = await _util.Vretrieveset("SensorServiceRestartTick");

                    if (MServiceStarted != null)
                    {
                        SensorRestart = MServiceStarted.ToString();
                    }
                    else
                    {
                        await _util.Vsaveset("SensorServiceRestartTick", SensorRestart);
                    }
                    long _LongNow = DateTime.UtcNow.Ticks;
                    long _Ticks = Convert.ToInt64(SensorRestart);
                    long DiffLongSeksAgo = _LongNow - _Ticks;
                    var DiffSecondsAgo = new TimeSpan(DiffLongSeksAgo);
                    double DiffMinutesAgo = DiffSecondsAgo.TotalMinutes;
                    
                    textView19.Text = "Letzter Bewegungssensor Neustart vor " + string.Format("{0,5:0.00}", (DiffMinutesAgo)) + " Minuten";
                }
                switch9.Enabled = false;
                switch9.Checked = false;
                
                await _util.Vsaveset("GPSMovingEnergy", "0");
            }

            // The geo flag, GPSMovingEnergy and the SMS licence flag are read here as locals;
            // together with the permissions they decide switch9 and the master switch below.
            bool GeoLicense = false;
            String rBackString5 = await _util.Vretrieveset("GeoLicenseAktiv");
            if (rBackString5 != null && rBackString5.Contains("1"))
            {
                GeoLicense = true;
            }
            bool GPSMovingEnergy = false;
            String rBackString4 = await _util.Vretrieveset("GPSMovingEnergy");
            if (rBackString4 != null && rBackString4.Contains("1"))
            {
                GPSMovingEnergy = true;
            }

            bool PowerState = false;
            String _PowerState = await _util.Vretrieveset("PowerState");
            if (_PowerState != null && _PowerState.Contains("1"))
            {
                PowerState = true;
            }
            // A PowerState containing "1" disables the master sensor switch, leaving its checked
            // state as set above.
            if (PowerState)
            {
                switch1.Enabled = false;
            }

            bool SMSReceiver = false;
            String rBackString8 = await _util.Vretrieveset("SMSReceiver");
            if (rBackString8 != null && rBackString8.Contains("1"))
            {
                SMSReceiver = true;
            }

            if (SMSReceiver)
            {
                switch2.Checked = true;
            }
            else
            {
                switch2.Checked = false;
            }

            bool AllowRemoteCallTrigger = false;
            String rBackString9 = await _util.Vretrieveset("AllowRemoteCallTrigger");
            if (rBackString9 != null && rBackString9.Contains("1"))
            {
                AllowRemoteCallTrigger = true;
            }

            if (AllowRemoteCallTrigger)
            {
                switch6.Checked = true;
            }
            else
            {
                switch6.Checked = false;
            }

            // switch6 follows switch2's enabled state as it stands at this point; if switch2 is
            // disabled, remote call triggering is unchecked, disabled and stored as "0".
            if (switch2.Enabled)
            {
                switch6.Enabled = true;
            }
            else
            {
                switch6.Checked = false;
                switch6.Enabled = false;
                await _util.Vsaveset("AllowRemoteCallTrigger", "0");
                AllowRemoteCallTrigger = false;
            }

            bool SMSLicense = false;
            String rBackString10 = await _util.Vretrieveset("SMSAllertLicAktive");
            if (rBackString10 != null && rBackString10.Contains("1"))
            {
                SMSLicense = true;
            }
            // AccessFineLocation is set here when CallPhone is granted; only then is ReceiveSms
            // checked, and a granted ReceiveSms enables switch2. Without CallPhone, switch6 is
            // cleared and AllowRemoteCallTrigger stored as "0".
            bool AccessFineLocation = false;
            List<String> MissingPermissions = new List<String>();
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.CallPhone) != Android.Content.PM.Permission.Granted)
            {                
                MissingPermissions.Add(Manifest.Permission.CallPhone);
            }
            else
            {
                AccessFineLocation = true;
            }

            if (AccessFineLocation)
            {
                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReceiveSms) != Android.Content.PM.Permission.Granted)
                {
                    MissingPermissions.Add(Manifest.Permission.ReceiveSms);
                }
                else
                {
                    switch2.Enabled = true;
                }
            }
            else
            {
                switch6.Enabled = false;
                switch6.Checked = false;
                await _util.Vsaveset("AllowRemoteCallTrigger", "0");
            }

            // The BodySensors and SendSms results feed both the permission request and the master
            // switch condition further down.
            bool BodySensorsAllow = false;
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.BodySensors) != Android.Content.PM.Permission.Granted)
            {
                //Permission einholen
                MissingPermissions.Add(Manifest.Permission.BodySensors);
            }
            else
            {
                BodySensorsAllow = true;
            }

            bool SMSAllow = false;
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.SendSms) != Android.Content.PM.Permission.Granted)
            {
                //Permission einholen
                MissingPermissions.Add(Manifest.Permission.SendSms);
            }
            else
            {
                SMSAllow = true;
            }

            // Missing permissions are requested together under request code 1; the request is
            // asynchronous, so the control states set in this call still reflect the permissions
            // as they were before the dialog.
            if (MissingPermissions.Count > 0)
            {
                ActivityCompat.RequestPermissions(this, MissingPermissions.ToArray(), 0x1);
            }

            // switch9 mirrors GPSMovingEnergy only with the geo flag on and BodySensors granted;
            // otherwise it is unchecked and the setting stored as "0".
            if (GeoLicense && BodySensorsAllow)
            {
                if (GPSMovingEnergy)
                {
                    switch9.Checked = true;
                }
                else
                {
                    switch9.Checked = false;
                }
            }
            else
            {
                switch9.Checked = false;
                await _util.Vsaveset("GPSMovingEnergy", "0");
            }
            
            // Without the geo flag, switch9 and textView9s are also hidden.
            if (!GeoLicense)
            {
                switch9.Checked = false;
                switch9.Visibility = ViewStates.Gone;
                textView9s.Visibility = ViewStates.Gone;
                await _util.Vsaveset("GPSMovingEnergy", "0");
            }

            bool AllowFineLocation = false;
            String rBackString7 = await _util.Vretrieveset("AllowFineLocation");
            if (rBackString7 != null && rBackString7.Contains("1"))
            {
                AllowFineLocation = true;
            }
            // A granted fine location permission overrides the stored AllowFineLocation flag and
            // is written back as "1"; a revoked permission does not reset the stored flag.
            if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.AccessFineLocation) == Permission.Granted)
            {
                AllowFineLocation = true;
                await _util.Vsaveset("AllowFineLocation", "1");
            }

            // The master and step switches are disabled and unchecked, SensorState is stored as
            // "0" and the sensor service is stopped when any requirement fails: fine location
            // missing while the sensor state is on, or BodySensors, the geo flag, the SMS licence
            // flag or SendSms missing. With every permission granted but SMSAllertLicAktive unset,
            // the sensors are still switched off.
            if ((!AllowFineLocation && SensorState == true) || BodySensorsAllow == false || GeoLicense == false || SMSLicense == false || SMSAllow == false)
            {
                switch1.Enabled = false;
                switch1.Checked = false;
                switch4.Enabled = false;
                switch4.Checked = false;
                seekBar1.Enabled = false;
                seekBar2.Enabled = false;
                seekBar3.Enabled = false;
                await _util.Vsaveset("SensorState", "0");
                // The stop is wrapped in an empty catch, so a failure while stopping SensorService
                // does not abort the rest of SetToggle.
                try
                {
                    await _util.Vsaveset("SensorServiceStarted", "0");
                    Intent servIntent = new Intent(this, typeof(SensorService));
                    StopService(servIntent);
                }
                catch
                {
                }
            }

            // Without fine location the GPS interval bar is locked, and switch9 is hidden and
            // cleared even when the step sensor is on.
            if (!AllowFineLocation)
            {
                seekBarGPS.Enabled = false;
                switch9.Checked = false;
                switch9.Visibility = ViewStates.Gone;
                textView9s.Visibility = ViewStates.Gone;
                await _util.Vsaveset("GPSMovingEnergy", "0");
            }

            // Threshold defaults are used and saved when a value is missing: accelerometer 10,
            // magnetic 1.66 to 13, time difference 1, gyro about 1.351 and gyro delay 2010.
            double Accelermin = 10;

            String rBackString13 = await _util.Vretrieveset("SensorAccelermin");
            if (rBackString13 != null)
            {
                Accelermin = _Convert.ConvertToDouble(rBackString13.ToString());
            }
            else
            {
                await _util.Vsaveset("SensorAccelermin", Accelermin.ToString());
            }

            double Magnetmin = 1.66;

            String rBackString14 = await _util.Vretrieveset("SensorMagnetmin");
            if (rBackString14 != null)
            {
                Magnetmin = _Convert.ConvertToDouble(rBackString14.ToString());
            }
            else
            {
                await _util.Vsaveset("SensorMagnetmin", Magnetmin.ToString());
                // InitLoad is raised when a magnetic or gyro default is written, so the seek bar
                // assignments below are not clamped against each other during this load.
                InitLoad = true;
            }

            double Magnetmax = 13;

            String rBackString15 = await _util.Vretrieveset("SensorMagnetmax");
            if (rBackString15 != null)
            {
                Magnetmax = _Convert.ConvertToDouble(rBackString15.ToString());
            }
            else
            {
                await _util.Vsaveset("SensorMagnetmax", Magnetmax.ToString());
                InitLoad = true;
            }

            // SensorTimeDifSec is only ensured in storage; no control on this screen shows it.
            double TimeDifSec = 1;

            String rBackString16 = await _util.Vretrieveset("SensorTimeDifSec");
            if (rBackString16 != null)
            {
                TimeDifSec = _Convert.ConvertToDouble(rBackString16.ToString());
            }
            else
            {
                await _util.Vsaveset("SensorTimeDifSec", TimeDifSec.ToString());
            }

            bool MagneticSensor = false;
            String rBackString18 = await _util.Vretrieveset("MagneticSensor");
            if (rBackString18 != null && rBackString18.Contains("1"))
            {
                MagneticSensor = true;
            }

            // switchA starts checked only when the magnetic flag and the sensor state are both on;
            // the hardware checks below can still clear it.
            if (MagneticSensor && SensorState)
            {
                switchA.Checked = true;
            }

            // The hardware fields are only ever set to true in this loop, so a flag found by an
            // earlier SetToggle call stays true for the life of the activity.
            IList<Android.Hardware.Sensor> sensorList = ((SensorManager)GetSystemService(Context.SensorService)).GetSensorList(SensorType.All);
            
            int i = 0;
            if ((sensorList.Count) > 0)
            {
                foreach (Android.Hardware.Sensor sensor in sensorList)
                {
                    // Each pattern omits the first letter, so "Gyroscope" and "gyroscope" both
                    // match; step sensors are tested with both "Step" and "step".
                    if (sensor.ToString().Contains("yroscope"))
                    {
                        Gyro = true;
                    }
                    
                    // Magn requires the MagneticSensor setting as well as the hardware, while
                    // MagnSwitch records the hardware alone.
                    if (sensor.ToString().Contains("agnet") && MagneticSensor)
                    {
                        Magn = true;
                    }                    
                    if (sensor.ToString().Contains("agnet"))
                    {
                        MagnSwitch = true;
                    }
                    
                    if (sensor.ToString().Contains("cceler"))
                    {
                        Acce = true;
                    }                   

                    if (sensor.ToString().Contains("Step") || sensor.ToString().Contains("step"))
                    {
                        Step = true;
                    }
                }

                i += 1;
            }
            // Without a gyroscope, both gyro bars and switch5 are disabled and the gyro state is
            // stored as "0".
            if (Gyro == false)
            {
                seekBar4.Enabled = false;
                seekBar5.Enabled = false;
                switch5.Enabled = false;
                switch5.Checked = false;
                await _util.Vsaveset("GyroScopeSensorState", "0");
            }

            if (Acce == false)
            {
                seekBar1.Enabled = false;
            }

            // With Magn false the magnetic bars are locked and the setting cleared; the MagnSwitch
            // block right after decides switchA's final enabled state, enabling it whenever the
            // hardware exists.
            if (Magn == false)
            {
                seekBar3.Enabled = false;
                seekBar2.Enabled = false;

                if (SensorState && MagnSwitch)
                {
                    switchA.Enabled = true;
                }
                else
                {
                    switchA.Enabled = false;
                }
                switchA.Checked = false;
                await _util.Vsaveset("MagneticSensor", "0");
                MagneticSensor = false;
            }

            // With the hardware present, the bars are re-enabled only if switchA is still checked,
            // which at this point requires Magn and the sensor state both to be true.
            if (MagnSwitch == true)
            {
                switchA.Enabled = true;
                if (switchA.Checked == true)
                {
                    seekBar3.Enabled = true;
                    seekBar2.Enabled = true;
                }
            }
            else
            {
                switchA.Checked = false;
                seekBar3.Enabled = false;
                seekBar2.Enabled = false;
            }

            // Without a step sensor switch4 is disabled and unchecked, while the stored
            // SteppSensorState is left as it is.
            if (Step == false)
            {
                switch4.Enabled = false;
                switch4.Checked = false;
            }

            double GyroMinrad = 1.35135135135135;
            String rBackString19 = await _util.Vretrieveset("GyroMinrad");
            if (rBackString19 != null)
            {
                GyroMinrad = _Convert.ConvertToDouble(rBackString19.ToString());
            }
            else
            {
                await _util.Vsaveset("GyroMinrad", GyroMinrad.ToString());
                InitLoad = true;
            }

            double GyroMaxDelay = 2010;

            String rBackString20 = await _util.Vretrieveset("GyroMaxDelay");
            if (rBackString20 != null)
            {
                GyroMaxDelay = _Convert.ConvertToDouble(rBackString20.ToString());
            }
            else
            {
                await _util.Vsaveset("GyroMaxDelay", GyroMaxDelay.ToString());
            }

            // Stored values go back to bar positions by the inverse of each handler's scale:
            // accelerometer 10 gives 20, magnetic 13 gives 39, 1.66 gives 5 (rounded from 4.98),
            // and gyro delay 2010 gives 67.
            seekBar1.Progress = Convert.ToInt32(Accelermin * 2);

            textView9.Text = (Accelermin) + " m/s ";
            seekBar3.Progress = Convert.ToInt32(Magnetmax * 3); //Wert für die Skalierung
            textView14.Text = Magnetmax + " g ";
            seekBar2.Progress = Convert.ToInt32(Magnetmin * 3); //Wert für die Skalierung
            textView12.Text = Magnetmin + " g ";

            // The default gyro value 1.351 times 2.2 is 2.97, rounded to position 3, which
            // seekBar4Changed turns back into 3 / 2.22 = 1.351.
            seekBar4.Progress = Convert.ToInt32(GyroMinrad * 2.2);

            textView21.Text = string.Format("{0,5:0.00}", (GyroMinrad * 5)) + " rad/s";

            // From here on the clamping in the magnetic handlers is active again.
            InitLoad = false;

            if (GyroMinrad > 9)
            {
                textView21.SetTextColor(Android.Graphics.Color.Red);
            }
            else
            {
                if (DisplayDarkView)
                {
                    textView21.SetTextColor(Android.Graphics.Color.White);
                }
                else
                {
                    textView21.SetTextColor(Android.Graphics.Color.Black);
                }
            }
            seekBar5.Progress = Convert.ToInt32(GyroMaxDelay / 30);
            textView23.Text = GyroMaxDelay + " ms";
            return true;
        }

        /// <summary>
        /// Turns the step sensor on unless a step sensor error is stored; on API 29 and later it
        /// also needs the ActivityRecognition runtime permission, otherwise it requests it,
        /// unchecks switch4 and saves nothing, so the switch has to be turned on again after
        /// granting.
        /// </summary>
        public async void SaveGoToggleOn()
        {
            MainActivity.Csetting = true;
            utilitys Util = new utilitys();
            Resources res = this.Resources;
            bool StepSensorError = false;
            String rBackString = await Util.Vretrieveset("StepSensorError");
            if (rBackString != null && rBackString.Contains("1"))
            {
                StepSensorError = true;
            }
            // A StepSensorError containing "1" shows and optionally speaks a notice and returns
            // with switch4 unchecked, leaving the stored step state untouched.
            if (StepSensorError == true)
            {
                try
                {
                    Toast.MakeText(this, res.GetString(Resource.String.SensorNoResult), ToastLength.Long).Show();
                }
                catch
                {

                }
                switch4.Checked = false;
                if (SpeachOn)
                {
                    TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                    tTS.Speak(this, res.GetString(Resource.String.SensorNoResult));
                }
                return;
            }

            MainActivity.Csetting = true;
            if (SpeachOn)
            {
                TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                tTS.Speak(this, res.GetString(Resource.String.MotionStepon));
            }
            // ActivityRecognition is a runtime permission from API 29 on, so older versions save
            // the step state directly.
            if ((int)Build.VERSION.SdkInt >= 29)
            {
                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ActivityRecognition) != Android.Content.PM.Permission.Granted)
                {
                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.MotionStepCh), ToastLength.Long).Show();
                    }
                    catch
                    {

                    }
                    if (SpeachOn)
                    {
                        TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                        tTS.Speak(this, res.GetString(Resource.String.MotionStepCh));
                    }

                    ActivityCompat.RequestPermissions(this, new String[] { Manifest.Permission.ActivityRecognition }, 0x1);
                    switch4.Checked = false;
                }
                else
                {
                    await Util.Vsaveset("SteppSensorState", "1");
                    switch9.Enabled = true;
                }
            }
            else
            {
                await Util.Vsaveset("SteppSensorState", "1");
                switch9.Enabled = true;
            }
        }

        /// <summary>
        /// Switching the step sensor off also clears GPSMovingEnergy, stores GPSLowPower as "2" and
        /// locks switch9.
        /// </summary>
        public async void SaveGoToggleOff()
        {
            MainActivity.Csetting = true;
            utilitys Util = new utilitys();
            Resources res = this.Resources;
            if (SpeachOn)
            {
                TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                tTS.Speak(this, res.GetString(Resource.String.MotionStepoff));
            }
            await Util.Vsaveset("SteppSensorState", "0");
            await _util.Vsaveset("GPSMovingEnergy", "0");
            await Util.Vsaveset("GPSLowPower", "2");
            switch9.Enabled = false;
            switch9.Checked = false;
        }

        /// <summary>
        /// Only stores the gyro flag; SetToggle and SaveToggleOff decide whether switch5 can be
        /// used.
        /// </summary>
        public async void SaveGYToggleOn()
        {
            MainActivity.Csetting = true;
            utilitys Util = new utilitys();
            Resources res = this.Resources;
            if (SpeachOn)
            {
                TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                tTS.Speak(this, res.GetString(Resource.String.GYRODon));
            }
            await Util.Vsaveset("GyroScopeSensorState", "1");
        }

        public async void SaveGYToggleOff()
        {
            MainActivity.Csetting = true;
            utilitys Util = new utilitys();
            Resources res = this.Resources;
            if (SpeachOn)
            {
                TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                tTS.Speak(this, res.GetString(Resource.String.GYROoff));
            }
            await Util.Vsaveset("GyroScopeSensorState", "0");
        }

        /// <summary>
        /// Saves SMS receiving as on and enables switch6 first; if ReceiveSms is not granted, it
        /// then shows a notice whose OK button checks the permission again.
        /// </summary>
        public async void SaveSMSToggleOn()
        {
            MainActivity.Csetting = true;
            utilitys Util = new utilitys();
            Resources res = this.Resources;
            if (SpeachOn)
            {
                TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                tTS.Speak(this, res.GetString(Resource.String.SmsrDon));
            }
            await Util.Vsaveset("SMSReceiver", "1");
            switch6.Enabled = true;

            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReceiveSms) != Android.Content.PM.Permission.Granted)
            {
                TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                // Sets the static RSSView.MainSpeachOn to false before the notice dialog; the
                // message is still spoken when SpeachOn is set.
                RSSView.MainSpeachOn = false;
                String Title = res.GetString(Resource.String.Notice);
                String Message = res.GetString(Resource.String.SmsrDSettings);
                String OkText = res.GetString(Resource.String.OkButton);
                new AlertDialog.Builder(this)
                         .SetPositiveButton(OkText, SMSPerOK_True)
                         .SetMessage(Message)
                         .SetTitle(Title)
                         .Show();
                if (SpeachOn)
                {
                    tTS.Speak(this, Message);
                }
            }
        }

        /// <summary>
        /// Runs when the SMS notice is confirmed. If ReceiveSms is still missing, SMSReceiver and
        /// AllowRemoteCallTrigger are stored as "0", switch2 is unchecked, switch6 disabled, and
        /// the permission is requested.
        /// </summary>
        async void SMSPerOK_True(object sender, DialogClickEventArgs e)
        {
            utilitys Util = new utilitys();
            Resources res = this.Resources;
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReceiveSms) != Android.Content.PM.Permission.Granted)
            {
                await Util.Vsaveset("SMSReceiver", "0");
                switch6.Enabled = false;
                switch2.Checked = false;
                await _util.Vsaveset("AllowRemoteCallTrigger", "0");
                ActivityCompat.RequestPermissions(this, new String[] { Manifest.Permission.ReceiveSms }, 0x1);
            }
            else
            {
                // With the permission present, an SMSBroadcastReceiver is registered on this
                // activity for the SMS received action, and a success dialog is shown and spoken.
                try
                {
                    IntentFilter filter1 = new IntentFilter();

                    SMSBroadcastReceiver tMSBroadcastReceiver = new SMSBroadcastReceiver();

                    // Unregistering a fresh instance that was never registered throws on Android;
                    // the empty catch absorbs it.
                    try
                    {
                        UnregisterReceiver(tMSBroadcastReceiver);
                    }
                    catch
                    {

                    }

                    RegisterReceiver(tMSBroadcastReceiver, new IntentFilter(Android.Provider.Telephony.Sms.Intents.SmsReceivedAction));
                                        
                    new AlertDialog.Builder(this)
                            .SetPositiveButton(res.GetString(Resource.String.OkButton), BTN_OK)
                            .SetMessage(res.GetString(Resource.String.SmsrChek))
                            .SetTitle(res.GetString(Resource.String.Success))
                            .Show();

                    // This announcement is spoken regardless of SpeachOn.
                    TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                    tTS.Speak(this, res.GetString(Resource.String.SmsrDon));
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Stores SMS receiving as off, tries to unregister a new SMSBroadcastReceiver instance
        /// inside an empty catch, then clears and disables switch6 together with
        /// AllowRemoteCallTrigger.
        /// </summary>
        public async void SaveSMSToggleOff()
        {
            MainActivity.Csetting = true;
            utilitys Util = new utilitys();
            Resources res = this.Resources;
            if (SpeachOn)
            {
                TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                tTS.Speak(this, res.GetString(Resource.String.SmsrDoff));
            }
            await Util.Vsaveset("SMSReceiver", "0");
            try
            {
                IntentFilter filter1 = new IntentFilter();

                SMSBroadcastReceiver tMSBroadcastReceiver = new SMSBroadcastReceiver();
                UnregisterReceiver(tMSBroadcastReceiver);
            }
            catch
            {

            }
            switch6.Checked = false;
            switch6.Enabled = false;
            await _util.Vsaveset("AllowRemoteCallTrigger", "0");
        }

        /// <summary>
        /// Master switch on: saves SensorState "1", starts SensorService, and locks switch1 for ten
        /// seconds before re-enabling the feature switches from the hardware fields that SetToggle
        /// filled.
        /// </summary>
        public async void SaveToggleOn()
        {
            MainActivity.Csetting = true;
            utilitys Util = new utilitys();
            Resources res = this.Resources;
            if (SpeachOn)
            {
                TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                tTS.Speak(this, res.GetString(Resource.String.SensorOn));
            }
            await Util.Vsaveset("SensorState", "1");
            switch1.Enabled = false;
            Intent servIntent = new Intent(this, typeof(SensorService));
            StartService(servIntent);

            // Step and gyro states are read and, when already "1", written back with the same
            // value; a missing or other value is left unchanged.
            bool SteppSensorState = false;
            String rBackString7 = await Util.Vretrieveset("SteppSensorState");
            if (rBackString7 != null && rBackString7.Contains("1"))
            {
                SteppSensorState = true;
            }
            if (SteppSensorState)
            {
                await Util.Vsaveset("SteppSensorState", "1");
            }

            bool GyroScopeSensorState = false;
            String rBackString8 = await Util.Vretrieveset("GyroScopeSensorState");
            if (rBackString8 != null && rBackString8.Contains("1"))
            {
                GyroScopeSensorState = true;
            }
            if (GyroScopeSensorState)
            {
                await Util.Vsaveset("GyroScopeSensorState", "1");
            }
            new AlertDialog.Builder(this)
                        .SetPositiveButton(res.GetString(Resource.String.OkButton), BTN_OK)
                        .SetMessage(res.GetString(Resource.String.SenSerAct))
                        .SetTitle(res.GetString(Resource.String.Success))
                        .Show();
            // During this ten second delay switch1 stays disabled, so the master switch cannot be
            // toggled again; the dialog does not block the wait.
            await Task.Delay(10000);
            switch1.Enabled = true;            
            // Step, Gyro and MagnSwitch were set by SetToggle; only switch4 is also disabled when
            // its hardware is missing, while switch5 and switchA are left unchanged.
            if (Step)
            {
                switch4.Enabled = true;
            }
            else
            {
                switch4.Enabled = false;
            }
            if (Gyro)
            {
                switch5.Enabled = true;
            }
            if (MagnSwitch)
            {
                switchA.Enabled = true;
            }
            
            // switch9 is synchronised with the stored GPSMovingEnergy, which SaveToggleOff and
            // SaveGoToggleOff set to "0".
            bool GPSMovingEnergy = false;
            String rBackString9 = await Util.Vretrieveset("GPSMovingEnergy");
            if (rBackString9 != null && rBackString9.Contains("1"))
            {
                GPSMovingEnergy = true;
            }
            if (GPSMovingEnergy)
            {
                switch9.Checked = true;
            }
            else
            {
                switch9.Checked = false;
                await _util.Vsaveset("GPSMovingEnergy", "0");
            }
        }

        /// <summary>
        /// Empty positive button handler for the success dialogs; the dialog dismisses itself.
        /// </summary>
        void BTN_OK(object sender, DialogClickEventArgs e)
        {

        }

        /// <summary>
        /// Master switch off: stores GPSLowPower "2" and SensorState "0", clears switch9 and
        /// GPSMovingEnergy, turns the step sensor off, stops SensorService if it is marked started,
        /// and after ten seconds re-enables switch1 while disabling the gyro and magnetic controls.
        /// </summary>
        public async void SaveToggleOff()
        {
            MainActivity.Csetting = true;
            utilitys Util = new utilitys();
            Resources res = this.Resources;
            await Util.Vsaveset("GPSLowPower", "2");
            if (SpeachOn)
            {
                TextToSpeechImplementation tTS = new TextToSpeechImplementation();
                tTS.Speak(this, res.GetString(Resource.String.SensorOff));
            }
            await Util.Vsaveset("SensorState", "0");
            switch1.Enabled = false;
            switch9.Enabled = false;
            switch9.Checked = false;
            await _util.Vsaveset("GPSMovingEnergy", "0");
            bool SteppSensorState = false;
            String rBackString7 = await Util.Vretrieveset("SteppSensorState");
            if (rBackString7 != null && rBackString7.Contains("1"))
            {
                SteppSensorState = true;
            }
            // The stored step state is only changed when it was on; switch4 is disabled in either
            // case.
            if (SteppSensorState)
            {
                await Util.Vsaveset("SteppSensorState", "0");
                switch4.Checked = false;
            }
            switch4.Enabled = false;
            bool SensorServiceStarted = false;
            String rBackString6 = await Util.Vretrieveset("SensorServiceStarted");
            if (rBackString6 != null && rBackString6.Contains("1"))
            {
                SensorServiceStarted = true;
            }
            // SensorService is stopped only when SensorServiceStarted contains "1", and that flag
            // is cleared first.
            if (SensorServiceStarted)
            {
                await Util.Vsaveset("SensorServiceStarted", "0");
                Intent servIntent = new Intent(this, typeof(SensorService));
                StopService(servIntent);
            }
            bool GyroScopeSensorState = false;
            String rBackString8 = await Util.Vretrieveset("GyroScopeSensorState");
            if (rBackString8 != null && rBackString8.Contains("1"))
            {
                GyroScopeSensorState = true;
            }
            // switch5 keeps showing the stored gyro state, but it is disabled after the delay
            // below, so it cannot be changed while the master switch is off.
            if (!GyroScopeSensorState)
            {
                await Util.Vsaveset("GyroScopeSensorState", "0");
                switch5.Checked = false;
            }
            else
            {
                switch5.Checked = true;
            }
            // switch1 stays disabled for ten seconds, the same lock as in SaveToggleOn.
            await Task.Delay(10000);
            switch1.Enabled = true;           
            switch5.Enabled = false;            
            //magneticfield
            await Util.Vsaveset("MagneticSensor", "0");
            // The magnetic setting is cleared and switchA and both magnetic bars are locked,
            // matching what SetToggle does when the sensor state is off.
            seekBar3.Enabled = false;
            seekBar2.Enabled = false;
            switchA.Checked = false;
            switchA.Enabled = false;
        }

        /// <summary>
        /// On leaving the screen GPSUpdate is set to "1" and VcheckConsistency(true) is awaited;
        /// base.OnDestroy runs first, so these awaits continue after the activity has been
        /// destroyed.
        /// </summary>
        protected async override void OnDestroy()
        {
            base.OnDestroy();
            await _util.Vsaveset("GPSUpdate", "1");
            await _util.VcheckConsistency(true);
        }

        /// <summary>
        /// A back press stores GPSUpdate "1", marks MainActivity.Csetting, then finishes the
        /// activity and removes its task; the empty catch swallows any failure along the way.
        /// </summary>
        public async override void OnBackPressed()
        {
            try
            {
                utilitys Util = new utilitys();
                await _util.Vsaveset("GPSUpdate", "1");
                MainActivity.Csetting = true;
                FinishAndRemoveTask();
                Finish();
                base.OnBackPressed();
            }
            catch
            {

            }
        }
    }
}
