/*
 * Shows and edits emergency contact settings: three SMS numbers, three patient text fields and,
 * for each of three contacts, three switches. Each edit is written straight away through
 * utilitys.Vsaveset under a fixed key, and SetToggle reads the same keys back through Vretrieveset
 * to fill the form when the activity opens. OnCreate first applies the dark theme, checks location
 * permissions and derives RealCountry from the last known location or from MainActivity.IMUI. The
 * two SMS validators use RealCountry to decide whether a number must match a pattern before it is
 * stored. Leaving by the back button runs a consistency check first.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Gms.Location;
using System.Linq;
using Android.Locations;
using AndroidX.Core.App;
using AndroidX.Core.Content;

namespace AlvaVel.Common
{
    [Activity(Label = "@string/app_name", Theme = "@style/Theme.MyTheme", MainLauncher = false)]
    class AlertPersonalParameters : Activity
    {
        /// <summary>
        /// Log tag used when the location notice dialog fails.
        /// </summary>
        public const string Tag = "AlertPersonalParameters";
        EditText PolizeiSMS;
        EditText FeuerwehrSMS;
        EditText HelpSMS;

        /// <summary>
        /// Each contact's three switches are stored together as one number: BT adds 1, MO adds 2,
        /// EX adds 4.
        /// </summary>
        Switch togglePolBT;
        Switch togglePolMO;
        Switch togglePolEX;

        Switch toggleFeuBT;
        Switch toggleFeuMO;
        Switch toggleFeuEX;

        Switch toggleHelBT;
        Switch toggleHelMO;
        Switch toggleHelEX;

        EditText PatStatus;
        EditText FixAdress;
        EditText PatName;
        private static bool v_SpeachOn = false;
        public static bool SpeachOn
        {
            get { return v_SpeachOn; }
            set { v_SpeachOn = value; }
        }
        private AlvaVel.Helpers.utilitys _util = new AlvaVel.Helpers.utilitys();
        /// <summary>
        /// Country code read by the SMS validators; it stays empty when fine location is not
        /// granted, and then both numbers are saved without a pattern check.
        /// </summary>
        string RealCountry="";
        ProgressBar progressbar;
        bool AllowFineLocation = false;
        Android.Gms.Location.FusedLocationProviderClient fusedLocationProviderClient;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            //------------Darkmode
            AlvaVel.Helpers.utilitys utility = new AlvaVel.Helpers.utilitys();

            var DarkModeEnabled = false;
            // A stored value containing "1" turns dark mode on; a null result leaves it off.
            var vprogress = await utility.Vretrieveset("DarkModeEnabled");
            if ((vprogress != null) && (vprogress.Contains("1")))
            {
                DarkModeEnabled = true;
            }


            //------------Darkmode
            var mctx = this;
            if (DarkModeEnabled == true)
            {
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Q)
                {
                    var nightModeFlags = mctx.Resources.Configuration.UiMode;
                    // Only an exact match of night mode with the normal UI type picks
                    // Theme_MyTheme; any other mode value, including night mode with another type,
                    // picks Theme_DarkMy.
                    if (nightModeFlags == (Android.Content.Res.UiMode.NightYes | Android.Content.Res.UiMode.TypeNormal))
                    {
                        mctx.SetTheme(Resource.Style.Theme_MyTheme);
                    }
                    else
                    {
                        mctx.SetTheme(Resource.Style.Theme_DarkMy);
                    }
                }
            }


            // The theme chosen above has to be set before the layout is inflated here so that
            // these views use it.
            SetContentView(Resource.Layout.emergency_contacts);
            PolizeiSMS = FindViewById<EditText>(Resource.Id.editpoltext);
            FeuerwehrSMS = FindViewById<EditText>(Resource.Id.editfeutext);
            HelpSMS = FindViewById<EditText>(Resource.Id.helptext);

            PatStatus = FindViewById<EditText>(Resource.Id.patstatus);
            FixAdress = FindViewById<EditText>(Resource.Id.fixadress);
            PatName = FindViewById<EditText>(Resource.Id.patname);

            togglePolBT = FindViewById<Switch>(Resource.Id.tbluebtooth);
            togglePolMO = FindViewById<Switch>(Resource.Id.tpolmobil);
            togglePolEX = FindViewById<Switch>(Resource.Id.tpolext);

            toggleFeuBT = FindViewById<Switch>(Resource.Id.tfeublue);
            toggleFeuMO = FindViewById<Switch>(Resource.Id.t_feu_mobil);
            toggleFeuEX = FindViewById<Switch>(Resource.Id.t_feu_ext);

            toggleHelBT = FindViewById<Switch>(Resource.Id.thel_bt);
            toggleHelMO = FindViewById<Switch>(Resource.Id.thel_mob);
            toggleHelEX = FindViewById<Switch>(Resource.Id.thel_ext);

            progressbar = FindViewById<ProgressBar>(Resource.Id.progressBar_emergency_contacts);

            AlvaVel.Helpers.UserNotice StartNotice;
            // Without fine location the notice flag is reset to "0" and a dialog explains the
            // permission; the country lookup below is skipped, so RealCountry stays empty.
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation) != Permission.Granted)
            {
                try
                {
                    StartNotice = new AlvaVel.Helpers.UserNotice();
                    await utility.Vsaveset("Show_LocationNotice_fine", "0");
                    StartNotice.DialogMessageLocation(this);
                }
                catch (Exception exl)
                {
                    Android.Util.Log.Info(Tag, exl.Message.ToString());
                }
            }
            else
            {
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Q)
                {
                    // On Android 10 and later background location is a separate permission; when
                    // it is missing its notice flag is reset and its own dialog is shown.
                    if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessBackgroundLocation) != Permission.Granted)
                    {
                        StartNotice = new AlvaVel.Helpers.UserNotice();
                        await utility.Vsaveset("Show_LocationNotice", "0");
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
                // Published through VariablenPublic so that other code can read the same flag.
                VariablenPublic.AllowFineLocation = true;
                try
                {
                    try
                    {
                        fusedLocationProviderClient = Android.Gms.Location.LocationServices.GetFusedLocationProviderClient(this);

                        // Uses the last cached fix instead of requesting a new one; the result is
                        // null when the device has none.
                        var location = await fusedLocationProviderClient.GetLastLocationAsync();
                        if (location != null)
                        {
                            // Reverse geocodes the fix and keeps the country code of the first
                            // placemark, for example "DE".
                            var placemark = (await Xamarin.Essentials.Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude))?.FirstOrDefault();
                            RealCountry = placemark.CountryCode;
                        }
                        else
                        {
                            // With no fix the country falls back to MainActivity.IMUI: any "DE" or
                            // "de" in it gives "DE", anything else gives "NOCOUNTRY".
                            if (MainActivity.IMUI.Contains("DE") || MainActivity.IMUI.Contains("de"))
                                RealCountry = "DE";
                            else
                                RealCountry = "NOCOUNTRY";
                        }
                    }
                    catch
                    {
                        // Any exception from the location or geocoding calls falls back to the
                        // same IMUI test.
                        if (MainActivity.IMUI.Contains("DE") || MainActivity.IMUI.Contains("de"))
                            RealCountry = "DE";
                        else
                            RealCountry = "NOCOUNTRY";
                    }
                }
                catch
                {
                    if (MainActivity.IMUI.Contains("DE") || MainActivity.IMUI.Contains("de"))
                        RealCountry = "DE";
                    else
                        RealCountry = "NOCOUNTRY";
                }
            }






            // Not awaited: SetToggle runs up to its first await and the handlers below are
            // attached meanwhile.
            SetToggle();
            PolizeiSMS.TextChanged += PolizeiSMS_Changed;
            // Losing focus runs the validator again with null event args, which it does not read,
            // so an invalid number is cleared only once editing of the field ends.
            PolizeiSMS.FocusChange += (s, fe) => { if (!fe.HasFocus) PolizeiSMS_Changed(s, null); };
            FeuerwehrSMS.TextChanged += FeuerwehrSMS_Changed;
            FeuerwehrSMS.FocusChange += (s, fe) => { if (!fe.HasFocus) FeuerwehrSMS_Changed(s, null); };
            // The help number and the patient fields are saved on every keystroke without any
            // check.
            HelpSMS.TextChanged += HelpSMS_Changed;

            PatStatus.TextChanged += PatStatus_Changed;
            FixAdress.TextChanged += FixAdress_Changed;
            PatName.TextChanged += PatName_Changed;

            // All three switches share one handler, which recomputes the sum from every switch.
            togglePolBT.Click += toggle_pol_changed;
            togglePolMO.Click += toggle_pol_changed;
            togglePolEX.Click += toggle_pol_changed;

            toggleFeuBT.Click += toggle_feu_changed;
            toggleFeuMO.Click += toggle_feu_changed;
            toggleFeuEX.Click += toggle_feu_changed;

            toggleHelBT.Click += toggle_hel_changed;
            toggleHelMO.Click += toggle_hel_changed;
            toggleHelEX.Click += toggle_hel_changed;


            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.SendSms) != Permission.Granted)
            {
                // Request code 1 asks for SMS sending permission when it is not yet granted.
                ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.SendSms }, 1);
            }

        }

        /// <summary>
        /// Under a DE country every keystroke validates again; texts of three or more characters
        /// are saved when valid, and shorter ones are neither saved nor cleared. Outside DE the
        /// text is saved as typed.
        /// </summary>
        private async void PolizeiSMS_Changed(object sender, Android.Text.TextChangedEventArgs e)
        {
            bool valid = false;
            var res = this.Resources;
            if (RealCountry.Contains("DE"))
            {
                if (PolizeiSMS.Text.Length >= 3)
                {
                    // A number is accepted if it contains "99" or "329" anywhere. Anything else is
                    // cleared and an error is shown and spoken once the field loses focus.
                    if (PolizeiSMS.Text.Contains("99"))
                    {
                        valid = true;
                    }
                    if (PolizeiSMS.Text.Contains("329"))
                    {
                        valid = true;
                    }
                    if (valid == true)
                    {
                        await _util.Vsaveset("PolizeiSMS", PolizeiSMS.Text);
                    }
                    else if (!PolizeiSMS.HasFocus)
                    {
                        await _util.Vsaveset("PolizeiSMS", "");
                        PolizeiSMS.Text = "";
                        try
                        {
                            Toast.MakeText(this, res.GetString(Resource.String.smsandnoerr), ToastLength.Long).Show();
                        }
                        catch { }
                        // Speaks the same error when speech output is enabled in MainActivity.
                        if (MainActivity.SpeachOn == true)
                        {
                            var speach = new TextToSpeechImplementation();
                            speach.Speak(this, res.GetString(Resource.String.smsandnoerr));
                        }
                    }
                }
                else
                {
                    valid = false;
                }
            }
            else
            {
                await _util.Vsaveset("PolizeiSMS", PolizeiSMS.Text);
            }

        }
        /// <summary>
        /// Same check as the police number, but the DE branch also applies when MainActivity.IMUI
        /// contains lowercase "de", and only texts of four or more characters are checked. For
        /// example "112" under DE is left as typed and not saved; outside DE it is saved.
        /// </summary>
        private async void FeuerwehrSMS_Changed(object sender, Android.Text.TextChangedEventArgs e)
        {
            bool valid = false;
            var res = this.Resources;

            if (RealCountry.Contains("DE") || MainActivity.IMUI.Contains("de"))
            {
                if (FeuerwehrSMS.Text.Length > 3)
                {
                    if (FeuerwehrSMS.Text.Contains("99"))
                    {
                        valid = true;
                    }
                    if (FeuerwehrSMS.Text.Contains("329"))
                    {
                        valid = true;
                    }

                    if (valid == true)
                    {
                        await _util.Vsaveset("FeuerwehrSMS", FeuerwehrSMS.Text);
                    }
                    else if (!FeuerwehrSMS.HasFocus)
                    {
                        FeuerwehrSMS.Text = "";
                        await _util.Vsaveset("FeuerwehrSMS", "");
                        try
                        {
                            Toast.MakeText(this, res.GetString(Resource.String.smsandnoerr), ToastLength.Long).Show();
                        }
                        catch { }
                        if (MainActivity.SpeachOn == true)
                        {
                            var speach = new TextToSpeechImplementation();
                            speach.Speak(this, res.GetString(Resource.String.smsandnoerr));
                        }
                    }
                }
            }
            else
            {
                await _util.Vsaveset("FeuerwehrSMS", FeuerwehrSMS.Text);
            }
        }
        /// <summary>
        /// Stored under key "HelpSMS", which SetToggle reads back.
        /// </summary>
        private async void HelpSMS_Changed(object sender, Android.Text.TextChangedEventArgs e)
        {
            await _util.Vsaveset("HelpSMS", HelpSMS.Text);
        }
        /// <summary>
        /// Stored under key "PatStatus", read back by SetToggle.
        /// </summary>
        private async void PatStatus_Changed(object sender, Android.Text.TextChangedEventArgs e)
        {
            await _util.Vsaveset("PatStatus", PatStatus.Text);
        }
        /// <summary>
        /// Stored under key "FixAdress", read back by SetToggle.
        /// </summary>
        private async void FixAdress_Changed(object sender, Android.Text.TextChangedEventArgs e)
        {
            await _util.Vsaveset("FixAdress", FixAdress.Text);
        }
        /// <summary>
        /// Stored under key "PatName", read back by SetToggle.
        /// </summary>
        private async void PatName_Changed(object sender, Android.Text.TextChangedEventArgs e)
        {
            await _util.Vsaveset("PatName", PatName.Text);
        }

        /// <summary>
        /// Rebuilds the whole sum from the three switches on any click, so the stored value matches
        /// their current states; for example MO and EX on gives 2 + 4 = 6, stored as "6".
        /// </summary>
        private async void toggle_pol_changed(object sender, EventArgs e)
        {
            int ENPol = 0;
            if (togglePolBT.Checked == true)
                ENPol = ENPol + 1;
            if (togglePolMO.Checked == true)
                ENPol = ENPol + 2;
            if (togglePolEX.Checked == true)
                ENPol = ENPol + 4;

            await _util.Vsaveset("ENPol", ENPol.ToString());
        }
        /// <summary>
        /// Same sum as for the police switches, stored under "ENFeu".
        /// </summary>
        private async void toggle_feu_changed(object sender, EventArgs e)
        {
            int ENFeu = 0;
            if (toggleFeuBT.Checked == true)
                ENFeu = ENFeu + 1;
            if (toggleFeuMO.Checked == true)
                ENFeu = ENFeu + 2;
            if (toggleFeuEX.Checked == true)
                ENFeu = ENFeu + 4;

            await _util.Vsaveset("ENFeu", ENFeu.ToString());
        }
        /// <summary>
        /// Same sum as for the police switches, stored under "ENHel".
        /// </summary>
        private async void toggle_hel_changed(object sender, EventArgs e)
        {
            int ENHel = 0;
            if (toggleHelBT.Checked == true)
                ENHel = ENHel + 1;
            if (toggleHelMO.Checked == true)
                ENHel = ENHel + 2;
            if (toggleHelEX.Checked == true)
                ENHel = ENHel + 4;

            await _util.Vsaveset("ENHel", ENHel.ToString());
        }



        /// <summary>
        /// Restores switches and texts from storage, then hides the progress bar. A sum is decoded
        /// by taking off 4, then 2; a remainder of exactly 1 turns BT on. For example 5: 5 − 4 = 1
        /// turns EX on, 1 − 2 &lt; 0 leaves MO off, 1 − 1 = 0 turns BT on.
        /// </summary>
        public async void SetToggle()
        {
            int ENPol = 0;
            int ENFeu = 0;
            int ENHel = 0;

            var resP = await _util.Vretrieveset("ENPol");
            if (resP != null)
            {
                // A missing key keeps the sum at 0, so none of the three switches is turned on by
                // this code.
                ENPol = Convert.ToInt32(resP.ToString());
            }
            if ((ENPol - 4) >= 0)
            {
                togglePolEX.Checked = true;
                ENPol = ENPol - 4;
            }
            if ((ENPol - 2) >= 0)
            {
                togglePolMO.Checked = true;
                ENPol = ENPol - 2;
            }
            if ((ENPol - 1) == 0)
            {
                togglePolBT.Checked = true;
            }

            var resF = await _util.Vretrieveset("ENFeu");
            if (resF != null)
            {
                ENFeu = Convert.ToInt32(resF.ToString());
            }
            if ((ENFeu - 4) >= 0)
            {
                toggleFeuEX.Checked = true;
                ENFeu = ENFeu - 4;
            }
            if ((ENFeu - 2) >= 0)
            {
                toggleFeuMO.Checked = true;
                ENFeu = ENFeu - 2;
            }
            if ((ENFeu - 1) == 0)
            {
                toggleFeuBT.Checked = true;
            }


            var resH = await _util.Vretrieveset("ENHel");
            if (resH != null)
            {
                ENHel = Convert.ToInt32(resH.ToString());
            }
            if ((ENHel - 4) >= 0)
            {
                toggleHelEX.Checked = true;
                ENHel = ENHel - 4;
            }
            if ((ENHel - 2) >= 0)
            {
                toggleHelMO.Checked = true;
                ENHel = ENHel - 2;
            }
            if ((ENHel - 1) == 0)
            {
                toggleHelBT.Checked = true;
            }


            // The patient fields are restored before the SMS numbers.
            var resPatStat = await _util.Vretrieveset("PatStatus");
            if (resPatStat != null)
                PatStatus.Text = resPatStat.ToString();
            var resFixAdress = await _util.Vretrieveset("FixAdress");
            if (resFixAdress != null)
                FixAdress.Text = resFixAdress.ToString();
            var resPatName = await _util.Vretrieveset("PatName");
            if (resPatName != null)
                PatName.Text = resPatName.ToString();


            // Assigning the texts raises TextChanged, so restored numbers pass through the
            // validators and are saved again if the handlers are attached by then.
            var resPolizeiSMS = await _util.Vretrieveset("PolizeiSMS");
            if (resPolizeiSMS != null)
                PolizeiSMS.Text = resPolizeiSMS.ToString();
            var resFeuerwehrSMS = await _util.Vretrieveset("FeuerwehrSMS");
            if (resFeuerwehrSMS != null)
                FeuerwehrSMS.Text = resFeuerwehrSMS.ToString();

            var resHelpSMS = await _util.Vretrieveset("HelpSMS");
            if (resHelpSMS != null)
                HelpSMS.Text = resHelpSMS.ToString();


            // Hidden only after every stored value has been read.
            progressbar.Visibility = ViewStates.Invisible;
        }

        protected override async void OnDestroy()
        {
            base.OnDestroy();
        }
        /// <summary>
        /// Runs the consistency check before leaving; if it throws, base.OnBackPressed is not
        /// reached and the activity stays open.
        /// </summary>
        public override async void OnBackPressed()
        {
            try
            {
                var func = new AlvaVel.Helpers.utilitys();
                await func.VcheckConsistency(true);
                base.OnBackPressed();
            }
            catch
            {

            }
        }
    }
}
