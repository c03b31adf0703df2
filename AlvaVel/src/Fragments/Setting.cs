/*
 * Builds and drives the app's settings screen. Each switch, radio button and text field is bound
 * to a string flag read and written through utilitys.Vretrieveset and Vsaveset, and several flags
 * are mirrored into static fields on MainActivity, VariablenPublic and other screens.
 * OnActivityCreated does all the setup, but only when UserCall was set first: it reads licences
 * and debug state, may re-check an enterprise key over HTTP, applies location-permission limits,
 * calls SetToggle to load the saved values into the controls, wires the handlers and starts the
 * shared VariablenPublic.Stimer. That timer runs CheckStatus every ten seconds to colour six
 * status buttons by the age of stored tick values, and OnPause stops and disposes it. Delete
 * buttons clear local SQLite databases, and a download button fetches an offline database file.
 */
using System;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AlvaVel.Common;
using AlvaVel.Helpers;
using SQLite;
using static AlvaVel.Fragments.RSSView;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.IO;
using AndroidX.Fragment.App;
using static AlvaVel.Common.VariablenPublic;

namespace AlvaVel.Fragments
{
    /// <summary>
    /// Fragment for the settings page; it keeps no view state of its own beyond
    /// _currentCheckPosition and relies on stored settings for everything shown.
    /// </summary>
    public class Setting : AndroidX.Fragment.App.Fragment
    {
        private Context appcontext = null;
        private EditText tDB;
        private Switch tglbtn, tglbtnSetting;
        private Button tbDelbtn, refreshDB;
        private Switch tglTracking, tglspeack;
        private TextView Text8, Text5, textClientID;
        private Switch tglAS,tglRotate;
        private TextView textViewAS;
        private Switch AutoUpdate;
        private Switch tglSafeguard;
        private Switch tglDarkTheme;
        /// <summary>
        /// Progress dialog shown by refresh_Click while the offline database downloads; dismissed
        /// on success and on failure.
        /// </summary>
        private Android.App.AlertDialog dialog = null;
        private Android.App.AlertDialog.Builder dialogBuilder = null;
        private ProgressBar Progressbar = null;
        /// <summary>
        /// Client created anew by each ReadEnterpriseKey call; refresh_Click uses its own local
        /// client instead.
        /// </summary>
        System.Net.Http.HttpClient httpClient;
        private Switch tglLT;
        private TextView LTText;
        private RadioButton LCS, GFS, SS, SJ, SBS, BTF;
        private ImageButton btnLCS, btnGFS, btnSS, btnSJ, btnSBS, btnWP, btnTM;
        /// <summary>
        /// Set to false whenever ReadEnterpriseKey finds the key invalid, the device not listed or
        /// the request rejected.
        /// </summary>
        public bool Elic { get; private set; }
        public string ElicTick { get; private set; }
        public string ElicKey { get; private set; }
        private EditText userInput = null;
        /// <summary>
        /// Result of the PIN prompt in SaveSGToggleOff; BIHI_True sets it to true only when the
        /// typed PIN matches the stored one.
        /// </summary>
        public bool authenticated = false;
        /// <summary>
        /// Wait flag for the PIN dialog: 1 while the dialog is open, reset to 0 by BIHI_True so the
        /// polling loop in SaveSGToggleOff can continue.
        /// </summary>
        public int ConfirmRequestId = 0;
        /// <summary>
        /// True only when fine location, and on Android 10 (API 29) and later also background
        /// location, is granted; gates the tracking controls.
        /// </summary>
        private bool AllowFineLocation = false;
        /// <summary>
        /// Local copies of the speech, app-licence and geo-licence flags, each true only when its
        /// stored value contains "1".
        /// </summary>
        private bool SpeachOn = false, Lizenz = false, GeoLizenz = false;
        public bool DebugSwitch = false;
        /// <summary>
        /// Remember the current state of each radio button so a second click can uncheck it; seeded
        /// by SetToggle and flipped by the tgl..._Checked handlers.
        /// </summary>
        private bool tglLCS = false, tglGFS = false, tglSS = false, tglSJ = false, tglSBS = false, tglBTF = false;
        /// <summary>
        /// Stored tick strings read by CheckStatus; each is a DateTime.UtcNow.Ticks value written
        /// by another part of the app, or the current time when the key is missing.
        /// </summary>
        private string LCSTick, GFSTick, SSTick, SJTick, SBSTick, WebJobTick, WebToastTick;
        /// <summary>
        /// Ages in minutes computed by CheckStatus from the tick fields and shown by
        /// StatusShow_Click.
        /// </summary>
        private Double LCSMinutes = 0, GFSMinutes = 0, SJMinutes = 0, SSMinutes = 0, SBSMinutes = 0, WPMinutes = 0, TMMinutes = 0;
        /// <summary>
        /// Saved under "current_choice" in OnSaveInstanceState and restored in OnActivityCreated.
        /// </summary>
        double _currentCheckPosition;
        private static bool v_UserCall = false;
        /// <summary>
        /// Static gate for OnActivityCreated: setup runs only when another part of the app sets
        /// this to true before showing the fragment, and setup resets it to false.
        /// </summary>
        public static bool UserCall { get { return v_UserCall; }
            set { v_UserCall = value; }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Stores _currentCheckPosition so OnActivityCreated can restore it after the fragment is
        /// recreated.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutDouble("current_choice", _currentCheckPosition);
        }

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
        }

        /// <summary>
        /// Creates the fragment with an empty Arguments bundle; nothing is put into it.
        /// </summary>
        public static Setting NewInstance()
        {
            Setting settingFragment = new Setting { Arguments = new Bundle() };
            return settingFragment;
        }

        /// <summary>
        /// Inflates the settings layout, wrapping the inflater in the DarkModeBlack style when both
        /// dark mode and the black theme are on in MainActivity.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            if (MainActivity.DarkModeEnabled && MainActivity.ThemeModeBlack)
            {
                // The theme wrapper only affects views inflated through localInflater, so the same
                // layout picks up the black style without changing the activity theme.
                Android.Content.Context contextThemeWrapper = new Android.Views.ContextThemeWrapper(this.Activity, Resource.Style.DarkModeBlack);
                LayoutInflater localInflater = inflater.CloneInContext(contextThemeWrapper);
                return localInflater.Inflate(Resource.Layout.setting, null);
            }
            return inflater.Inflate(Resource.Layout.setting, null);
        }

        /// <summary>
        /// Performs all screen setup; it is async void, so the lifecycle continues while the
        /// awaited settings reads are still running.
        /// </summary>
        public override async void OnActivityCreated(Bundle savedInstanceState)
        {
            // On API 29 and later the night mode is forced on for the app delegate before the base
            // call.
            if ((int)Build.VERSION.SdkInt >= 29)
            {
                AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightYes;
            }
            base.OnActivityCreated(savedInstanceState);

            // Without a preceding UserCall = true, the view stays inflated but no controls are
            // read, wired or filled.
            if (!UserCall)
                return;

            // Restores the saved position only on recreation; on a fresh start the field stays 0.
            if (savedInstanceState != null)
            {
                _currentCheckPosition = savedInstanceState.GetDouble("current_choice", 0);
            }

            AlvaVel.Helpers.utilitys _utility = new AlvaVel.Helpers.utilitys();
            // The application context is kept rather than the activity so it outlives this
            // fragment.
            appcontext = base.Activity.ApplicationContext;
            tglbtn = View.FindViewById<Switch>(Resource.Id.settingTogglebutton);
            tglbtnSetting = View.FindViewById<Switch>(Resource.Id.SettingLocationTrackingOnOff);
            tglTracking = View.FindViewById<Switch>(Resource.Id.TrackingOnOff);
            tDB = View.FindViewById<EditText>(Resource.Id.editText1);
            tbDelbtn = View.FindViewById<Button>(Resource.Id.tbDelbutton);
            refreshDB = View.FindViewById<Button>(Resource.Id.refreshbutton);
            tglspeack = View.FindViewById<Switch>(Resource.Id.SettingSpeackOnOff);
            Text8 = View.FindViewById<TextView>(Resource.Id.textView8);
            Text5 = View.FindViewById<TextView>(Resource.Id.textView5);
            textClientID = View.FindViewById<TextView>(Resource.Id.textClientID);
            LTText = View.FindViewById<TextView>(Resource.Id.SettingLiveTextView);
            tglLT = View.FindViewById<Switch>(Resource.Id.SettingLiveTrackingOnOff);
            tglAS = View.FindViewById<Switch>(Resource.Id.SettingAutoStartOnOff);
            tglRotate = View.FindViewById<Switch>(Resource.Id.SettingRotateOff);
            AutoUpdate = View.FindViewById<Switch>(Resource.Id.SettingAutoUpdateOnOff);
            textViewAS = View.FindViewById<TextView>(Resource.Id.textViewAutoStart);
            tglDarkTheme = View.FindViewById<Switch>(Resource.Id.SettingDarkThemeOnOff);
            tglSafeguard = View.FindViewById<Switch>(Resource.Id.SettingSafeGuardOnOff);
            LCS = View.FindViewById<RadioButton>(Resource.Id.radioButtonIAN);
            GFS = View.FindViewById<RadioButton>(Resource.Id.radioButtonFAN);
            SJ = View.FindViewById<RadioButton>(Resource.Id.radioButtonSJ);
            SBS = View.FindViewById<RadioButton>(Resource.Id.radioButtonSBS);
            BTF = View.FindViewById<RadioButton>(Resource.Id.radioButtonBTF);
            btnLCS = View.FindViewById<ImageButton>(Resource.Id.SettingLCSImageButton);
            btnGFS = View.FindViewById<ImageButton>(Resource.Id.SettingGFSImageButton);
            btnSJ = View.FindViewById<ImageButton>(Resource.Id.SettingSJImageButton);
            btnSBS = View.FindViewById<ImageButton>(Resource.Id.SettingSBSImageButton);
            btnWP = View.FindViewById<ImageButton>(Resource.Id.SettingWPImageButton);
            btnTM = View.FindViewById<ImageButton>(Resource.Id.SettingTMImageButton);
            Progressbar = View.FindViewById<ProgressBar>(Resource.Id.progressBar1);
            // The progress bar stays hidden until refresh_Click starts a download.
            Progressbar.Visibility = ViewStates.Invisible;

            var DebugSw = false;

            // A missing SpeachOn value is treated as on and written back as "1", so the first run
            // defaults to speech output.
            string check = await _utility.Vretrieveset("SpeachOn");

            if (check != null)
            {
                if (check.Contains("1"))
                {
                    SpeachOn = true;
                }
            }
            else
            {
                await _utility.Vsaveset("SpeachOn", "1");
                SpeachOn = true;
            }
            // Licence flags are read from storage here; tbDelbtn_click reads them again later
            // because ReadEnterpriseKey may change them.
            string CheckLizenz = await _utility.Vretrieveset("LizenzStatus");
            if (CheckLizenz != null)
            {
                if (CheckLizenz.ToString().Contains("1"))
                {
                    Lizenz = true;
                }
            }
            string CheckGeoLizenz = await _utility.Vretrieveset("GeoLicenseAktiv");
            if (CheckGeoLizenz != null)
            {
                if (CheckGeoLizenz.Contains("1"))
                {
                    GeoLizenz = true;
                }
            }
            
            // This local string hides the DebugSwitch field within this method; the field itself
            // is set by SetToggle and the debug toggle handlers.
            string DebugSwitch = await _utility.Vretrieveset("DebugSwitch");
            if (DebugSwitch != null)
            {
                if (DebugSwitch.Contains("1"))
                {
                    DebugSw = true;
                }
            }
            
            // The client ID text, the debug switch and the text field are shown only when the
            // stored debug flag contains "1".
            if (DebugSw == true)
            {
                textClientID.Visibility = ViewStates.Visible;
                tglbtn.Visibility = ViewStates.Visible;
                tDB.Visibility = ViewStates.Visible;
            }
            else
            {
                textClientID.Visibility = ViewStates.Gone;
                tglbtn.Visibility = ViewStates.Gone;
                tDB.Visibility = ViewStates.Gone;
            }
            // When MainActivity reports that system speech is unavailable, the speech switch
            // cannot be changed.
            if (!(MainActivity.SysSpeachOn))
            {
                tglspeack.Enabled = false;
            }

            // For an admin licence the stored enterprise key is checked again online; an empty key
            // is used when none was stored.
            if (VariablenPublic.ADMLicense.Contains("1"))
            {
                var ElicKey = "";
                string checkElicKey = await _utility.Vretrieveset("ELicKey");
                if (checkElicKey != null)
                {
                    ElicKey = checkElicKey.ToString();
                }

                // AllowDelete is false, so a network failure here keeps the stored ELic value; a
                // reply that rejects the key still clears it.
                await ReadEnterpriseKey(ElicKey, false);

                // Checked again because ReadEnterpriseKey may have set ADMLicense to "0" from the
                // server reply.
                if (VariablenPublic.ADMLicense.Contains("1"))
                {
                    if (DebugSw == true)
                    {
                        LCS.Visibility = ViewStates.Visible;
                        GFS.Visibility = ViewStates.Visible;
                        SJ.Visibility = ViewStates.Visible;
                        SBS.Visibility = ViewStates.Visible;
                        BTF.Visibility = ViewStates.Visible;
                        tglLT.Visibility = ViewStates.Visible;
                    }
                    textClientID.Visibility = ViewStates.Visible;
                    tglbtn.Visibility = ViewStates.Visible;
                    tDB.Visibility = ViewStates.Visible;
                    // Admin-only navigation: the two text views open the RAWPush and
                    // AdminMessageView activities.
                    Text8.Click += text8_Click;
                    Text5.Click += MsgDB_Click;

                    // All six status buttons share one handler, which tells them apart through
                    // sender.ToString().
                    btnGFS.Click += StatusShow_Click;
                    btnLCS.Click += StatusShow_Click;
                    btnSBS.Click += StatusShow_Click;
                    btnSJ.Click += StatusShow_Click;
                    btnTM.Click += StatusShow_Click;
                    btnWP.Click += StatusShow_Click;
                }
            }

            // The live-tracking switch is shown only with a live-tracking licence; without it and
            // without an admin licence the label explains that the feature is unavailable.
            if (VariablenPublic.LiveTrackingLicense.Contains("1"))
            {
                tglLT.Visibility = ViewStates.Visible;
            }
            else
            {
                if (VariablenPublic.ADMLicense.Contains("0"))
                {
                    LTText.Text = "Live Tracking steht in dieser Version nicht zur Verfügung.";
                }
            }

            //Set toggle buttons:
            SetToggle();
            // Permission check: without fine location, a notice dialog is shown and its shown-flag
            // reset to "0"; with fine location on API 29 and later, background location is also
            // required before tracking is offered.
            try
            {
                if (ContextCompat.CheckSelfPermission(base.Activity, Android.Manifest.Permission.AccessFineLocation) != Android.Content.PM.Permission.Granted)
                {
                    UserNotice StartNotice = new UserNotice();
                    await _utility.Vsaveset("Show_LocationNotice_fine", "0");
                    StartNotice.DialogMessageLocation(base.Activity);
                }
                else
                {
                    if ((int)Build.VERSION.SdkInt >= 29)
                    {
                        if (ContextCompat.CheckSelfPermission(base.Activity, Android.Manifest.Permission.AccessBackgroundLocation) != Android.Content.PM.Permission.Granted)
                        {
                            UserNotice StartNotice = new UserNotice();
                            await _utility.Vsaveset("Show_LocationNotice", "0");
                            StartNotice.DialogMessageBackgroundLocation(base.Activity);
                        }
                        else
                        {
                            tglTracking.Visibility = ViewStates.Visible;
                            AllowFineLocation = true;
                        }
                    }
                    else
                    {
                        tglTracking.Visibility = ViewStates.Visible;
                        AllowFineLocation = true;
                    }
                }
            }
            catch (Exception err)
            {
                // A failure during the permission check is only logged, which leaves
                // AllowFineLocation false.
                Log.Info(Tag, err.Message.ToString());
            }

            // Without the required location permissions, tracking and geofence are stored as off
            // and their controls and the delete button are disabled.
            if (!(AllowFineLocation))
            {
                await _utility.Vsaveset("TrackingOn", "0");
                await _utility.Vsaveset("GeoFenceAktiv", "0");
                tglTracking.Enabled = false;
                tbDelbtn.Enabled = false;
                tglbtnSetting.Enabled = false;
            }
            if (AllowFineLocation)
            {
                // With a geo licence, an error flag left by the location service is reported once
                // and then cleared, so the message is not repeated on the next visit.
                if (GeoLizenz)
                {
                    bool LCSError = false;
                    string CheckLCSError = await _utility.Vretrieveset("LCSError");
                    if (CheckLCSError != null)
                    {
                        if (CheckLCSError.ToString().Contains("1"))
                        {
                            LCSError = true;
                        }
                    }
                    if (LCSError == true)
                    {
                        _utility.DialogMessage(Context, "Fehler in den Geo-Diensten. Eventuell benötigt das Gerät einen Neustart!");
                    }
                    // Reset Error flag ...
                    await _utility.Vsaveset("LCSError", "0");
                }
                else
                {
                    // Without a geo licence, tracking and geofence are forced off, while
                    // SettingGeo is forced on and stored as "1".
                    await _utility.Vsaveset("TrackingOn", "0");
                    await _utility.Vsaveset("GeoFenceAktiv", "0");
                    tglTracking.Enabled = false;
                    tglbtnSetting.Enabled = true;
                    tglbtnSetting.Checked = true;
                    await _utility.Vsaveset("SettingGeo", "1");
                }
            }
            
            //OfflineBooks ...

            string CheckOfflineBook = await _utility.Vretrieveset("OfflineBookEnabled");
            // OfflineBookEnabled is the static field from VariablenPublic (imported with using
            // static); a missing value is stored and used as "0".
            if (CheckOfflineBook != null)
            {
                OfflineBookEnabled = CheckOfflineBook.ToString();
            }
            else
            {
                await _utility.Vsaveset("OfflineBookEnabled", "0");
                OfflineBookEnabled = "0";
            }
            // The download button for the offline database is usable only when the offline-book
            // licence flag contains "1".
            if (OfflineBookEnabled.Contains("1"))
            {
                refreshDB.Enabled = true;
            }
            else
            {
                refreshDB.Enabled = false;
            }

            // SetToggle is not awaited, so this reads whatever state the debug switch has at this
            // point.
            if (tglbtn.Checked == false) { tDB.Visibility = ViewStates.Invisible; }

            // Switch Click handlers run after the switch has toggled, so Checked already holds the
            // new state chosen by the user.
            tglbtn.Click += (o, e) => { if (tglbtn.Checked) { SaveToggleOn(base.Activity); } else { SaveToggleOff(); } };
            tglLT.Click += (o, e) => { if (tglLT.Checked) { SaveLToggleOn(); } else { SaveLToggleOff(); } };
            tglbtnSetting.Click += (o, e) => { if (tglbtnSetting.Checked) { SaveGToggleOn(); } else { SaveGToggleOff(); } };
            tglTracking.Click += (o, e) => { if (tglTracking.Checked) { SaveTToggleOn(); } else { SaveTToggleOff(); } };
            tglSafeguard.Click += (o, e) => { if (tglSafeguard.Checked) { SaveSGToggleOn(); } else { SaveSGToggleOff(); } };
            tglDarkTheme.Click += (o, e) => { if (tglDarkTheme.Checked) { SaveDarkThemeOn(); } else { SaveDarkThemeOff(); } };
            tglAS.Click += (o, e) => { if (tglAS.Checked) { SaveASToggleOn(); } else { SaveASToggleOff(base.Activity); } };
            AutoUpdate.Click += (o, e) => { if (AutoUpdate.Checked) { SaveAUToggleOn(); } else { SaveAUToggleOff(); } };
            tglRotate.Click += (o, e) => { if (tglRotate.Checked) { RotateOn(); } else { RotateOff(); } };
            // Every text change is saved at once as SRNummer by TextBoxChange.
            tDB.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(TextBoxChange);
            refreshDB.Click += refresh_Click;
            tglspeack.Click += tglspeack_Click;
            LCS.Click += tglLCS_Checked;
            GFS.Click += tglGFS_Checked;
            SJ.Click += tglSJ_Checked;
            SBS.Click += tglSBS_Checked;
            BTF.Click += tglBTF_Checked;

            // Delete button: builds a three-choice dialog whose negative button leads to the
            // article and favourites dialog, whose neutral button (only with a geo licence) clears
            // the tracking database, and whose positive button cancels.
            tbDelbtn.Click += (a, b) => 
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(base.Activity);
                Resources res = Resources;
                string dialogMsg = res.GetString(Resource.String.dateiloeschenFrage_text);
                if (SpeachOn == true)
                {
                    TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                    Speach.Speak(base.Activity, dialogMsg + " " + res.GetString(Resource.String.dateiloeschenFrage_text_extended));
                }
                
                alert.SetMessage(dialogMsg);
                alert.SetTitle(res.GetString(Resource.String.dateiloeschenFrage_titel));
                alert.SetCancelable(true);
                // tbDelbtn_click opens a second dialog rather than deleting directly.
                alert.SetNegativeButton(res.GetString(Resource.String.locationDeleteArticle_text), tbDelbtn_click);
                if (GeoLizenz)
                {
                    alert.SetNeutralButton(res.GetString(Resource.String.locationDeleteBackup_text), Del_Tracking);
                }
                alert.SetPositiveButton(res.GetString(Resource.String.dateiloeschenCancel_text), DEl_Cancel);
                alert.Show();

            };

            // Always true here because of the early return above; the timer is started and the
            // gate reset so a later recreation without a new UserCall skips setup.
            if (UserCall)
            {
                // The shared timer first runs CheckStatus after 5 000 ms and then every 10 000 ms
                // on a thread-pool thread, which is why CheckStatus posts icon changes to the UI
                // thread.
                Common.VariablenPublic.Stimer = new Timer(CheckStatus, this, 5000, 10000);
                UserCall = false;
            }

            // All six status buttons start gray and keep that colour until the first CheckStatus
            // run recolours them.
            btnGFS.Visibility = ViewStates.Visible;
            btnGFS.SetImageResource(Resource.Mipmap.StatusGray);

            btnLCS.Visibility = ViewStates.Visible;
            btnLCS.SetImageResource(Resource.Mipmap.StatusGray);

            btnSBS.Visibility = ViewStates.Visible;
            btnSBS.SetImageResource(Resource.Mipmap.StatusGray);

            btnSJ.Visibility = ViewStates.Visible;
            btnSJ.SetImageResource(Resource.Mipmap.StatusGray);

            btnTM.Visibility = ViewStates.Visible;
            btnTM.SetImageResource(Resource.Mipmap.StatusGray);

            btnWP.Visibility = ViewStates.Visible;
            btnWP.SetImageResource(Resource.Mipmap.StatusGray);

        }
        /// <summary>
        /// Stores dark mode and updates MainActivity's flag; the theme itself is applied elsewhere
        /// from that flag.
        /// </summary>
        private async void SaveDarkThemeOn()
        {
            utilitys _util = new utilitys();
            await _util.Vsaveset("DarkModeEnabled", "1");
            MainActivity.DarkModeEnabled = true;
        }
        private async void SaveDarkThemeOff()
        {
            utilitys _util = new utilitys();
            await _util.Vsaveset("DarkModeEnabled", "0");
            MainActivity.DarkModeEnabled = false;
        }
        /// <summary>
        /// Turning the safeguard on needs no PIN entry; only turning it off is guarded.
        /// </summary>
        private void SaveSGToggleOn()
        {
            utilitys Util = new utilitys();
            Util.Vsaveset("SaveGuard", "1");
        }
        /// <summary>
        /// Turning the safeguard off: when it is stored as on, the user must enter the stored PIN
        /// in a non-cancelable dialog; the method then polls until the dialog's button handler has
        /// run and either stores "0" or puts the switch back on.
        /// </summary>
        private async void SaveSGToggleOff()
        {
            utilitys Util = new utilitys();
            Resources res = Resources;
            userInput = new EditText(base.Activity);
            authenticated = false;
            bool SaveGuard = false;

            // The stored value decides whether a PIN is required, not the switch state, which has
            // already changed.
            string checkSaveGuard = await Util.Vretrieveset("SaveGuard");
            if (checkSaveGuard != null)
            {
                if (checkSaveGuard.Contains("1"))
                {
                    SaveGuard = true;
                }
            }
            if (SaveGuard == true)
            {
                // The input field accepts digits with a decimal flag, matching a numeric PIN.
                userInput.InputType = Android.Text.InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                var txt = (res.GetString(Resource.String.BIHHeader_text));
                var txt_message = (res.GetString(Resource.String.BIHHMessage_text));
                txt = (res.GetString(Resource.String.BLHeader_text));
                txt_message = (res.GetString(Resource.String.BLMessage_text));
                // Set before the dialog is shown so the wait loop below does not pass straight
                // through.
                ConfirmRequestId = 1;
                // Not cancelable, so the positive button is the only way to close the dialog and
                // release the wait loop.
                new AndroidX.AppCompat.App.AlertDialog.Builder(base.Activity)
                .SetPositiveButton(res.GetString(Resource.String.BIHAVPositive_text), BIHI_True)
                .SetView(userInput).SetMessage(txt_message)
                .SetCancelable(false).SetTitle(txt).Show();
            }
            else
            {
                // Allow any action ...
                authenticated = true;
            }
            // wait until user completed their action
            do
            {
                // Polls every 100 ms; as a do-while it waits at least once even when no PIN was
                // needed.
                await Task.Delay(100);
            }
            while (ConfirmRequestId == 1);

            // A failed PIN leaves SaveGuard stored as "1" and re-checks the switch so the screen
            // matches storage.
            if(authenticated)
            {
                Util.Vsaveset("SaveGuard", "0");
            }
            else
            {
                tglSafeguard.Checked = true;
            }

        }
        /// <summary>
        /// Positive button of the PIN dialog: compares the typed text with the stored UserPin and
        /// then releases the wait in SaveSGToggleOff.
        /// </summary>
        async void BIHI_True(object sender, DialogClickEventArgs e)
        {
            utilitys Util = new utilitys();
            var UserPin = "";
            string checkUserPin = await Util.Vretrieveset("UserPin");
            if (checkUserPin != null)
            {
                UserPin = checkUserPin;
            }
            // A PIN of four characters or fewer never authenticates, matching SetToggle, which
            // treats only PINs longer than four characters as defined.
            if (UserPin.Length > 4 && userInput.Text == UserPin)
            {
                authenticated = true;
            }
            // Reset in every case, so a wrong PIN also ends the wait, with authenticated left
            // false.
            ConfirmRequestId = 0;
        }
        /// <summary>
        /// Opens RAWPush; SingleTop reuses an instance already on top of the stack instead of
        /// creating another.
        /// </summary>
        void text8_Click(object sender, EventArgs e)
        {
            var intent = new Intent(Android.App.Application.Context, typeof(RAWPush));
            intent.AddFlags(ActivityFlags.SingleTop);
            StartActivity(intent);
        }
        void MsgDB_Click(object sender, EventArgs e)
        {
            var intent = new Intent(Android.App.Application.Context, typeof(AdminMessageView));
            intent.AddFlags(ActivityFlags.SingleTop);
            StartActivity(intent);
        }
        /// <summary>
        /// Opens SettingLocation, speaking a short notice first when speech is on.
        /// </summary>
        void btnEsetup_Click(object sender, EventArgs e)
        {
            if (SpeachOn == true)
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                Speach.Speak(Android.App.Application.Context, "Einstellungen für das die Alarmierungen.");
            }
            var intent = new Intent(Android.App.Application.Context, typeof(SettingLocation));
            StartActivity(intent);
        }
        /// <summary>
        /// Positive ("cancel") button of the delete dialogs; the dialog closes on its own, so
        /// nothing else is needed.
        /// </summary>
        private void DEl_Cancel(object sender, DialogClickEventArgs e)
        {

        }
        /// <summary>
        /// Shows the age of one status tick as a toast, choosing the text by a substring of
        /// sender.ToString(); the format {0,5:0.00} right-aligns two decimals in five characters,
        /// so 3.456 minutes shows as " 3.46".
        /// </summary>
        async void StatusShow_Click(object sender, EventArgs e)
        {
            // The checks are separate ifs, so a sender text containing more than one key would
            // show more than one toast.
            if (sender.ToString().Contains("GFS"))
            {
                Toast.MakeText(Context, "Geofence Service: " + String.Format("{0,5:0.00}", GFSMinutes) + " Minuten", ToastLength.Short).Show();
            }
            if (sender.ToString().Contains("LCS"))
            {
                Toast.MakeText(Context, "Location Service: " + String.Format("{0,5:0.00}", (LCSMinutes)) + " Minuten", ToastLength.Short).Show();
            }
            if (sender.ToString().Contains("SJ"))
            {
                Toast.MakeText(Context, "Service Job: " + String.Format("{0,5:0.00}", (SJMinutes)) + " Minuten", ToastLength.Short).Show();
            }
            if (sender.ToString().Contains("SBS"))
            {
                Toast.MakeText(Context, "Service Binder: " + String.Format("{0,5:0.00}", (SBSMinutes)) + " Minuten", ToastLength.Short).Show();
            }
            if (sender.ToString().Contains("TM"))
            {
                Toast.MakeText(Context, "Toast Notification: " + String.Format("{0,5:0.00}", (TMMinutes)) + " Minuten", ToastLength.Short).Show();
            }
            if (sender.ToString().Contains("WP"))
            {
                Toast.MakeText(Context, "Web Job: " + String.Format("{0,5:0.00}", (WPMinutes)) + " Minuten", ToastLength.Short).Show();
            }
        }
        /// <summary>
        /// Timer callback: reads the six stored ticks, converts each to an age in minutes and
        /// recolours the matching status button green, yellow or red by fixed limits or by the
        /// stored location update intervals.
        /// </summary>
        private async void CheckStatus(object state)
        {
            utilitys _Utils = new utilitys();
            // A missing tick falls back to the current time, which gives an age near zero and
            // therefore the green state.
            string CheckLCSTick = await _Utils.Vretrieveset("LCSTick");
            if (CheckLCSTick != null)
            {
                LCSTick = CheckLCSTick.ToString();
            }
            else
            {
                LCSTick = DateTime.UtcNow.Ticks.ToString();
            }
            string CheckGFSTick = await _Utils.Vretrieveset("GFSTick");
            if (CheckGFSTick != null)
            {
                GFSTick = CheckGFSTick.ToString();
            }
            else
            {
                GFSTick = DateTime.UtcNow.Ticks.ToString();
            }
            string CheckSJTick = await _Utils.Vretrieveset("SJTick");
            if (CheckSJTick != null)
            {
                SJTick = CheckSJTick.ToString();
            }
            else
            {
                SJTick = DateTime.UtcNow.Ticks.ToString();
            }
            string CheckSBSTick = await _Utils.Vretrieveset("SBSTick");
            if (CheckSBSTick != null)
            {
                SBSTick = CheckSBSTick.ToString();
            }
            else
            {
                SBSTick = DateTime.UtcNow.Ticks.ToString();
                // For SBSTick and WebToastTick the fallback is also written back, so later runs
                // measure from this first check.
                await _Utils.Vsaveset("SBSTick", DateTime.UtcNow.Ticks.ToString());
            }
            string CheckWebJobTick = await _Utils.Vretrieveset("WebJobTick");
            if (CheckWebJobTick != null)
            {
                WebJobTick = CheckWebJobTick.ToString();
            }
            else
            {
                WebJobTick = DateTime.UtcNow.Ticks.ToString();
            }
            string CheckWebToastTick = await _Utils.Vretrieveset("WebToastTick");
            if (CheckWebToastTick != null)
            {
                WebToastTick = CheckWebToastTick.ToString();
            }
            else
            {
                await _Utils.Vsaveset("WebToastTick", DateTime.UtcNow.Ticks.ToString());
                WebToastTick = DateTime.UtcNow.Ticks.ToString();
            }
            string IUpdateIntervalInMilliseconds = await _Utils.Vretrieveset("UpdateIntervalInMilliseconds");
            if (IUpdateIntervalInMilliseconds != null)
            {
                IUpdateIntervalInMilliseconds.ToString();
            }
            string IFastestUpdateIntervalInMilliseconds = await _Utils.Vretrieveset("FastestUpdateIntervalInMilliseconds");
            if (IFastestUpdateIntervalInMilliseconds != null)
            {
                IFastestUpdateIntervalInMilliseconds.ToString();
            }
            // Milliseconds to minutes: 60 000 ms / 1000 / 60 = 1.0 minute, 30 000 ms = 0.5 minute.
            Double LocUpdateMin = Convert.ToDouble(IUpdateIntervalInMilliseconds) / 1000 / 60;
            Double LocFastUpdateMin = Convert.ToDouble(IFastestUpdateIntervalInMilliseconds) / 1000 / 60;

            try
            {
                // Convert.ToInt64 throws on a non-numeric tick; the catch below then ends this run
                // and leaves the remaining buttons as they were.
                LCSMinutes = await TickToMinutes(Convert.ToInt64(LCSTick));
                // Yellow above the fastest interval, else green; red then overrides above the
                // normal interval. With 1.0 and 0.5 minute limits, an age of 0.7 gives yellow and
                // 1.2 gives red.
                if (LCSMinutes > LocFastUpdateMin)
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnLCS.SetImageResource(Resource.Mipmap.StatusYello);
                    });
                }
                else
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnLCS.SetImageResource(Resource.Mipmap.StatusGreen);
                    });
                }
                // Posted after the yellow or green update, so on the UI thread red is applied
                // last.
                if (LCSMinutes > LocUpdateMin)
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnLCS.SetImageResource(Resource.Mipmap.StatusRed);
                    });
                }

                // Fixed limits in minutes: above 0.2 (12 seconds) yellow, above 0.4 (24 seconds)
                // red.
                GFSMinutes = await TickToMinutes(Convert.ToInt64(GFSTick));
                if (GFSMinutes > 0.2)
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnGFS.SetImageResource(Resource.Mipmap.StatusYello);
                    });
                }
                else
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnGFS.SetImageResource(Resource.Mipmap.StatusGreen);
                    });
                }
                if (GFSMinutes > 0.4)
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnGFS.SetImageResource(Resource.Mipmap.StatusRed);
                    });
                }

                // Above 15 minutes yellow, above 17 minutes red.
                SJMinutes = await TickToMinutes(Convert.ToInt64(SJTick));
                if (SJMinutes > 15)
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnSJ.SetImageResource(Resource.Mipmap.StatusYello);
                    });
                }
                else
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnSJ.SetImageResource(Resource.Mipmap.StatusGreen);
                    });
                }
                if (SJMinutes > 17)
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnSJ.SetImageResource(Resource.Mipmap.StatusRed);
                    });
                }

                SBSMinutes = await TickToMinutes(Convert.ToInt64(SBSTick));

                if (SBSMinutes < 30)
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnSBS.SetImageResource(Resource.Mipmap.StatusRed);
                    });
                }
                if (SBSMinutes < 90)
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnSBS.SetImageResource(Resource.Mipmap.StatusYello);
                    });
                }
                else
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnSBS.SetImageResource(Resource.Mipmap.StatusGreen);
                    });
                }

                // Above 60 minutes yellow, above 70 minutes red; 65 minutes gives yellow.
                WPMinutes = await TickToMinutes(Convert.ToInt64(WebJobTick));
                if (WPMinutes > 60)
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnWP.SetImageResource(Resource.Mipmap.StatusYello);
                    });
                }
                else
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnWP.SetImageResource(Resource.Mipmap.StatusGreen);
                    });
                }
                if (WPMinutes > 70)
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnWP.SetImageResource(Resource.Mipmap.StatusRed);
                    });
                }

                // Above 30 minutes yellow, above 60 minutes red.
                TMMinutes = await TickToMinutes(Convert.ToInt64(WebToastTick));
                if (TMMinutes > 30)
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnTM.SetImageResource(Resource.Mipmap.StatusYello);
                    });
                }
                else
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnTM.SetImageResource(Resource.Mipmap.StatusGreen);
                    });
                }
                if (TMMinutes > 60)
                {
                    base.Activity.RunOnUiThread(() =>
                    {
                        btnTM.SetImageResource(Resource.Mipmap.StatusRed);
                    });
                }

            }
            catch (Exception)
            {
                //None ...
            }
        }
        /// <summary>
        /// Age of a stored tick value in minutes; ticks are 100-nanosecond units, so a value 900
        /// 000 000 ticks in the past gives 1.5 minutes.
        /// </summary>
        public Task<double> TickToMinutes(long Ticks)
        {
            // A tick in the future gives a negative age, which stays below every limit and shows
            // green.
            long t = DateTime.UtcNow.Ticks - Ticks;
            TimeSpan ts = new System.TimeSpan(t);
            // The value is computed before Task.Run; the task only returns it so callers can
            // await.
            return Task.Run(() =>
            {
                return ts.TotalMinutes;
            });
        }
        /// <summary>
        /// Radio buttons used as on/off switches: the remembered state flips, is stored as "0" or
        /// "1" under the button's key, and Checked is set to match, since a lone radio button
        /// cannot be unchecked by clicking.
        /// </summary>
        private async void tglBTF_Checked(object sender, EventArgs e)
        {
            utilitys Util = new utilitys();

            if (tglBTF)
            {
                await Util.Vsaveset("BTF", "0");
                BTF.Checked = false;
                tglBTF = false;
            }
            else
            {
                await Util.Vsaveset("BTF", "1");
                BTF.Checked = true;
                tglBTF = true;
            }
            Toast.MakeText(Context, "BlueTooth Activity Starter", ToastLength.Short).Show();
        }

        /// <summary>
        /// Same flip, store and toast pattern as tglBTF_Checked, under the "SBS" key.
        /// </summary>
        private async void tglSBS_Checked(object sender, EventArgs e)
        {
            utilitys Util = new utilitys();

            if (tglSBS)
            {
                await Util.Vsaveset("SBS", "0");
                SBS.Checked = false;
                tglSBS = false;
            }
            else
            {
                await Util.Vsaveset("SBS", "1");
                SBS.Checked = true;
                tglSBS = true;
            }
            Toast.MakeText(Context, "Service Binder Service", ToastLength.Short).Show();
        }

        /// <summary>
        /// Same pattern under the "SJ" key.
        /// </summary>
        private async void tglSJ_Checked(object sender, EventArgs e)
        {
            utilitys Util = new utilitys();

            if (tglSJ)
            {
                await Util.Vsaveset("SJ", "0");
                SJ.Checked = false;
                tglSJ = false;
            }
            else
            {
                await Util.Vsaveset("SJ", "1");
                SJ.Checked = true;
                tglSJ = true;
            }
            Toast.MakeText(Context, "Service Job", ToastLength.Short).Show();
        }
        /// <summary>
        /// Same pattern under the "SS" key.
        /// </summary>
        private async void tglSS_Checked(object sender, EventArgs e)
        {
            utilitys Util = new utilitys();

            if (tglSS)
            {
                await Util.Vsaveset("SS", "0");
                SS.Checked = false;
                tglSS = false;
            }
            else
            {
                await Util.Vsaveset("SS", "1");
                SS.Checked = true;
                tglSS = true;
            }
            Toast.MakeText(Context, "Sensor Service", ToastLength.Short).Show();
        }

        /// <summary>
        /// Same pattern under the "GFS" key.
        /// </summary>
        private async void tglGFS_Checked(object sender, EventArgs e)
        {
            utilitys Util = new utilitys();

            if (tglGFS)
            {
                await Util.Vsaveset("GFS", "0");
                GFS.Checked = false;
                tglGFS = false;
            }
            else
            {
                await Util.Vsaveset("GFS", "1");
                GFS.Checked = true;
                tglGFS = true;
            }
            Toast.MakeText(Context, "Geofence Service", ToastLength.Short).Show();
        }

        /// <summary>
        /// Same pattern under the "LCS" key.
        /// </summary>
        private async void tglLCS_Checked(object sender, EventArgs e)
        {
            utilitys Util = new utilitys();

            if (tglLCS)
            {
                await Util.Vsaveset("LCS", "0");
                LCS.Checked = false;
                tglLCS = false;
            }
            else
            {
                await Util.Vsaveset("LCS", "1");
                LCS.Checked = true;
                tglLCS = true;
            }
            Toast.MakeText(Context, "Location Service", ToastLength.Short).Show();
        }

        /// <summary>
        /// Speech switch: turning it on works only with an app licence and then updates the stored
        /// flag and the SpeachOn statics of the other screens; turning it off without a licence
        /// first asks for confirmation, because it cannot be turned back on.
        /// </summary>
        private async void tglspeack_Click(object sender, EventArgs e)
        {

            //Speak OFF/ON ...
            utilitys Util = new utilitys();
            TextToSpeechImplementation Speach = new TextToSpeechImplementation();
            MainActivity.Csetting = true;
            Resources res = Context.Resources;
            if (tglspeack.Checked == true)
            {
                // Without a licence, switching on stores nothing and the switch stays checked even
                // though speech remains off.
                if (Lizenz)
                {
                    await Util.Vsaveset("SpeachOn", "1");
                    SpeachOn = true;
                    MainActivity.SpeachOn = true;
                    RSSView.SpeachOn = true;
                    AlertButton.SpeachOn = true;
                    AlertButton.SpeachOn = true;
                    SettingGeo.SpeachOn = true;
                    Speach.Speak(Context, res.GetString(Resource.String.SettingNotice_text) + res.GetString(Resource.String.SettingNotespeachonoff_text) + res.GetString(Resource.String.SettingSwitchedOn_text));
                }
            }
            else
            { 
                // The warning is both spoken and shown; the dialog's buttons decide whether the
                // switch stays off.
                if (!(Lizenz))
                {
                    Speach.Speak(Context, res.GetString(Resource.String.AVS_text));
                    var txt_message = (res.GetString(Resource.String.AVM_text));
                    new AndroidX.AppCompat.App.AlertDialog.Builder(Context)
                    .SetPositiveButton(res.GetString(Resource.String.SettingYESBtn_text), OK_SpeakOff)
                    .SetNegativeButton(res.GetString(Resource.String.SettingNOBtn_text), NOK_SpeakOff)
                    .SetMessage(txt_message).SetCancelable(false).SetTitle(res.GetString(Resource.String.AVH_text)).Show();

                }
                else
                {
                    // With a licence speech can be switched off directly, since it can be turned
                    // on again later.
                    await Util.Vsaveset("SpeachOn", "0");
                    SpeachOn = false;
                    MainActivity.SpeachOn = false;
                    RSSView.SpeachOn = false;
                    AlertButton.SpeachOn = false;
                    AlertButton.SpeachOn = false;
                    SettingGeo.SpeachOn = false;
                }
            }

        }
        /// <summary>
        /// "No" in the unlicensed warning: puts the switch back on; no flag was changed before the
        /// dialog, so nothing else needs undoing.
        /// </summary>
        private void NOK_SpeakOff(object sender, DialogClickEventArgs e)
        {
            tglspeack.Checked = true;
        }
        /// <summary>
        /// "Yes" in the unlicensed warning: stores speech as off, clears every mirrored SpeachOn
        /// flag and disables the switch so it cannot be turned on without a licence.
        /// </summary>
        private async void OK_SpeakOff(object sender, DialogClickEventArgs e)
        {
            //Speak OFF/ON ...
            utilitys Util = new utilitys();
            TextToSpeechImplementation Speach = new TextToSpeechImplementation();
            await Util.Vsaveset("SpeachOn", "0");
            SpeachOn = false;
            MainActivity.SpeachOn = false;
            RSSView.SpeachOn = false;
            AlertButton.SpeachOn = false;
            AlertButton.SpeachOn = false;
            SettingGeo.SpeachOn = false;
            if (!(Lizenz))
            {
                tglspeack.Enabled = false;
                Speach.Speak(Context, "Die Sprachausgabe ist jetzt deaktiviert und eine Aktivierung ist erst nach dem Erwerb einer App- Lizenz möglich.");
            }

        }
        /// <summary>
        /// Downloads the offline books database into the app's personal folder as BooksOffline.db,
        /// replacing any existing file, while a non-cancelable dialog and the progress bar are
        /// shown.
        /// </summary>
        private async void refresh_Click(object sender, EventArgs e)
        {
            string _filename = "BooksOffline.db";
            // SpecialFolder.Personal maps to the app's private files directory on Android, the
            // same folder used by the delete handlers.
            string _path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            Progressbar.Visibility = ViewStates.Visible;
            Android.App.AlertDialog.Builder builder1 = new Android.App.AlertDialog.Builder(Context);
            Resources res = Resources;
            builder1.SetTitle(res.GetString(Resource.String.BooksOfflineHeader_text));
            builder1.SetMessage(res.GetString(Resource.String.BooksOfflineMain_text));
            builder1.SetCancelable(false);
            dialog = builder1.Create();
            dialog.Show();
            string website = "https://www.downloads.example/Appdownload/BooksOffline.txt";
            // ReadFile from URL download to ...
            string _fullPathWhereToSave = _path + "/" + _filename;

            if(WebUpdateP.Length < 1)
            {
                dialog.Dismiss();
                Progressbar.Visibility = ViewStates.Invisible;
            }

            dialog.Show();

            if (SpeachOn == true)
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                Speach.Speak(Context, "Die aktuelle Version der Tipps und Tricks Datenbank, wird herunter geladen");
            }

            try
            {
                // A new client per call, with an HTTP Basic Authorization header built from a
                // user:password pair encoded as UTF-8 and then Base64.
                HttpClient httpClient = new HttpClient();
                string test = string.Format("{0}:{1}", "YOUR_USERNAME", "YOUR_PASSWORD");
                string val = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(test));
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", val);
                
                HttpResponseMessage response = await httpClient.GetAsync(website);
                response.EnsureSuccessStatusCode();
                // The old file is deleted only after a successful status code, so a failed request
                // keeps the previous database.
                if (System.IO.File.Exists(_fullPathWhereToSave))
                {
                    System.IO.File.Delete(_fullPathWhereToSave);
                }
                // The async FileStream with FileShare.None keeps other readers out while the file
                // is written.
                using (var contentStream = await response.Content.ReadAsStreamAsync())
                using (var fileStream = new FileStream(_fullPathWhereToSave, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true))
                {

                    long totalRead = 0L;
                    long totalReads = 0L;
                    byte[] buffer = new byte[8192];
                    bool isMoreToRead = true;

                    // Copies 8 192-byte blocks until ReadAsync returns 0, which marks the end of
                    // the response body.
                    do
                    {
                        var read = await contentStream.ReadAsync(buffer, 0, buffer.Length);
                        if (read == 0)
                        {
                            isMoreToRead = false;
                        }
                        else
                        {
                            await fileStream.WriteAsync(buffer, 0, read);

                            totalRead += read;
                            totalReads += 1;
                        }
                    }
                    while (isMoreToRead);
                }
            }
            catch
            {
                // Failures show a short message in the dialog for five seconds before closing it.
                dialog.SetMessage("fehlerhafter Download ...");
                await Task.Delay(5000);
                dialog.Dismiss();
            }

            dialog.Dismiss();
            Progressbar.Visibility = ViewStates.Invisible;
        }
        /// <summary>
        /// Negative button of the first delete dialog: re-reads the licence flags and opens a
        /// second dialog with choices for articles, favourites (only with an app licence) and
        /// cancel.
        /// </summary>
        private async void tbDelbtn_click(object sender, DialogClickEventArgs e)
        {
            AlvaVel.Helpers.utilitys _utility = new AlvaVel.Helpers.utilitys();
            // Licences are re-read because they may have changed since the screen was set up;
            // flags are only ever raised to true here, never lowered.
            string CheckLizenz = await _utility.Vretrieveset("LizenzStatus");
            if (CheckLizenz != null)
            {
                if (CheckLizenz.ToString().Contains("1"))
                {
                    Lizenz = true;
                }
            }
            string CheckGeoLizenz = await _utility.Vretrieveset("GeoLicenseAktiv");
            if (CheckGeoLizenz != null)
            {
                if (CheckGeoLizenz.Contains("1"))
                {
                    GeoLizenz = true;
                }
            }
            // Remove favorits ...
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(base.Activity);
            Resources res = Resources;
            string dialogMsg = res.GetString(Resource.String.dateiloeschenFrage_text);
            if (SpeachOn == true)
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                Speach.Speak(Android.App.Application.Context, dialogMsg + " Bitte beachten sie. Das Löschen von Favoriten kann nicht rückgängig gemacht werden.");
            }
            alert.SetMessage(dialogMsg);
            alert.SetTitle(res.GetString(Resource.String.dateiloeschenFrage_titel_Favorit));
            alert.SetCancelable(true);
            alert.SetNegativeButton("Artikel", Del_Artikel);
            if (Lizenz)
            {
                alert.SetNeutralButton("Favoriten", Del_Favoriten);
            }
            alert.SetPositiveButton(res.GetString(Resource.String.dateiloeschenCancel_text), DEl_Cancel);
            alert.Show();
        }
        /// <summary>
        /// Clears the cached article tables of the six feed and message databases, then deletes
        /// config.xml and confirms with a toast and, when speech is on, a spoken message.
        /// </summary>
        async void Del_Artikel(object sender, DialogClickEventArgs e)
        {
            // Each call is awaited so the databases are handled one after another.
            await DBDelArtikel("RSSOfflineDB.db");
            await DBDelArtikel("BRSSOfflineDB.db");
            await DBDelArtikel("MRSSOfflineDB.db");
            await DBDelArtikel("PRSSOfflineDB.db");
            await DBDelArtikel("HRSSOfflineDB.db");
            await DBDelArtikel("MessageDB.db");
            // delete  main page config ...
            Resources res = Resources;
            // Deleting config.xml resets the main page setup; a failed delete is ignored.
            string configPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "config.xml");
            bool CONFIGexists = System.IO.File.Exists(configPath);

            if (CONFIGexists == true)
            {
                try
                {
                    System.IO.File.Delete(configPath);
                }
                catch { }
            }

            Toast.MakeText(Context, res.GetString(Resource.String.loeschenabge3_text), ToastLength.Long).Show();
            if (SpeachOn == true)
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                Speach.Speak(Context, res.GetString(Resource.String.loeschenabge4_text));
            }

        }
        /// <summary>
        /// Empties the RSSOfflineDB table in the given database file in the personal folder; if
        /// that fails, the file is deleted and recreated with an empty table. A missing file is
        /// left alone, and the result is always true.
        /// </summary>
        private async Task<bool> DBDelArtikel(string Filename)
        {
            string RssDB = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            bool exists = System.IO.File.Exists(RssDB + "/" + Filename);
            if (exists == true)
            {
                try
                {
                    // Every database file is opened with the RSSOfflineDB table mapping, including
                    // MessageDB.db.
                    var _conection = new SQLiteConnection(System.IO.Path.Combine(RssDB, Filename));
                    _conection.DeleteAll<RSSOfflineDB>();
                    _conection.Close();
                }
                catch
                {
                    // Recovery path for a file whose table cannot be cleared: the whole file is
                    // replaced by a new, empty database.
                    System.IO.File.Delete(RssDB + "/" + Filename);
                    var _conection = new SQLiteConnection(System.IO.Path.Combine(RssDB, Filename));
                    _conection.CreateTable<RSSOfflineDB>();
                    _conection.Close();
                }
            }
            await Task.Delay(100);
            return true;
        }
        /// <summary>
        /// Empties the OfflineDB table in OfflineDB.db, recreating the file if clearing fails; the
        /// confirmation is shown only when the file existed.
        /// </summary>
        void Del_Favoriten(object sender, DialogClickEventArgs e)
        {
            string Filename = "OfflineDB.db";
            string RssDB = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            bool exists = System.IO.File.Exists(RssDB + "/" + Filename);
            Resources res = Resources;
            if (exists == true)
            {
                try
                {
                    var _conection = new SQLiteConnection(System.IO.Path.Combine(RssDB, Filename));
                    _conection.DeleteAll<OfflineDB>();
                    _conection.Close();
                }
                catch
                {
                    System.IO.File.Delete(RssDB + "/" + Filename);
                    var _conection = new SQLiteConnection(System.IO.Path.Combine(RssDB, "OfflineDB.db"));
                    _conection.CreateTable<OfflineDB>();
                    _conection.Close();
                }

                Toast.MakeText(Context, res.GetString(Resource.String.loeschenfav_text), ToastLength.Long).Show();
                if (SpeachOn == true)
                {
                    TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                    Speach.Speak(Context, res.GetString(Resource.String.loeschenfav1_text));
                }
            }
        }
        /// <summary>
        /// Empties the GpsLogData table in TrackDatabase.db the same way; offered only when a geo
        /// licence is active.
        /// </summary>
        void Del_Tracking(object sender, DialogClickEventArgs e)
        {
            string Filename = "TrackDatabase.db";
            string RssDB = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            bool exists = System.IO.File.Exists(RssDB + "/" + Filename);
            Resources res = Resources;
            if (exists == true)
            {
                try
                {
                    var _conection = new SQLiteConnection(System.IO.Path.Combine(RssDB, Filename));
                    _conection.DeleteAll<GpsLogData>();
                    _conection.Close();
                }
                catch
                {
                    System.IO.File.Delete(RssDB + "/" + Filename);
                    var _conection = new SQLiteConnection(System.IO.Path.Combine(RssDB, "TrackDatabase.db"));
                    _conection.CreateTable<GpsLogData>();
                    _conection.Close();
                }

                Toast.MakeText(Context, res.GetString(Resource.String.loeschenrou_text), ToastLength.Long).Show();
                if (SpeachOn == true)
                {
                    TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                    Speach.Speak(Context, res.GetString(Resource.String.loeschenrou1_text));
                }
            }
        }
        /// <summary>
        /// Debug switch on: stores the flag, shows the text field, updates the DebugSwitch field so
        /// OnResume restarts the status timer, and shows an information dialog.
        /// </summary>
        public async void SaveToggleOn(Context context)
        {
            MainActivity.Csetting = true;
            AlvaVel.Helpers.utilitys Util = new AlvaVel.Helpers.utilitys();
            await Util.Vsaveset("DebugSwitch", "1");
            tDB.Visibility = ViewStates.Visible;
            Resources res = Context.Resources;
            if (SpeachOn == true)
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                Speach.Speak(Context, (res.GetString(Resource.String.SettingNotice_text)) + (res.GetString(Resource.String.SettingDebugOn_text)));
            }
            DebugSwitch = true;
            var txt_message = (res.GetString(Resource.String.SettingDebugOn_text2_text));
            // The dialog uses the context passed in by the click handler, which is the fragment's
            // activity.
            new AndroidX.AppCompat.App.AlertDialog.Builder(context)
            .SetPositiveButton(res.GetString(Resource.String.BIHAVPositive_text), AVR_True)
            .SetMessage(txt_message).SetTitle(res.GetString(Resource.String.AVH_text)).Show();
        }
        /// <summary>
        /// Debug switch off: stores the flag and hides the client ID, the text field and the debug
        /// switch itself, so it stays hidden until the next setup shows it again.
        /// </summary>
        public async void SaveToggleOff()
        {
            MainActivity.Csetting = true;
            AlvaVel.Helpers.utilitys Util = new AlvaVel.Helpers.utilitys();
            await Util.Vsaveset("DebugSwitch", "0");
            tDB.Visibility = ViewStates.Invisible;
            Resources res = Context.Resources;
            if (SpeachOn == true)
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                Speach.Speak(Context, (res.GetString(Resource.String.SettingNotice_text)) + (res.GetString(Resource.String.SettingDebugOff_text)));
            }
            DebugSwitch = false;
            textClientID.Visibility = ViewStates.Gone;
            tglbtn.Visibility = ViewStates.Gone;
            tDB.Visibility = ViewStates.Gone;
        }
        /// <summary>
        /// Live tracking on: sets LTMODE and CTMODE to "1", resets LTMODETimer to "0" and raises
        /// LSUpdate.
        /// </summary>
        public async void SaveLToggleOn()
        {
            MainActivity.Csetting = true;
            AlvaVel.Helpers.utilitys Util = new AlvaVel.Helpers.utilitys();
            await Util.Vsaveset("LTMODE", "1");
            await Util.Vsaveset("CTMODE", "1");
            // LTMODETimer is reset in both directions, so each switch change starts its timer
            // count from zero.
            await Util.Vsaveset("LTMODETimer", "0");
            await Util.Vsaveset("LSUpdate", "1");
            Resources res = Context.Resources;
            if (SpeachOn == true)
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                Speach.Speak(Context, (res.GetString(Resource.String.SettingNotice_text)) + (res.GetString(Resource.String.LiveTrackingOn_text)));
            }
        }
        /// <summary>
        /// Live tracking off: the same keys as SaveLToggleOn, with both modes stored as "0".
        /// </summary>
        public async void SaveLToggleOff()
        {
            MainActivity.Csetting = true;
            AlvaVel.Helpers.utilitys Util = new AlvaVel.Helpers.utilitys();
            await Util.Vsaveset("LTMODE", "0");
            await Util.Vsaveset("CTMODE", "0");
            await Util.Vsaveset("LTMODETimer", "0");
            await Util.Vsaveset("LSUpdate", "1");
            Resources res = Context.Resources;
            if (SpeachOn == true)
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                Speach.Speak(Context, (res.GetString(Resource.String.SettingNotice_text)) + (res.GetString(Resource.String.LiveTrackingOff_text)));
            }
        }
        /// <summary>
        /// Stores SettingGeo as "1"; OnActivityCreated also forces this value when no geo licence
        /// exists.
        /// </summary>
        public async void SaveGToggleOn()
        {
            MainActivity.Csetting = true;
            AlvaVel.Helpers.utilitys Util = new AlvaVel.Helpers.utilitys();
            await Util.Vsaveset("SettingGeo", "1");
            Resources res = Resources;
            if (SpeachOn == true)
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                Speach.Speak(Context, res.GetString(Resource.String.SettingSettingGeo30_text));
            }
        }
        public async void SaveGToggleOff()
        {
            MainActivity.Csetting = true;
            AlvaVel.Helpers.utilitys Util = new AlvaVel.Helpers.utilitys();
            await Util.Vsaveset("SettingGeo", "0");
            Resources res = Resources;
            if (SpeachOn == true)
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                Speach.Speak(Context, res.GetString(Resource.String.SettingSettingGeo31_text));
            }
        }
        /// <summary>
        /// Tracking on: stores TrackingOn and raises LSUpdate.
        /// </summary>
        public async void SaveTToggleOn()
        {
            MainActivity.Csetting = true;
            AlvaVel.Helpers.utilitys Util = new AlvaVel.Helpers.utilitys();
            await Util.Vsaveset("TrackingOn", "1");
            await Util.Vsaveset("LSUpdate", "1");
            Resources res = Resources;
            if (SpeachOn == true)
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                Speach.Speak(Context, res.GetString(Resource.String.MainTracking_text));
            }

        }
        /// <summary>
        /// Tracking off: the same keys as SaveTToggleOn with TrackingOn "0".
        /// </summary>
        public async void SaveTToggleOff()
        {
            MainActivity.Csetting = true;
            AlvaVel.Helpers.utilitys Util = new AlvaVel.Helpers.utilitys();
            await Util.Vsaveset("TrackingOn", "0");
            await Util.Vsaveset("LSUpdate", "1");
            Resources res = Context.Resources;
            if (SpeachOn == true)
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                Speach.Speak(Context, (res.GetString(Resource.String.SettingNotice_text)) + (res.GetString(Resource.String.SettingTrackingOff_text)));
            }

        }
        /// <summary>
        /// Auto restart on: stores the flag, updates MainActivity and shows the label in black.
        /// </summary>
        public async void SaveASToggleOn()
        {
            MainActivity.Csetting = true;
            AlvaVel.Helpers.utilitys Util = new AlvaVel.Helpers.utilitys();
            await Util.Vsaveset("AutoRestart", "1");
            MainActivity.AutoRestart = true;
            textViewAS.SetTextColor(Android.Graphics.Color.Black);
            Resources res = Context.Resources;
            if (SpeachOn == true)
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                Speach.Speak(Context, (res.GetString(Resource.String.SettingNotice_text)) + (res.GetString(Resource.String.SettingAutoStart_text)));
            }
        }
        /// <summary>
        /// Auto restart off: stores the flag, shows the label in red (as SetToggle does when the
        /// stored value is off) and shows an explanatory dialog.
        /// </summary>
        public async void SaveASToggleOff(Context context)
        {
            //Save Toggle Value
            MainActivity.Csetting = true;
            AlvaVel.Helpers.utilitys Util = new AlvaVel.Helpers.utilitys();
            await Util.Vsaveset("AutoRestart", "0");
            MainActivity.AutoRestart = false;
            textViewAS.SetTextColor(Android.Graphics.Color.Red);
            Resources res = Context.Resources;
            if (SpeachOn == true)
            {
                TextToSpeechImplementation Speach = new TextToSpeechImplementation();
                Speach.Speak(Context, (res.GetString(Resource.String.SettingNotice_text)) + (res.GetString(Resource.String.SettingAutoStartOff_text)));
            }
            // The dialog text joins four resource strings into one message.
            var txt_message = (res.GetString(Resource.String.SettingNotice_text)) + (res.GetString(Resource.String.SettingAutoStartOff_text) + (res.GetString(Resource.String.SettingAutoStartOffS_text)));
            txt_message += (res.GetString(Resource.String.SettingAutoStartMessage_text));
            new AndroidX.AppCompat.App.AlertDialog.Builder(context)
            .SetPositiveButton(res.GetString(Resource.String.BIHAVPositive_text), AVR_True)
            .SetMessage(txt_message).SetTitle(res.GetString(Resource.String.AVH_text)).Show();
        }
        /// <summary>
        /// Only stores the auto-update flag; no other state is touched.
        /// </summary>
        public async void SaveAUToggleOn()
        {
            MainActivity.Csetting = true;
            utilitys Util = new utilitys();
            await Util.Vsaveset("AutoUpdate", "1");
        }
        public async void SaveAUToggleOff()
        {
            MainActivity.Csetting = true;
            utilitys Util = new utilitys();
            await Util.Vsaveset("AutoUpdate", "0");
        }
        /// <summary>
        /// Stores the rotation flag and mirrors it into MainActivity.Rotate.
        /// </summary>
        public async void RotateOn()
        {
            MainActivity.Csetting = true;
            utilitys Util = new utilitys();
            await Util.Vsaveset("Rotate", "1");
            MainActivity.Rotate = true;
        }
        public async void RotateOff()
        {
            MainActivity.Csetting = true;
            utilitys Util = new utilitys();
            await Util.Vsaveset("Rotate", "0");
            MainActivity.Rotate = false;
        }
        /// <summary>
        /// Button handler for the information dialogs; closing the dialog is all that is needed.
        /// </summary>
        private void AVR_True(object sender, DialogClickEventArgs e)
        {
            // NONE
        }
        /// <summary>
        /// Loads every stored setting into its control. Missing values are filled with defaults
        /// that are also stored: speech on, SettingGeo off, auto restart on, tracking off and live
        /// tracking off. For the other keys a missing value leaves the control unchanged.
        /// </summary>
        public async void SetToggle()
        {
            //Lese gespeicherten Wert aus und setze Togglebutton dementsprechend
            AlvaVel.Helpers.utilitys Util = new AlvaVel.Helpers.utilitys();

            bool SaveGuard = false;
            bool UserPin = false;
            bool DarkModeEnabled = false;

            // Every read is awaited in order before any control is changed, so the controls are
            // updated in one pass below.
            string Status = await Util.Vretrieveset("DebugSwitch");
            string Text = await Util.Vretrieveset("SRNummer");
            string SetGeo = await Util.Vretrieveset("SettingGeo");
            string TrackingOn = await Util.Vretrieveset("TrackingOn");
            string LTTrackingOn = await Util.Vretrieveset("LTMODE");
            string AutoRestart = await Util.Vretrieveset("AutoRestart");
            string AUStatus = await Util.Vretrieveset("AutoUpdate");
            string ARotate = await Util.Vretrieveset("Rotate");

            // Is SaveGuard Enabled ...
            string CheckSaveGuard = await Util.Vretrieveset("SaveGuard");
            if (CheckSaveGuard != null)
            {
                if (CheckSaveGuard.Contains("1"))
                {
                    SaveGuard = true;
                }
            }
            
            // Is a pin defined ...
            string CheckUserPin = await Util.Vretrieveset("UserPin");
            if (CheckUserPin != null)
            {
                // A PIN counts as defined only when it has more than four characters, matching the
                // check in BIHI_True.
                if (CheckUserPin.Length > 4)
                {
                    UserPin = true;
                }
            }
            
            string CheckSpeach = await Util.Vretrieveset("SpeachOn");
            if (CheckSpeach != null)
            {
                if (CheckSpeach.Contains("1"))
                {
                    SpeachOn = true;
                }
                else
                {
                    SpeachOn = false;
                }
            }
            else
            {
                // Same default as in OnActivityCreated: a missing speech flag becomes "1".
                await Util.Vsaveset("SpeachOn", "1");
                SpeachOn = true;
            }
            string CheckDarkModeEnabled = await Util.Vretrieveset("DarkModeEnabled");
            if (CheckDarkModeEnabled != null)
            {
                if (CheckDarkModeEnabled.Contains("1"))
                {
                    DarkModeEnabled = true;
                }
            }
            
            // Dark theme cannot be changed below API 29, matching the night mode set in
            // OnActivityCreated only from API 29.
            if ((int)Build.VERSION.SdkInt < 29)
            {
                tglDarkTheme.Enabled = false;
            }
            if (DarkModeEnabled)
            {
                tglDarkTheme.Checked = true; 
            }
            else
            {
                tglDarkTheme.Checked = false;
            }

            // Do we have a user pin ...
            if (UserPin == false)
            {
                // Without a PIN the safeguard cannot be used, so it is disabled, unchecked and
                // stored as "0".
                tglSafeguard.Enabled = false;
                tglSafeguard.Checked = false;
                Util.Vsaveset("SaveGuard", "0");
            }
            // Is safeGuard Enabled ...
            else if (SaveGuard == true)
            {
                tglSafeguard.Checked = true;
            }
            else
            {
                tglSafeguard.Checked = false;
            }

            if (SpeachOn == true)
            {
                tglspeack.Checked = true;
            }
            else
            {
                tglspeack.Checked = false;
                MainActivity.SpeachOn = false;
            }
            // Speech that is off without a licence cannot be turned on, so the switch is disabled.
            if (!(SpeachOn) && !(Lizenz))
            {
                tglspeack.Enabled = false;
                MainActivity.SpeachOn = false;
            }
            // Puts the stored SRNummer back into the debug text field.
            if (Text != null)
            {
                tDB.Text = Text.ToString();
            }
            if (ARotate != null)
            {
                if (ARotate.ToString().Contains("1"))
                {
                    tglRotate.Checked = true;
                }
                else
                {
                    tglRotate.Checked = false;
                }
            }
            if (AUStatus != null)
            {
                if (AUStatus.ToString().Contains("1"))
                {
                    AutoUpdate.Checked = true;
                }
                else
                {
                    AutoUpdate.Checked = false;
                }
            }
            if (Status != null)
            {
                if (Status.ToString().Contains("1"))
                {
                    tglbtn.Checked = true;
                    tDB.Visibility = ViewStates.Visible;
                    DebugSwitch = true;
                }
                else
                {
                    tglbtn.Checked = false;
                    tDB.Visibility = ViewStates.Gone;
                    DebugSwitch = false;
                }
            }
            if (SetGeo != null)
            {
                if (SetGeo.ToString().Contains("1"))
                {
                    tglbtnSetting.Checked = true;
                }
                else
                {
                    tglbtnSetting.Checked = false;
                }
            }
            else
            {
                tglbtnSetting.Checked = false;
                await Util.Vsaveset("SettingGeo", "0");
            }
            // A missing auto-restart value counts as on and is stored as "1"; only the off state
            // recolours the label.
            if (AutoRestart != null)
            {
                if (AutoRestart.ToString().Contains("1"))
                {
                    tglAS.Checked = true;
                }
                else
                {
                    tglAS.Checked = false;
                    textViewAS.SetTextColor(Android.Graphics.Color.Red);
                }
            }
            else
            {
                //If ASToggleButton not exits ...
                tglAS.Checked = true;
                // Written so the next read finds an explicit value.
                await Util.Vsaveset("AutoRestart", "1");
            }
            if (TrackingOn != null)
            {
                if (TrackingOn.ToString().Contains("1"))
                {
                    tglTracking.Checked = true;
                }
                else
                {
                    tglTracking.Checked = false;
                }
            }
            else
            {
                // Missing tracking and live-tracking values are stored as "0" along with the
                // unchecked switch.
                tglTracking.Checked = false;
                await Util.Vsaveset("TrackingOn", "0");
            }
            if (LTTrackingOn != null)
            {
                if (LTTrackingOn.ToString().Contains("1"))
                {
                    tglLT.Checked = true;
                }
                else
                {
                    tglLT.Checked = false;
                }
            }
            else
            {
                tglLT.Checked = false;
                await Util.Vsaveset("LTMODE", "0");
            }
            // Get Sensor Status
            string SetLCS = await Util.Vretrieveset("LCS");
            string SetGFS = await Util.Vretrieveset("GFS");
            string SetSJ = await Util.Vretrieveset("SJ");
            string SetSBS = await Util.Vretrieveset("SBS");
            string SetBTF = await Util.Vretrieveset("BTF");

            // Radio states: a stored "1" checks the button and sets its remembered flag so the
            // next click unchecks it; any other value only unchecks the button.
            if (SetLCS != null)
            {
                if (SetLCS.ToString().Contains("1"))
                {
                    LCS.Checked = true;
                    tglLCS = true;
                }
                else
                {
                    LCS.Checked = false;
                }
            }

            if (SetGFS != null)
            {
                if (SetGFS.ToString().Contains("1"))
                {
                    GFS.Checked = true;
                    tglGFS = true;
                }
                else
                {
                    GFS.Checked = false;
                }
            }

            if (SetSJ != null)
            {
                if (SetSJ.ToString().Contains("1"))
                {
                    SJ.Checked = true;
                    tglSJ = true;
                }
                else
                {
                    SJ.Checked = false;
                }
            }

            if (SetSBS != null)
            {
                if (SetSBS.ToString().Contains("1"))
                {
                    SBS.Checked = true;
                    tglSBS = true;
                }
                else
                {
                    SBS.Checked = false;
                }
            }

            if (SetBTF != null)
            {
                if (SetBTF.ToString().Contains("1"))
                {
                    BTF.Checked = true;
                    tglBTF = true;
                }
                else
                {
                    BTF.Checked = false;
                }
            }
        }
        /// <summary>
        /// Stores the current text of the debug field under SRNummer on every change, including
        /// each typed character.
        /// </summary>
        public async void TextBoxChange(object sender, TextChangedEventArgs e)
        {
            utilitys Util = new utilitys();
            await Util.Vsaveset("SRNummer", tDB.Text);
        }
        /// <summary>
        /// Checks an enterprise licence key against a per-key XML file on the download server and,
        /// when the file is valid and lists this device, stores and mirrors each licence flag. It
        /// returns false only when the request or parsing throws, and true otherwise, including
        /// when the key is rejected.
        /// </summary>
        public async Task<bool> ReadEnterpriseKey(string Key, bool AllowDelete)
        {
            // The key becomes the file name, so key "ABC" requests ABC.xml; an empty key requests
            // ".xml".
            var website = new System.Uri("https://www.downloads.example/AppSender/AMC/" + Key + ".xml");
            // UTF8
            string ArticleMessage = ""; 
            httpClient = new System.Net.Http.HttpClient();
            // check resources ...
            Resources res = Resources;
            // A five-minute timeout; the caller waits on this call before showing admin controls.
            httpClient.Timeout = TimeSpan.FromMinutes(5);
            string test = string.Format("{0}:{1}", "YOUR_USERNAME", "YOUR_PASSWORD");
            string val = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(test));
            // Same Basic Authorization header scheme as refresh_Click.
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", val);
            try
            {
                HttpResponseMessage response = await httpClient.GetAsync(website);
                // A non-success status throws here and is handled by the catch below, so the
                // status-name test that follows only sees success codes.
                response.EnsureSuccessStatusCode();
                string content = await response.Content.ReadAsStringAsync();
                // The string test matches the enum name "OK" of HttpStatusCode.
                if (response.StatusCode.ToString().Contains("Ok") || response.StatusCode.ToString().Contains("OK") )
                {
                    StringParsing _stringParsing = new StringParsing();
                    AlvaVel.Helpers.utilitys _utils = new AlvaVel.Helpers.utilitys();
                    ArticleMessage = content;
                    var DeviceID = _stringParsing.Parsing(ArticleMessage, "DeviceID");
                    var LicActive = _stringParsing.Parsing(ArticleMessage, "LicActive");
                    var AppLic = _stringParsing.Parsing(ArticleMessage, "AppLic");
                    var GeoLic = _stringParsing.Parsing(ArticleMessage, "GeoLic");
                    var SMSLic = _stringParsing.Parsing(ArticleMessage, "SMSLic");
                    var ODBLic = _stringParsing.Parsing(ArticleMessage, "ODBLic");
                    var LTLic = _stringParsing.Parsing(ArticleMessage, "LTLic");
                    var Admin = _stringParsing.Parsing(ArticleMessage, "PUALic");

                    // Licence flags are applied only when LicActive contains "1" and the DeviceID
                    // field contains this device's hardware ID as a substring.
                    if (LicActive.Contains("1"))
                    {
                        if (DeviceID.Contains(VariablenPublic.DeviceHardwareID))
                        {
                            // The current time in ticks records when the key was last confirmed.
                            var ElicTick = DateTime.UtcNow.Ticks.ToString();
                            await _utils.Vsaveset("ELicKey", Key.ToString());
                            await _utils.Vsaveset("ELic", "1");
                            await _utils.Vsaveset("ELicTick", ElicTick);
                            await _utils.Vsaveset("ELicTick", ElicTick);
                            // Admin license ...
                            if (Admin != null)
                            {
                                // Only a present PUALic value changes the admin licence; when the
                                // field is absent, the stored value is left unchanged.
                                if(Admin.ToString().Contains("1"))
                                {
                                    await _utils.Vsaveset("ADMLicense", "1");
                                    VariablenPublic.ADMLicense = "1";
                                }
                                else
                                {
                                    await _utils.Vsaveset("ADMLicense", "0");
                                    VariablenPublic.ADMLicense = "0";
                                }
                            }
                            // Live Tracking License ...
                            if (LTLic.Contains("1"))
                            {
                                VariablenPublic.LiveTrackingLicense = "1";
                                await _utils.Vsaveset("LiveTrackingLicense", "1");
                            }
                            else
                            {
                                VariablenPublic.LiveTrackingLicense = "0";
                                await _utils.Vsaveset("LiveTrackingLicense", "0");
                            }
                            // A valid app licence also turns off ads in MainActivity; otherwise
                            // each licence is stored under two keys and in VariablenPublic, as "1"
                            // or "0".
                            if (AppLic.Contains("1"))
                            {
                                VariablenPublic.LizenzStatus = "1";
                                MainActivity.AdMobOn = false;
                                await _utils.Vsaveset("LizenzStatus", "1");
                                await _utils.Vsaveset("AppLic", "1");
                            }
                            else
                            {
                                VariablenPublic.LizenzStatus = "0";
                                await _utils.Vsaveset("LizenzStatus", "0");
                                await _utils.Vsaveset("AppLic", "0");
                            }
                            if (GeoLic.Contains("1"))
                            {
                                VariablenPublic.GeoLicenseAktive = "1";
                                await _utils.Vsaveset("GeoLicenseAktiv", "1");
                                await _utils.Vsaveset("GeoLic", "1");
                            }
                            else
                            {
                                VariablenPublic.GeoLicenseAktive = "0";
                                await _utils.Vsaveset("GeoLicenseAktiv", "0");
                                await _utils.Vsaveset("GeoLic", "0");
                            }
                            if (SMSLic.Contains("1"))
                            {
                                VariablenPublic.SMSAllertLicAktive = "1";
                                await _utils.Vsaveset("SMSAllertLicAktive", "1");
                                await _utils.Vsaveset("SMSLic", "1");
                            }
                            else
                            {
                                VariablenPublic.SMSAllertLicAktive = "0";
                                await _utils.Vsaveset("SMSAllertLicAktive", "0");
                                await _utils.Vsaveset("SMSLic", "0");
                            }
                            if (ODBLic.Contains("1"))
                            {
                                VariablenPublic.OfflineBookEnabled = "1";
                                await _utils.Vsaveset("OfflineBookEnabled", "1");
                                await _utils.Vsaveset("ODBLic", "1");
                            }
                            else
                            {
                                VariablenPublic.OfflineBookEnabled = "0";
                                await _utils.Vsaveset("OfflineBookEnabled", "0");
                                await _utils.Vsaveset("ODBLic", "0");
                            }
                        }
                        else
                        {
                            // Deviced not in list !
                            this.Elic = false;
                            // Only ELic is cleared; the individual licence flags keep their last
                            // stored values.
                            await _utils.Vsaveset("ELic", "0");
                        }
                    }
                    else
                    {
                        // Lincense not valid !
                        this.Elic = false;
                        await _utils.Vsaveset("ELic", "0");
                    }
                }
                else
                {
                    // Invalid Entry or Licens !!
                    AlvaVel.Helpers.utilitys _utils = new AlvaVel.Helpers.utilitys();
                    this.Elic = false;
                    await _utils.Vsaveset("ELic", "0");
                }
            }
            catch
            {
                // With AllowDelete false, as in OnActivityCreated, a failed request keeps the
                // stored ELic state.
                if (AllowDelete)
                {
                    // Invalid Entry or Licens !!
                    AlvaVel.Helpers.utilitys _utils = new AlvaVel.Helpers.utilitys();
                    this.Elic = false;
                    await _utils.Vsaveset("ELic", "0");
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// On destroy, SettingRefresh raises the update flags so other parts of the app reread the
        /// changed settings.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            SettingRefresh();
        }
        /// <summary>
        /// Writes "1" to six update flags; the method is async void, so OnDestroy does not wait for
        /// these writes.
        /// </summary>
        public async void SettingRefresh()
        {
            utilitys _util = new utilitys();
            await _util.Vsaveset("SJUpdate", "1");
            await _util.Vsaveset("GFUpdate", "1");
            await _util.Vsaveset("RSUpdate", "1");
            await _util.Vsaveset("SSUpdate", "1");
            await _util.Vsaveset("SBUpdate", "1");
            await _util.Vsaveset("LSUpdate", "1");
        }
        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
        }

        /// <summary>
        /// Restarts the shared status timer with the same 5 s start and 10 s period used at setup,
        /// but only while the debug switch is on.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            
            // A null timer throws NullReferenceException here, which is caught, as are any other
            // exceptions from Change.
            if(DebugSwitch == true)
            {
                try
                {
                    Common.VariablenPublic.Stimer.Change(5000, 10000);
                }
                catch (NullReferenceException)
                {

                }
                catch { }
            }
        }

        /// <summary>
        /// Stops and disposes the shared timer when the fragment detaches; failures, including a
        /// missing timer, are ignored.
        /// </summary>
        public override async void OnDetach()
        {
            base.OnDetach();
            try
            {
                Common.VariablenPublic.Stimer.Change(0, 0);
                Common.VariablenPublic.Stimer.Dispose();
            }
            catch { }
        }

        public override void OnStop()
        {
            base.OnStop();
        }

        /// <summary>
        /// Stops and disposes the shared timer when the screen pauses, so CheckStatus does not keep
        /// running while the settings page is not in front.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            try
            {
                Common.VariablenPublic.Stimer.Change(0, 0);
                Common.VariablenPublic.Stimer.Dispose();
            }
            catch (NullReferenceException)
            {

            }
            catch { }
        }

    }
}
