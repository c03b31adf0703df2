using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Locations;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.DrawerLayout.Widget;
using Google.Android.Material.Navigation;
using Plugin.CurrentActivity;
using Xamarin.Essentials;
using AlvaVel.BackHelpers;
using AlvaVel.Common;
using AlvaVel.Fragments;
using AlvaVel.Helpers;
using AlvaVel.Services;
using Application = Android.App.Application;
using ActivityCompat = AndroidX.Core.App.ActivityCompat;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace AlvaVel
{

    /// <summary>
    /// MainLauncher makes this activity the app's entry point. Name fixes the Java class name, so
    /// intents and manifest entries that use that name resolve to this class, and TaskAffinity
    /// groups it under the same task name.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/Theme.MyTheme", Icon = "@drawable/iconRTMG", MainLauncher = true, TaskAffinity = "eu.telrivio.AlvaVel.MainActivity", Name = "eu.telrivio.AlvaVel.MainActivity")]
    public class MainActivity : AppCompatActivity
    {

        DrawerLayout drawerLayout;
        NavigationView navigationView;
        /// <summary>
        /// There is one field per screen fragment. CreateFragments fills them, LoadInditialFragment
        /// adds most of them hidden to fragmentContainer_main, and SwitchFragment replaces most of
        /// them with new instances on each selection, so a reference taken earlier may point to a
        /// fragment that has already been removed.
        /// </summary>
        BookOffline XBookOffline;
        WebPage Xwebpage;
        WheelMap Xwheelmap;
        WebPageToastF Xwebpagetoast;
        TestPage Xtestpage;
        RSSView Xrsspage;
        About Xabout;
        Favoriten Xfavoriten;
        Geo Xgeo;
        Setting Xsetting;
        MovSetting XMovSetting;
        Store Xstore;

        Bundle outState;

        /// <summary>
        /// These views form the lock-screen alert panel. OnCreate makes them visible only when the
        /// display is off or the device is locked, and the navigation handler and the first back
        /// press hide them again.
        /// </summary>
        TextView ContentShort;
        TextView ContentLong;
        TextView ClickEvent;
        ImageView Logo;
        ImageView Button;
        LinearLayout Layout;
        ProgressBar Progressbar;
        /// <summary>
        /// This single wait dialog is reassigned by OnCreate, ShowProgress and SendCrashReport.
        /// OnCreate later reuses the same dismissed instance to show the version and internet
        /// warnings.
        /// </summary>
        Android.App.AlertDialog dialog;
        Android.App.AlertDialog AGBdialog;
        /// <summary>
        /// This builder is reused by every place that builds a wait or consent dialog. Each of them
        /// replaces it before use, so it holds no settings from an earlier dialog.
        /// </summary>
        Android.App.AlertDialog.Builder dialogBuilder;
        Android.App.AlertDialog.Builder AGBdialogBuilder;
        ImageButton imageButton;
        Android.Bluetooth.BluetoothAdapter bluetoothAdapter;
        BluetoothConnectionHandler _connectionHandler;
        string IntentResult;
        /// <summary>
        /// Holds the DeviceRotation text read from the NEUSP preferences in OnCreate. When it
        /// differs from the ToString text of a new RelativeLayout, OnCreate calls RotationChange.
        /// </summary>
        public string _RL;
        /// <summary>
        /// Set by RotationChange. While it is true, SwitchFragment first runs HideFragments in a
        /// separate transaction before it shows the chosen fragment.
        /// </summary>
        public bool RSTFagment;
        /// <summary>
        /// Holds the display rotation name captured in OnCreate, for example "Rotation0". OnDestroy
        /// compares it with the current rotation to decide whether the last fragment is forgotten.
        /// </summary>
        public string DeviceOrientation;
        RelativeLayout.LayoutParams _layoutParamsPortrait;
        RelativeLayout.LayoutParams _layoutParamsLandscape;
        /// <summary>
        /// Receives the result of the last debug message sent while OnCreate forwards intent
        /// extras.
        /// </summary>
        public bool _awaiter;
        /// <summary>
        /// This speech instance is used by OnCreate only. Other methods build their own
        /// TextToSpeechImplementation whenever they need to speak.
        /// </summary>
        TextToSpeechImplementation Speach;
        /// <summary>
        /// CustomServiceConnection sets Bound and Service when the location service connects and
        /// clears them when it disconnects.
        /// </summary>
        bool Bound;
        AlvaVel.Common.LocationUpdate2020 Service;
        /// <summary>
        /// Created in OnCreate and passed to BindService in StartAllServices. StartAllServices must
        /// therefore not run before OnCreate has assigned this field.
        /// </summary>
        CustomServiceConnection ServiceConnection;
        CustomServiceConnection ServiceConnectionSensor;
        public Android.Webkit.GeolocationPermissions.ICallback mGeolocationCallback;
        public string mGeolocationOrigin;
        Android.Gms.Location.FusedLocationProviderClient fusedLocationProviderClient;

        /// <summary>
        /// Static so that other classes can reach the start page. CreateFragments replaces it on
        /// every OnCreate, and HideFragments and the back press detach it and attach it again.
        /// </summary>
        public static StartPage Xstartpage { get; set; }
        /// <summary>
        /// Request code of the pending device-credential screen. The navigation handler sets it to
        /// 1 before it launches the screen, OnActivityResult resets it to 0, and the handler's
        /// polling loop waits for that reset.
        /// </summary>
        public static int ConfirmRequestId { get; set; } = 0;
        /// <summary>
        /// Becomes true when the credential screen returns Result.Ok, or when the keyguard is not
        /// secure. The navigation handler reads it after its wait loop and then clears it.
        /// </summary>
        public static bool authenticated { get; set; } = false;
        /// <summary>
        /// Both default to true and are not changed in this class. HardwareSMSS decides which SMS
        /// assistant dialog OnCreate shows, and HardwareSMSR decides whether the permission chain
        /// asks for ReceiveSms or SendSms.
        /// </summary>
        public static bool HardwareSMSS { get; set; } = true;
        public static bool HardwareSMSR { get; set; } = true;
        /// <summary>
        /// Holds the two-letter UI language. It starts as "DE" and is overwritten in OnCreate; only
        /// the DE and FR cases change the texts chosen.
        /// </summary>
        public static string IMUI { get; set; } = "DE";
        /// <summary>
        /// Set after the first service start check in OnCreate. While it stays true in the process,
        /// later OnCreate runs start the services only if LastFragment is null.
        /// </summary>
        public static bool Startup { get; set; } = false;
        /// <summary>
        /// When true, the next SwitchFragment or back press runs VcheckConsistency(true) once and
        /// clears this flag.
        /// </summary>
        public static bool Csetting { get; set; } = false;
        /// <summary>
        /// Loaded from the "Rotate" setting in OnResume and OnDestroy, and only ever set to true
        /// there. While false, OnResume locks the screen to portrait.
        /// </summary>
        public static bool Rotate { get; set; } = false;
        /// <summary>
        /// True when an "AppInit" setting exists. For users without a license this decides between
        /// the main layout and the Testpage layout.
        /// </summary>
        public static bool AppInit { get; set; } = false;
        /// <summary>
        /// Set to true at the end of OnCreate and in OnDetachedFromWindow. OnAttachedToWindow uses
        /// it up to relaunch the activity, and OnResume uses it to record the visible fragment.
        /// </summary>
        public static bool InitializeApp { get; set; } = false;
        /// <summary>
        /// The user's spoken-output preference. Every step that finds the text-to-speech engine
        /// unusable stores "0" and clears it, and each Speak call in this class is guarded by it.
        /// </summary>
        public static bool SpeachOn { get; set; } = false;
        /// <summary>
        /// Cleared when the speech object is null or its Java peer is no longer valid.
        /// </summary>
        public static bool SysSpeachOn { get; set; } = true;
        /// <summary>
        /// The inverse of Lizenz, set in OnCreate.
        /// </summary>
        public static bool AdMobOn { get; set; } = false;
        /// <summary>
        /// Loaded from the "AutoRestart" setting. While true, OnDetachedFromWindow, OnDestroy and
        /// OnAttachedToWindow relaunch this activity, and the back press refuses to exit.
        /// </summary>
        public static bool AutoRestart { get; set; } = false;
        /// <summary>
        /// Set just before the SMS inbox activity is started from the drawer.
        /// </summary>
        public static bool SenderSMSUser { get; set; } = false;
        /// <summary>
        /// Set when OnCreate chooses the main layout, that is for licensed users or for unlicensed
        /// users who have AppInit and no VersionCode setting.
        /// </summary>
        public static bool PortalAccess { get; set; } = false;
        public static bool Lizenz { get; set; } = false;
        /// <summary>
        /// Both initialisers run once, when the type is first used, which is before Platform.Init
        /// in OnCreate. Nothing in this class reassigns them afterwards.
        /// </summary>
        public static Context MainContext { get; set; } = Xamarin.Essentials.Platform.AppContext;
        public static Context MainActivityXamarin { get; set; } = Xamarin.Essentials.Platform.CurrentActivity;
        /// <summary>
        /// Set to this activity in OnCreate, and then used to choose the theme.
        /// </summary>
        public static Context MainRessourceContext { get; set; }
        public static bool ThemeModeBlack { get; set; } = false;
        public static bool DarkModeEnabled { get; set; } = false;

        /// <summary>
        /// Completes the device-credential step started by the navigation handler. Only a result
        /// whose request code equals ConfirmRequestId counts; Result.Ok grants authentication, and
        /// the id is reset to 0 in every case, which is what ends the handler's polling loop.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                if (requestCode == MainActivity.ConfirmRequestId)
                {
                    if (resultCode == Result.Ok)
                    { MainActivity.authenticated = true; }
                    MainActivity.ConfirmRequestId = 0;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// OnCreate is async void. Each await that does not complete at once hands control back to
        /// Android, so OnStart, OnResume or OnAttachedToWindow may run before the layout, fragments
        /// and drawer below exist. The order of the steps matters: theme and settings come first,
        /// then speech, layout, dialogs, permissions, services and fragment restore.
        /// </summary>
        protected override async void OnCreate(Bundle outState)
        {
            // On API 29 and later night mode is forced before base.OnCreate, so the theme applied
            // during creation already uses it.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
            {
                AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightYes;
            }

            base.OnCreate(outState);
            // Both plugins need the activity before they are used. Xamarin.Essentials calls
            // further down, such as VersionTracking and Browser, depend on Platform.Init having
            // run.
            CrossCurrentActivity.Current.Init(this, outState);
            Platform.Init(this, outState);

            AlvaVel.Helpers.utilitys _Uty = new AlvaVel.Helpers.utilitys();

            // Dark mode follows the stored setting: any value containing "1" turns it on. When
            // nothing is stored yet, the default depends on the API level: 29 and above saves "1",
            // older devices save "0".
            MainActivity.DarkModeEnabled = false;
            var DarkModeEnabled = await _Uty.Vretrieveset("DarkModeEnabled");
            if (DarkModeEnabled != null && DarkModeEnabled.Contains("1"))
            {
                MainActivity.DarkModeEnabled = true;
            }

            if (DarkModeEnabled == null)
            {
                if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
                {
                    await _Uty.Vsaveset("DarkModeEnabled", "1");
                    MainActivity.DarkModeEnabled = true;
                }
                else
                {
                    await _Uty.Vsaveset("DarkModeEnabled", "0");
                    MainActivity.DarkModeEnabled = false;
                }
            }

            MainActivity.MainRessourceContext = this;

            if (MainActivity.DarkModeEnabled && (int)Android.OS.Build.VERSION.SdkInt >= 29)
            {
                // ThemeModeBlack is true only when UiMode is exactly NightYes combined with
                // TypeNormal; any other combination of flags gives false. Both branches set the
                // same style, and only the dark branch reasserts night mode.
                MainActivity.ThemeModeBlack = MainActivity.MainRessourceContext.Resources.Configuration.UiMode == (Android.Content.Res.UiMode.NightYes | Android.Content.Res.UiMode.TypeNormal);

                if (MainActivity.ThemeModeBlack)
                {
                    MainActivity.MainRessourceContext.SetTheme(Resource.Style.Theme);
                    AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightYes; // setting dark mode
                }
                else
                {
                    MainActivity.MainRessourceContext.SetTheme(Resource.Style.Theme);
                }
            }

            Resources res = this.Resources;

            bool SpeachEngine = true;

            // This first construction only tests whether the engine can be built at all. The
            // object is discarded, and a throw marks speech as unavailable.
            try
            {
                new TextToSpeechImplementation();
            }
            catch
            {
                SpeachEngine = false;
            }
            if (SpeachEngine == false)
            {
                SpeachOn = false;
                // The stored "0" matters. The settings read further down turn speech on only for a
                // value containing "1", so an unusable engine keeps speech off on later starts as
                // well.
                await _Uty.Vsaveset("SpeachOn", "0");
            }

            if (SpeachEngine)
            {
                bool SpeachFailed = false;
                try
                {
                    // This second construction keeps the instance in Speach. If it throws,
                    // SpeachFailed turns speech off and stores "0".
                    Speach = new TextToSpeechImplementation();

                    if (Speach == null)
                    {
                        SpeachOn = false;
                        await _Uty.Vsaveset("SpeachOn", "0");
                    }
                }
                catch
                {
                    SpeachFailed = true;
                }

                if (SpeachFailed)
                {
                    SpeachOn = false;
                    await _Uty.Vsaveset("SpeachOn", "0");
                }
            }

            // Both handlers end in LogUnhandledException, which writes Fatal.log. They are added
            // on every OnCreate, so each new activity instance adds another subscription.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;


            // Maps the UI language to a stored MUI code. "de" gives DE and "fr" gives FR; anything
            // else, for example "it", gives EN.
            var currentCultureIso = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

            if (currentCultureIso != null)
            {
                IMUI = currentCultureIso;
            }
            else
            {
                IMUI = "de";
            }

            if (IMUI.Contains("DE") || IMUI.Contains("de"))
            {
                await _Uty.Vsaveset("MUI", "DE");
            }
            else
            {
                if (IMUI.Contains("FR") || IMUI.Contains("fr"))
                {
                    await _Uty.Vsaveset("MUI", "FR");
                }
                else
                {
                    await _Uty.Vsaveset("MUI", "EN");
                }
            }

            string Alertmsg = "";
            string GenerallAGBAlert = "";
            string GeneralAGBMsg = "";

            // Picks the texts for the new-version dialog shown further down. French gets the FR
            // strings, and every other language, English included, gets the same strings as
            // German; the resource lookup itself still follows the device locale.
            if (IMUI.Contains("DE") || IMUI.Contains("de"))
            {
                Alertmsg = res.GetString(Resource.String.GenerallNewAppInit);
                GenerallAGBAlert = res.GetString(Resource.String.GenerallNewAppInitS);
                GeneralAGBMsg = res.GetString(Resource.String.GenerallNewAppInitL);
            }
            else
            {
                if (IMUI.Contains("FR") || IMUI.Contains("fr"))
                {
                    Alertmsg = res.GetString(Resource.String.FRGenerallNewAppInit);
                    GenerallAGBAlert = res.GetString(Resource.String.FRGenerallNewAppInitS);
                    GeneralAGBMsg = res.GetString(Resource.String.FRGenerallNewAppInitL);
                }
                else
                {
                    Alertmsg = res.GetString(Resource.String.GenerallNewAppInit);
                    GenerallAGBAlert = res.GetString(Resource.String.GenerallNewAppInitS);
                    GeneralAGBMsg = res.GetString(Resource.String.GenerallNewAppInitL);
                }
            }

            // Receiver for the SMS retriever API
            SmsReceivers SmsRetrieverReceiver = new SmsReceivers();
            // UnregisterReceiver throws for an instance that is not registered. The empty catch
            // lets the fresh receiver go on to registration.
            try
            {
                UnregisterReceiver(SmsRetrieverReceiver);
            }
            catch
            { }
            // The receiver is registered at runtime for the SMS_RETRIEVED action and stays
            // registered on this activity's context.
            RegisterReceiver(SmsRetrieverReceiver, new IntentFilter("com.google.android.gms.auth.api.phone.SMS_RETRIEVED"));

            // A stored LizenzStatus containing "1" makes the user licensed. That flag picks the
            // layout, turns ads off and keeps speech on after the welcome message.
            var LLizenz = await _Uty.Vretrieveset("LizenzStatus");
            if (LLizenz != null && LLizenz.Contains("1"))
            {
                MainActivity.Lizenz = true;
            }

            bool LNewInstallation = false;

            // LNewInstallation becomes true whenever a VersionCode setting is stored. Together
            // with AppInit it decides the layout for users without a license.
            var VersionControll = await _Uty.Vretrieveset("VersionCode");
            if (VersionControll != null)
            {
                LNewInstallation = true;
            }

            // The result of this read is not kept.
            await _Uty.Vretrieveset("NewInstall");

            var LastAppInit = await _Uty.Vretrieveset("AppInit");
            if (LastAppInit != null)
            {
                MainActivity.AppInit = true;
            }

            // Layout choice, traced: licensed gives activity_main; unlicensed with no VersionCode
            // and AppInit set gives activity_main; every other case gives Testpage and NotifyAllow
            // "0". The Vsaveset calls here are not awaited. Whichever layout is chosen must
            // contain progressBar1, the toolbar, drawer and alert panel views, because the code
            // below uses them without null checks.
            if (MainActivity.Lizenz == true)
            {
                SetContentView(Resource.Layout.activity_main);
                MainActivity.PortalAccess = true;
                _Uty.Vsaveset("NotifyAllow", "1");
            }
            else
            {

                if (LNewInstallation == false && MainActivity.AppInit == true)
                {
                    SetContentView(Resource.Layout.activity_main);
                    MainActivity.PortalAccess = true;
                    _Uty.Vsaveset("NotifyAllow", "1");
                }
                else
                {
                    SetContentView(Resource.Layout.Testpage);
                    _Uty.Vsaveset("NotifyAllow", "0");
                }
            }

            Progressbar = FindViewById<ProgressBar>(Resource.Id.progressBar1);
            Progressbar.Visibility = ViewStates.Invisible;

            // This connection must exist before StartAllServices calls BindService with it.
            ServiceConnection = new CustomServiceConnection() { Activity = this };

            // An intent whose FromBroker extra contains "Broker" sets IntentResult. The fragment
            // restore below then opens RSSView in place of the stored last fragment.
            if (Intent != null)
            {
                if (Intent.GetStringExtra("FromBroker") != null && Intent.GetStringExtra("FromBroker").Contains("Broker"))
                {
                    IntentResult = "RSSView";
                }
            }

            await _Uty.VcheckConsistency(false);

            // Speech follows the stored SpeachOn value: "1" turns it on and any other stored value
            // leaves it off. When nothing is stored this is the first start, so "1" is saved and
            // speech starts on.
            var SpeachOnResult = await _Uty.Vretrieveset("SpeachOn");
            if (SpeachOnResult != null)
            {
                if (SpeachOnResult.Contains("1"))
                {
                    SpeachOn = true;
                }

            }
            else
            {
                await _Uty.Vsaveset("SpeachOn", "1");
                SpeachOn = true;
            }

            var DebugResult = await _Uty.Vretrieveset("DebugSwitch");
            if (DebugResult != null && DebugResult.Contains("1"))
            {
                DebugSwitch = true;
            }

            var AutoRestartResult = await _Uty.Vretrieveset("AutoRestart");
            if (AutoRestartResult != null && AutoRestartResult.Contains("1"))
            {
                MainActivity.AutoRestart = true;
            }

            // The instance field falls back to "0" when nothing is stored. StartAllServices reads
            // the setting again into the same field.
            var ADMLicense = await _Uty.Vretrieveset("ADMLicense");
            if (ADMLicense != null)
            {
                this.ADMLicense = ADMLicense;
            }
            else
            {
                this.ADMLicense = "0";
            }

            // An invalid PeerReference means the Java side of the speech object is gone. Together
            // with the null case this makes sure no later Speak in OnCreate runs on a missing
            // engine, since SpeachOn is false whenever Speach is unusable.
            if (Speach != null)
            {

                if (Speach.PeerReference.IsValid == false)
                {
                    MainActivity.SpeachOn = false;
                    await _Uty.Vsaveset("SpeachOn", "0");
                    MainActivity.SysSpeachOn = false;
                }
            }
            else
            {
                MainActivity.SpeachOn = false;
                await _Uty.Vsaveset("SpeachOn", "0");
                MainActivity.SysSpeachOn = false;
            }

            // With the debug switch on, a saved Fatal.log is offered in a dialog on every start.
            if (DebugSwitch)
            {
                DisplayCrashReport();
            }

            if (MainActivity.Lizenz == true)
            {
                MainActivity.AdMobOn = false;
            }
            else
            {
                MainActivity.AdMobOn = true;
            }

            // A stored hint is shown only when it is longer than two characters, so "ok" is
            // skipped and "Update" is shown. IHI_True clears it once the user taps OK, so the hint
            // appears once.
            string HintResult = "";

            var HintMessage = await _Uty.Vretrieveset("Hinweis");
            if (HintMessage != null)
            {
                HintResult = HintMessage.ToString();
            }

            if (HintResult.Length > 2)
            {
                new AndroidX.AppCompat.App.AlertDialog.Builder(this)
               .SetPositiveButton(res.GetString(Resource.String.UHIOK), IHI_True)
               .SetMessage(HintResult)
               .SetTitle(res.GetString(Resource.String.FUEInfo) + " TelriVio ")
               .Show();

                if (SpeachOn)
                {
                    Speach.Speak(this, HintResult);
                }
            }

            // The consent dialog appears when no AGB value is stored or the value contains "0". A
            // value containing "1" sets AGBAccept, which lets the SMS assistant and
            // StartAllServices run.
            bool AGBMsg = false;
            var AGB = await _Uty.Vretrieveset("AGB");
            if (AGB == null)
            {
                AGBMsg = true;
            }

            // Starte AGB Falg - für den Fall das AGB bestätigt wurde aber, eine Berechtigung nicht bestätigt wird.

            if (AGB != null)
            {
                if (((Java.Lang.Object)AGB).ToString().Contains("0"))
                {
                    AGBMsg = true;
                }
                if (((Java.Lang.Object)AGB).ToString().Contains("1"))
                {
                    AGBAccept = true;
                }
            }

            // Ende AGB Falg - für den Fall das AGB bestätigt wurde aber, eine Berechtigung nicht bestätigt wird.

            Progressbar.Visibility = ViewStates.Visible;

            // If the wait dialog cannot be shown, OnCreate pauses for 400 ms in its place.
            bool BigTedShow = false;

            try
            {
                dialogBuilder = new Android.App.AlertDialog.Builder(this);
                dialogBuilder.SetTitle(res.GetString(Resource.String.UHIHinweis));
                dialogBuilder.SetMessage(res.GetString(Resource.String.PleaseWait));
                dialogBuilder.SetCancelable(false);
                dialog = dialogBuilder.Create();
                dialog.Show();
            }
            catch
            {
                BigTedShow = true;

            }


            if (BigTedShow)
            {
                await Task.Delay(400);
            }

            try
            {
                // NEUSP is opened in MultiProcess mode so other processes that open the same file
                // share these values. A failure leaves _RL null, which takes the first-run branch
                // below.
                ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                _RL = sharedPreferences.GetString("DeviceRotation", null)?.ToString();
            }
            catch
            { }

            RelativeLayout RotationLayout = new RelativeLayout(this);
            // Compares the stored text with the ToString text of a new RelativeLayout. When they
            // differ, RotationChange shows a toast, stores the new text and sets RSTFagment.
            if (_RL != null)
            {
                if (RotationLayout.ToString() != _RL.ToString())
                {
                    RotationChange();
                }
            }
            else
            {
                try
                {
                    // On first run the current layout text is stored as the baseline for the next
                    // start. Apply queues the write and Commit writes it at once.
                    ISharedPreferencesEditor editor = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess).Edit();
                    RelativeLayout RsetLayout = new RelativeLayout(this);
                    editor.PutString("DeviceRotation", RsetLayout.ToString());
                    editor.Apply();
                    editor.Commit();
                    editor.Dispose();
                }
                catch
                { }
            }

            // Captured here and compared in OnDestroy to tell a rotation apart from a real close.
            DeviceOrientation = WindowManager.DefaultDisplay.Rotation.ToString();

            BW0AzureServices _AzureServices = new BW0AzureServices();

            // [START handle_data_extras]
            try
            {
                // Forwards every extra of the launching intent as a debug message, one await per
                // key. Null keys are skipped; GetString returns null for extras that are not
                // strings, and a null then joins the text as empty.
                if (Intent.Extras != null)
                {
                    foreach (var key in Intent.Extras.KeySet())
                    {
                        if (key == null)
                        {
                            continue;
                        }
                        var value = Intent.Extras.GetString(key);
                        _awaiter = await _AzureServices.CreateServiceBusMSG(TAG + " Key: " + key + " Value: " + value, "debug");
                    }
                }
            }
            catch
            {
            }

            try
            {
                // Dismiss sits in a try because dialog is unassigned if building it failed above.
                dialog.Dismiss();
            }
            catch
            {
            }

            // The large permission batch runs only while PerSettingAPI26 holds "0" or is missing.
            // Saving "1" afterwards limits it to one run, and PerSetting is cleared at the same
            // time. Every request uses request code 1, and the result callback does not look at
            // the code.
            var PerSetting = await _Uty.Vretrieveset("PerSettingAPI26");

            string PerSp = "";
            if (PerSetting != null)
            {
                PerSp = PerSetting.ToString();
            }
            else
            {
                PerSp = "0";
            }

            if (PerSp.Contains("0"))
            {
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.AccessNetworkState }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.WakeLock }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.BindVoiceInteraction }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.BindNotificationListenerService }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.Internet }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.WriteUserDictionary }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.Camera }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.ReadPhoneState }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.DevicePower }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.SetAlwaysFinish }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.ForceBack }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.ReceiveBootCompleted }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.SignalPersistentProcesses }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.BluetoothAdmin }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.Bluetooth }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.BluetoothPrivileged }, 1);
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.WriteExternalStorage }, 1);

                // Check for BT any BT Permisions

                if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.Bluetooth) != (int)global::Android.Content.PM.Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(this, new String[] { global::Android.Manifest.Permission.Bluetooth }, 1);
                }
                if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.BluetoothAdmin) != (int)global::Android.Content.PM.Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(this, new String[] { global::Android.Manifest.Permission.BluetoothAdmin }, 1);
                }
                if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.BluetoothPrivileged) != (int)global::Android.Content.PM.Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(this, new String[] { global::Android.Manifest.Permission.BluetoothPrivileged }, 1);
                }
                try
                {
                    if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.BodySensors) != (int)global::Android.Content.PM.Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this, new String[] { global::Android.Manifest.Permission.BodySensors }, 1);
                    }
                }
                catch
                { }

                await _Uty.Vsaveset("PerSettingAPI26", "1");
                await _Uty.Vsaveset("PerSetting", null);
            }

            bool BattSet = false;
            string BatSp = "";
            // Battery optimisation, traced: when the app is not exempt, the system request screen
            // opens and BattSett is stored as "0". When it is exempt and BattSett does not contain
            // "1", the optimisation list opens once and "1" is stored; if that screen cannot open,
            // "0" is kept so the next start tries again.
            try
            {
                var packageName = this.PackageName;

                Android.Net.Uri PacURI = Android.Net.Uri.Parse("package:" + packageName);

                if (((PowerManager)this.GetSystemService(PowerService)).IsIgnoringBatteryOptimizations(packageName) == false)
                {
                    Intent intentBatt = new Intent(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations).SetData(PacURI);
                    intentBatt.SetAction(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);

                    try
                    {
                        this.StartActivity(intentBatt);
                        await _Uty.Vsaveset("BattSett", "0");

                    }
                    catch
                    { }
                }
                else
                {
                    var BattSetting = await _Uty.Vretrieveset("BattSett");

                    if (BattSetting != null && BattSetting.Contains("1"))
                    {
                        BatSp = BattSetting.ToString();
                    }
                    else
                    {
                        BatSp = "0";
                    }

                    if (BatSp.Contains("0"))
                    {
                        Intent intentBatt = new Intent(Android.Provider.Settings.ActionIgnoreBatteryOptimizationSettings).SetData(PacURI);
                        intentBatt.SetAction(Android.Provider.Settings.ActionIgnoreBatteryOptimizationSettings);

                        try
                        {
                            this.StartActivity(intentBatt);
                            await _Uty.Vsaveset("BattSett", "1");
                        }
                        catch
                        {
                            BattSet = true;
                        }

                        if (BattSet)
                        {
                            // error on open, just confirm that request was made

                            await _Uty.Vsaveset("BattSett", "0");
                        }
                    }
                }
                PacURI = null;
            }
            catch (ActivityNotFoundException e)
            {
                e.PrintStackTrace();
            }
            catch
            {
            }


            // Requests the battery-related permissions when they are not granted. The BatteryStats
            // check appears twice.
            if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.RequestIgnoreBatteryOptimizations) != (int)global::Android.Content.PM.Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this, new String[] { global::Android.Manifest.Permission.RequestIgnoreBatteryOptimizations }, 1);
            }
            if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.BatteryStats) != (int)global::Android.Content.PM.Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this, new String[] { global::Android.Manifest.Permission.BatteryStats }, 1);
            }
            if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.BatteryStats) != (int)global::Android.Content.PM.Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this, new String[] { global::Android.Manifest.Permission.BatteryStats }, 1);
            }


            // The SMS assistant runs until AssistRun holds "1". Both its decline path (SUW_False)
            // and its last step (GSET_True) store that value.
            bool SMSAssistrun = false;
            var AssistRun = await _Uty.Vretrieveset("AssistRun");
            if (AssistRun != null && AssistRun.Contains("1"))
            {
                SMSAssistrun = true;
            }

            // With HardwareSMSS on, ReadPhoneState is requested first. The dialog chain SUW_True,
            // SMS_True, Rec_True, GSET_True starts only when an SMS permission is missing and the
            // terms were accepted before this start.
            if (SMSAssistrun == false && MainActivity.HardwareSMSS == true)
            {
                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadPhoneState) != (int)global::Android.Content.PM.Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.ReadPhoneState }, 1);
                }
                bool smsPermissionMissing = false;
                if (MainActivity.HardwareSMSR == true && ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReceiveSms) != (int)global::Android.Content.PM.Permission.Granted)
                {
                    smsPermissionMissing = true;
                }
                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.SendSms) != (int)global::Android.Content.PM.Permission.Granted)
                {
                    smsPermissionMissing = true;
                }


                if (smsPermissionMissing == true && AGBAccept == true)
                {
                    string Hwsmsmsg = "";
                    string Hwsmsmsgalert = "";
                    string Hwsmsmsgspeach = "";

                    Hwsmsmsg = res.GetString(Resource.String.UHInotificationST);
                    Hwsmsmsgalert = res.GetString(Resource.String.UHInotification);
                    Hwsmsmsgspeach = res.GetString(Resource.String.UHInotification);

                    new AndroidX.AppCompat.App.AlertDialog.Builder(this)
                       .SetPositiveButton(res.GetString(Resource.String.UHIAllow), SUW_True)
                       .SetNegativeButton(res.GetString(Resource.String.UHIDecline), SUW_False)
                       .SetMessage(Hwsmsmsgalert)
                       .SetTitle(Hwsmsmsg)
                       .Show();

                    if (SpeachOn)
                    {
                        Speach.Speak(this, Hwsmsmsgspeach);
                    }
                }

            }

            // With HardwareSMSS off, a single notice is shown. HWSMSSAssistRun is stored before
            // the dialog appears, so it is not shown again even if the dialog is never confirmed.
            if (SMSAssistrun == false && MainActivity.HardwareSMSS == false && AGBAccept == true)
            {
                bool HWSMSSAssistrun = false;
                var AssistHWSMSSRun = await _Uty.Vretrieveset("HWSMSSAssistRun");
                if (AssistHWSMSSRun != null && AssistHWSMSSRun.Contains("1"))
                {
                    HWSMSSAssistrun = true;
                }

                if (HWSMSSAssistrun == false)
                {
                    await _Uty.Vsaveset("HWSMSSAssistRun", "1");
                    string Hwsmsmsg = "";
                    string Hwsmsmalert = "";
                    string Hwsmsmspeach = "";

                    Hwsmsmsg = res.GetString(Resource.String.UHInotificationHSMSST);
                    Hwsmsmalert = res.GetString(Resource.String.UHInotificationHSMSS);
                    Hwsmsmspeach = res.GetString(Resource.String.UHInotificationHSMSS);

                    new AndroidX.AppCompat.App.AlertDialog.Builder(this)
                       .SetPositiveButton(res.GetString(Resource.String.UHIOK), OK_True)
                       .SetMessage(Hwsmsmalert)
                       .SetTitle(Hwsmsmsg)
                       .Show();

                    if (SpeachOn)
                    {
                        Speach.Speak(this, Hwsmsmspeach);
                    }

                }
            }

            // The consent dialog cannot be cancelled; only the two buttons close it, and they lead
            // to AGB_True (accept and start services) or AGB_False (store "0" and exit). The HTML
            // text sits in a TextView with LinkMovementMethod so its links can be tapped. Outside
            // German, the button labels are "Yes" and "No".
            if (AGBMsg == true)
            {

                string AGBTitel = "";
                string AGBAlert = "";
                string ASpeach = "";
                string SAGBAlert = "";

                if (IMUI.Contains("DE") || IMUI.Contains("de"))
                {
                    AGBTitel = res.GetString(Resource.String.UHIAgentim);
                    AGBAlert = res.GetString(Resource.String.UHIinfonutzungim);

                    ASpeach = "Herrzlich willkommen bei TelriVio." +
                             " Bitte beachten Sie unsere AGB und Datenschutzrichtlinie." +
                             " Die Sprachausgabe können Sie jederzeit über den Menüpunkt deaktivieren." +
                             " Diese App läuft im Hintergrund. Zu erkennen an unserem Icon " +
                             "in der Statusleiste ihres Gerätes." +
                             " Bei einigen Geräten kann es zu Problemen kommen, welches daran zu erkennen ist," +
                             " dass unser Icon in der Statusleiste von selbst verschwindet. Auf " +
                             "Android 8 Geräten müssen in diesem Fall einige Einstellungen für due Akku- " +
                             "Einstellungen der App durchgeführt werden. Genaue " +
                             "Anleitung finden sie im Hilfebereich unter 'Info', dieser App.";

                    SAGBAlert = "<table style=\"margin: 40px; float: center;\" ><tbody><tr>" +
                        "<td><BR>" +
                        "Um die App nutzen zu können, stimmen Sie der <a href='http://agb.portal.example/'> AGB</a> und <a href='http://datenschutz.portal.example/'>Datenschutzbestimmung</a>, zu. " +
                        "<BR>" +
                        "Diese App läuft im Hintergrund. Zu erkennen an unserem Icon " +
                        "in der Statusleiste ihres Gerätes." +
                        "<BR>" +
                        "Auf Android 8 Geräten müssen in diesem Fall einige Einstellungen für die Akku-" +
                        " Einstellungen der App durchgeführt werden. Genaue " +
                        "Anleitung finden sie im Hilfebereich unter 'Info', dieser App." +
                        "</td></tr></tbody></table>";
                }
                else
                {
                    AGBTitel = "Yes";
                    AGBAlert = "No";

                    ASpeach = "Welcome to TelriVio." +
                             " Please note our terms and conditions and privacy policy." +
                             " The voice output can be deactivated at any time via the menu item." +
                             " This app is running in the background. Recognizable by our icon in the status bar of your device." +
                             " Some devices may experience problems, which can be detected by the fact that our icon in the status bar disappears by itself." +
                             " On Android 8 devices in this case, some settings for the battery settings of the app must be performed." +
                             " You will find detailed instructions in the help section under Info, this app.";

                    SAGBAlert = "<table style='margin: 40px; float: center;' ><tbody><tr>" +
                        "<td><BR>" +
                        "To use this app, you must accept the therms and conditions<a href='http://agb.portal.example/'> AGB</a> and <a href='http://datenschutz.portal.example/'>privacy policy</a>. " +
                        "<BR>" +
                        "This app is running in the background. Recognizable by our icon in the status bar of your device. " +
                        "<BR> In this case, some settings for the battery settings of the app must be carried out on Android 8 devices." +
                        " You will find detailed instructions in the help section under 'Info', this app." +
                        "</td></tr></tbody></table>";
                }

                dialogBuilder = new Android.App.AlertDialog.Builder(this);

                // RSSView speech is muted while the consent text is shown; AVR_True turns it on
                // again.
                RSSView.MainSpeachOn = false;

                TextView AGBMSG = new TextView(this);
                AGBMSG.SetLeftTopRightBottom(100, 100, 100, 100);
                // On API 24 and later FromHtml takes a mode flag, and ModeLegacy keeps the older
                // block spacing. Older versions use the single-argument overload.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                {
                    AGBMSG.TextFormatted = Android.Text.Html.FromHtml(SAGBAlert, Android.Text.FromHtmlOptions.ModeLegacy);
                }
                else
                {
                    AGBMSG.TextFormatted = Android.Text.Html.FromHtml(SAGBAlert);
                }
                AGBMSG.SetTextSize(Android.Util.ComplexUnitType.Dip, 18);
                AGBMSG.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;

                dialogBuilder.SetView(AGBMSG);

                dialogBuilder.SetCancelable(false);
                dialogBuilder.SetPositiveButton(AGBTitel, AGB_True);
                dialogBuilder.SetNegativeButton(AGBAlert, AGB_False);


                dialogBuilder.Show();

                if (SpeachOn)
                {
                    Speach.Speak(this, ASpeach);
                }

                // Unlicensed users hear the welcome message once, after which speech is switched
                // off and the choice is stored.
                if (Lizenz != true)
                {
                    SpeachOn = false;
                    await _Uty.Vsaveset("SpeachOn", "0");
                }
            }

            VariablenPublic.AppInit = await _Uty.InitializeApp();

            // The version name feeds the AppVersion comparison below. VersionTracking.Track needs
            // the Platform.Init call made at the top of OnCreate.
            String AppVersionName = PackageManager.GetPackageInfo(PackageName, 0).VersionName;
            VariablenPublic.AppVersion = AppVersionName;

            VersionTracking.Track();

            // Minimum build check, traced: AppPDeviceCode must be longer than two characters. With
            // the current build 105 and a stored "120", the warning shows, the app waits 10 s,
            // opens the store page and ends the process. A stored value that is not a number
            // throws inside the try and is ignored.
            long TagAppVersion = Convert.ToInt64(VersionTracking.CurrentBuild);
            string VARAppPDCode = "";
            var VARAppPDCodes = await _Uty.Vretrieveset("AppPDeviceCode");
            if (VARAppPDCodes != null)
            {
                VARAppPDCode = VARAppPDCodes.ToString();
            }
            bool showCap = false;

            try
            {
                if (VARAppPDCode.Length > 2)
                {
                    long SrvAppVersion = Convert.ToInt64(VARAppPDCode);

                    if (TagAppVersion < SrvAppVersion)
                    {
                        showCap = true;
                    }
                    else
                    {
                        showCap = false;
                    }

                    if (showCap)
                    {
                        // Reuses the wait dialog dismissed earlier; OK is bound to AVR_True.
                        dialog.SetTitle(res.GetString(Resource.String.UHIHWarnung));
                        dialog.SetMessage(res.GetString(Resource.String.UHInotificationSecurityCode));
                        dialog.SetCancelable(false);
                        dialog.SetButton("OK", AVR_True);
                        dialog.Show();

                        await Task.Delay(10000);

                        //reopen play store and download app

                        await Xamarin.Essentials.Browser.OpenAsync("https://play.google.com/store/apps/details?id=eu.telrivio.AlvaVel", BrowserLaunchMode.External);
                        System.Environment.Exit(0);
                    }
                }
            }
            catch (System.Exception)
            {

            }


            // The stored version is matched by substring. With "2.1.0" stored and a current
            // version of "2.1", Contains is true and no dialog appears; with "2.0" stored, the
            // new-version dialog opens and AVR_True stores the new name. When nothing is stored,
            // the current name is only saved.
            var AppVersion = await _Uty.Vretrieveset("AppVersion");
            if (AppVersion != null)
            {
                if (((Java.Lang.Object)AppVersion).ToString().Contains(VariablenPublic.AppVersion)) { }
                else
                {

                    RSSView.MainSpeachOn = false;

                    new AndroidX.AppCompat.App.AlertDialog.Builder(this)
                   .SetPositiveButton("OK", AVR_True)
                   .SetMessage(GenerallAGBAlert)
                   .SetTitle(Alertmsg)
                   .Show();

                    if (SpeachOn)
                    {
                        Speach.Speak(this, GeneralAGBMsg);

                    }
                }
            }
            else
            {
                await _Uty.Vsaveset("AppVersion", VariablenPublic.AppVersion);
            }

            // When Android reports that a rationale should be shown for Internet, a warning
            // appears and the process ends after 5 s.
            if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.Internet))
            {
                dialog.SetTitle(res.GetString(Resource.String.UHIPermissionInternetST));
                dialog.SetMessage(res.GetString(Resource.String.UHIPermissionInternet));
                dialog.SetCancelable(false);
                dialog.Show();

                await Task.Delay(5000);
                System.Environment.Exit(0);
            }

            // A registration failure only shows a toast, and start-up continues.
            try
            {
                MyRegistrationService.Register(this);
            }
            catch
            {
                try
                {
                    Toast.MakeText(this, res.GetString(Resource.String.UHIRegistrationError), ToastLength.Long).Show();
                }
                catch
                { }
            }

            // Services start only after consent. Startup stays true for the whole process, so a
            // re-created activity skips the start unless LastFragment is null. StartAllServices is
            // async void and begins with its own 10 s delay, so OnCreate continues at once.
            if (LastFragment == null || Startup == false)
            {
                if (AGBAccept)
                {
                    StartAllServices();
                }
                Startup = true;
            }

            ContentShort = FindViewById<TextView>(Resource.Id.ContentShort);
            ContentLong = FindViewById<TextView>(Resource.Id.ContentLong);
            ClickEvent = FindViewById<TextView>(Resource.Id.ClickEvent);
            Logo = FindViewById<ImageView>(Resource.Id.Logo);
            Button = FindViewById<ImageView>(Resource.Id.Button);
            Layout = FindViewById<LinearLayout>(Resource.Id.Layout);

            AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            // The home indicator shows the menu icon, and OnOptionsItemSelected opens the drawer
            // when it is tapped.
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetDisplayShowTitleEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);

            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);
            // setupDrawerContent adds a handler that checks the item and closes the drawer. The
            // handler added further down does the navigation, so both run on each selection.
            if (navigationView != null)
            {
                setupDrawerContent(navigationView);
            }

            // The order is required: the fields must hold fragments before LoadInditialFragment
            // adds them and before the restore below hides or switches them.
            CreateFragments();
            LoadInditialFragment();

            navigationView.NavigationItemSelected += HomeNavigationView_NavigationItemSelected;
            SupportFragmentManager.BackStackChanged += Fragmanager_BackStackChanged;

            // A stored ToastURL is copied into VariablenPublic only when it does not contain
            // "http".
            var ToastURLResult = await _Uty.Vretrieveset("ToastURL");
            if (ToastURLResult != null && !ToastURLResult.Contains("http"))
            {
                VariablenPublic.ToastURL = ToastURLResult.ToString();
            }

            // The toast appears when VariablenPublic.ToastURL contains "http". The debug message
            // is not awaited.
            if (VariablenPublic.ToastURL != null && VariablenPublic.ToastURL.Contains("http"))
            {
                _AzureServices.CreateServiceBusMSG("Tost Message vorhanden: Mainaktivity startet ansicht", "debug");
                try
                {
                    Toast.MakeText(this, "Wir haben neue Artikel auf unserer Seite.", ToastLength.Long).Show();
                }
                catch
                { }
            }

            bool ACCESS_NETWORK_STATE = false;
            // The "ReadPhoneState" setting acts as a done marker. Without it, phone-state
            // permission is requested on API 28 and later whenever it is missing.
            var AccessNetwork = await _Uty.Vretrieveset("ReadPhoneState");
            if (AccessNetwork != null)
            {
                ACCESS_NETWORK_STATE = true;
            }

            if (ACCESS_NETWORK_STATE == false && ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadPhoneState) != (int)global::Android.Content.PM.Permission.Granted)
            {
                if ((int)Android.OS.Build.VERSION.SdkInt >= 28)
                {
                    ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.ReadPhoneState }, 1);
                }
            }

            // Put StartPage as Start Fragment
            bool HideFragment = false;
            KeyguardManager myKM = (KeyguardManager)GetSystemService(Context.KeyguardService);

            Android.Views.DisplayState mDisplayState = WindowManager.DefaultDisplay.State;

            // A display state name containing "Off", or a locked device, shows the alert panel
            // with the stored short and long messages, and its button runs SendSMS_Click. Every
            // other case goes to the fragment restore.
            if (mDisplayState.ToString().Contains("Off") || myKM.IsDeviceLocked)
            {
                var TMResult = await _Uty.Vretrieveset("ToastMessage");
                if (TMResult != null)
                {
                    ContentShort.Text = TMResult;
                }
                else
                {
                    ContentShort.Text = "";
                }
                var TMLRresult = await _Uty.Vretrieveset("ToastMessageLong");
                if (TMLRresult != null)
                {
                    ContentLong.Text = TMLRresult;
                }
                else
                {
                    ContentLong.Text = "";
                }

                // The results of these two reads are not kept.
                await _Uty.Vretrieveset("GeoLicenseAktiv");

                await _Uty.Vretrieveset("SMSAllertLicAktive");

                ContentShort.Visibility = ViewStates.Visible;
                ContentLong.Visibility = ViewStates.Visible;
                ClickEvent.Visibility = ViewStates.Visible;
                Logo.Visibility = ViewStates.Visible;
                Button.Visibility = ViewStates.Visible;
                Button.Click += SendSMS_Click;
            }
            else
            {
                // When the start page was destroyed, it is shown again and MDrawer is set to true,
                // so the stored-fragment restore below is skipped.
                if (VariablenPublic.StartPageDestroy)
                {
                    try
                    {
                        VariablenPublic.StartPageFocus = true;
                        VariablenPublic.MDrawer = true;
                        VariablenPublic.StartPageDestroy = false;

                        HideFragment = true;
                        SwitchFragment(Resource.Id.nav_Startpage);
                    }
                    catch
                    {

                    }
                }
                else
                {
                    HideFragments(); //Hide all fragments
                }
                if (VariablenPublic.MDrawer == false)
                {
                    // Restores the screen saved by an earlier run. Stored names shorter than three
                    // characters are ignored, and a broker intent overrides the stored name.
                    var FRestore = await _Uty.Vretrieveset("LastFragment");

                    if (FRestore != null && ((Java.Lang.Object)FRestore).ToString().Length < 3)
                    {
                        FRestore = null;
                    }

                    if (IntentResult != null)
                    {
                        FRestore = IntentResult; IntentResult = null;
                    }

                    if (FRestore != null)
                    {
                        bool Fswitch = false;
                        if (((Java.Lang.Object)FRestore).ToString().Length > 0)
                        {

                            // Matching uses Contains and the checks do not exclude one another. A
                            // name containing "MovSetting" also contains "Setting", so
                            // SwitchFragment runs for nav_movsetting and then for nav_about.
                            // "Setting" maps to nav_about and "About" maps to nav_Testpage. When
                            // nothing matches, the start page is shown.
                            if (((Java.Lang.Object)FRestore).ToString().Contains("StartPage"))
                            {
                                Fswitch = true;
                                SwitchFragment(Resource.Id.nav_Startpage);
                            }

                            if (((Java.Lang.Object)FRestore).ToString().Contains("WebPage"))
                            {
                                Fswitch = true;
                                SwitchFragment(Resource.Id.nav_webpage);
                            }

                            if (((Java.Lang.Object)FRestore).ToString().Contains("Favoriten"))
                            {
                                Fswitch = true;
                                SwitchFragment(Resource.Id.nav_favs);
                            }

                            if (((Java.Lang.Object)FRestore).ToString().Contains("RSSView"))
                            {
                                Fswitch = true;
                                SwitchFragment(Resource.Id.nav_rss);
                            }

                            if (((Java.Lang.Object)FRestore).ToString().Contains("BookOffline"))
                            {
                                Fswitch = true;
                                SwitchFragment(Resource.Id.nav_tipsandtrickspage);

                            }
                            if (((Java.Lang.Object)FRestore).ToString().Contains("Store"))
                            {
                                Fswitch = true;
                                SwitchFragment(Resource.Id.nav_Store);

                            }
                            if (((Java.Lang.Object)FRestore).ToString().Contains("Bluetooth"))
                            {
                                Fswitch = true;
                                SwitchFragment(Resource.Id.nav_BT);

                            }
                            if (((Java.Lang.Object)FRestore).ToString().Contains("MovSetting"))
                            {
                                Fswitch = true;
                                SwitchFragment(Resource.Id.nav_movsetting);

                            }

                            if (((Java.Lang.Object)FRestore).ToString().Contains("Setting"))
                            {
                                Fswitch = true;
                                SwitchFragment(Resource.Id.nav_about);

                            }
                            else if (Rotate)
                            { RequestedOrientation = Android.Content.PM.ScreenOrientation.Unspecified; }

                            if (((Java.Lang.Object)FRestore).ToString().Contains("WheelMap"))
                            {
                                Fswitch = true;
                                SwitchFragment(Resource.Id.nav_wheelmap);
                            }


                            if (((Java.Lang.Object)FRestore).ToString().Contains("About"))
                            {
                                Fswitch = true;
                                SwitchFragment(Resource.Id.nav_Testpage);
                            }

                            if (Fswitch == false)
                            {
                                SwitchFragment(Resource.Id.nav_Startpage);
                            }

                        }

                        FRestore = null;

                        // The stored name is cleared once it has been used, so a later start does
                        // not restore it again.
                        var RsetFragment = await _Uty.Vsaveset("LastFragment", null);

                    }
                    else
                    {
                        if (HideFragment == false)
                        {
                            SwitchFragment(Resource.Id.nav_Startpage);
                        }


                    }

                    // Marks the restore as done. OnPause, OnResume and OnDestroy set this back to
                    // false.
                    VariablenPublic.MDrawer = true;
                }
                else
                {
                    if (HideFragment == false)
                    {
                        SwitchFragment(Resource.Id.nav_Startpage);
                    }
                }
            }

            Progressbar.Visibility = ViewStates.Invisible;

            // Consumed by OnAttachedToWindow, which relaunches the activity with SingleTop, and by
            // OnResume, which records the visible fragment.
            InitializeApp = true;

            // Ads are initialised only when a banner unit id is configured.
            if ((!string.IsNullOrWhiteSpace(this.Resources.GetString(Resource.String.banner_ad_unit_id))))
            {
                //When the initialization is complete, load the ads.

                Android.Gms.Ads.MobileAds.Initialize(this.ApplicationContext);

            }

        }

        /// <summary>
        /// Called when the stored layout text differs from the current one. It stores the new text
        /// as the baseline and sets RSTFagment, so the next SwitchFragment hides every fragment
        /// first.
        /// </summary>
        public void RotationChange()
        {
            Resources res = this.Resources;
            try
            { Toast.MakeText(this, res.GetString(Resource.String.ChangeDevice), ToastLength.Long).Show(); }
            catch { }

            ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
            ISharedPreferencesEditor editor = sharedPreferences.Edit();

            RelativeLayout RsetFragment = new RelativeLayout(this);
            editor.PutString("DeviceRotation", RsetFragment.ToString());
            editor.Apply();
            editor.Commit();
            editor.Dispose();

            RSTFagment = true;
        }




        /// <summary>
        /// The drawer's navigation handler. It toggles the item's checked state, hides the alert
        /// panel, speaks a short label when speech is on, and then either switches fragments or
        /// starts another activity. The async void handler returns to the UI at each await, so a
        /// second tap can start while the RSS delay or a credential wait is still running.
        /// </summary>
        private async void HomeNavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            IMenuItem menuItem = e.MenuItem;
            menuItem.SetChecked(!menuItem.IsChecked);

            ContentShort.Visibility = ViewStates.Gone;
            ContentLong.Visibility = ViewStates.Gone;
            ClickEvent.Visibility = ViewStates.Gone;
            Logo.Visibility = ViewStates.Gone;
            Button.Visibility = ViewStates.Gone;

            Intent BTIntent;

            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();
            AlvaVel.Helpers.utilitys _Uty = new AlvaVel.Helpers.utilitys();

            Resources res = this.Resources;

            TextToSpeechImplementation Speach = new TextToSpeechImplementation();

            // Navigation releases the orientation lock when rotation is allowed; the Setting and
            // MovSetting cases lock it again.
            if (Rotate)
            { RequestedOrientation = Android.Content.PM.ScreenOrientation.Unspecified; }

            switch (menuItem.ItemId)
            {
                case Resource.Id.nav_Startpage:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, "Startseite");
                    }
                    HideFragments(); //Hide all fragments
                    SwitchFragment(e.MenuItem.ItemId);//show selected fragment

                    break;
                case Resource.Id.nav_webpage:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, "Unsere Webseite");
                    }
                    HideFragments(); //Hide all fragments
                    SwitchFragment(e.MenuItem.ItemId);//show selected fragment

                    break;
                case Resource.Id.nav_favs:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, "Ihre gespeicherten Favoriten");
                    }
                    HideFragments(); //Hide all fragments
                    SwitchFragment(e.MenuItem.ItemId);//show selected fragment

                    break;
                case Resource.Id.nav_rss:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, "Unsere neusten Beiträge");
                    }
                    // The 500 ms pause comes before the feed address is set and the fragment is
                    // switched. SwitchFragment then recreates RSSView after WebURL has been set.
                    await Task.Delay(500).ConfigureAwait(true);
                    string euweburl = "https://feeds.feedburner.com/TelriVio/tpxS";
                    VariablenPublic.WebURL = euweburl;
                    HideFragments(); //Hide all fragments
                    SwitchFragment(e.MenuItem.ItemId);//show selected fragment

                    break;
                case Resource.Id.nav_Blog:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, "Unser Blog");
                    }
                    await Task.Delay(500).ConfigureAwait(true);
                    string euwebblogurl = "https://blog.portal.example/feeds/posts/default?alt=rss";
                    VariablenPublic.WebURL = euwebblogurl;
                    HideFragments(); //Hide all fragments
                    SwitchFragment(e.MenuItem.ItemId);//show selected fragment

                    break;
                case Resource.Id.nav_offlinebook:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, "Unser Medienportal");
                    }
                    await Task.Delay(500).ConfigureAwait(true);
                    string euwebmedienurl = "https://medien.portal.example/feeds/posts/default?alt=rss";
                    VariablenPublic.WebURL = euwebmedienurl;
                    HideFragments(); //Hide all fragments
                    SwitchFragment(e.MenuItem.ItemId);//show selected fragment
                    break;
                case Resource.Id.nav_tipsandtrickspage:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, "Unsere Tipps und Tricks Datenbank");
                    }
                    HideFragments(); //Hide all fragments
                    SwitchFragment(e.MenuItem.ItemId);//show selected fragment

                    break;
                case Resource.Id.nav_geo:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, "Unsere Geodienste");
                    }

                    // The Geo and SMS inbox entries open their own activities with SingleTop,
                    // after ScreenOff has been stored as "0".
                    await _Utils.Vsaveset("ScreenOff", "0");
                    var GeoIntent = new Intent(this, typeof(AlertButton));
                    GeoIntent.AddFlags(ActivityFlags.SingleTop);
                    this.StartActivity(GeoIntent);

                    break;
                case Resource.Id.nav_SenderSMSUser:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, "SMS Posteingang");
                    }
                    await _Utils.Vsaveset("ScreenOff", "0");
                    SenderSMSUser = true;
                    var SMSIntent = new Intent(this, typeof(AlvaVel.Common.SendSMS));
                    SMSIntent.AddFlags(ActivityFlags.SingleTop);
                    this.StartActivity(SMSIntent);

                    break;
                case Resource.Id.nav_wheelmap:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, "Wheel Map");
                    }

                    // WheelMap.UserCall is set before the switch. SwitchFragment only builds the
                    // map when fine location is granted.
                    WheelMap.UserCall = true;
                    HideFragments(); //Hide all fragments
                    SwitchFragment(e.MenuItem.ItemId);//show selected fragment
                    break;

                case Resource.Id.nav_Store:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, "Hier können Sie weitere App-Module erwerben.");
                    }
                    HideFragments(); //Hide all fragments
                    SwitchFragment(e.MenuItem.ItemId);
                    break;

                // The nav_about entry opens the Setting fragment. Unlicensed users also hear the
                // features warning.
                case Resource.Id.nav_about:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, res.GetString(Resource.String.ActWarning));
                    }

                    if (SpeachOn && Lizenz == false)
                    {
                        Speach.Speak(this, res.GetString(Resource.String.ActWarningFeatures));
                    }
                    if (Rotate)
                    { this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Locked; }
                    HideFragments(); //Hide all fragments
                    SwitchFragment(e.MenuItem.ItemId);//show selected fragment
                    break;

                // Info flow: a blocking OK dialog, then a poll every 100 ms until BIHI_True sets
                // PressedOkay. The loop has no timeout.
                case Resource.Id.nav_info:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, res.GetString(Resource.String.ActWarningInfo));
                    }

                    var infoMessage = "";
                    var infoTitle = "";

                    infoMessage = res.GetString(Resource.String.ActWarningInfo);
                    infoTitle = res.GetString(Resource.String.FUEInfo);


                    new AndroidX.AppCompat.App.AlertDialog.Builder(this)
                   .SetPositiveButton("OK", BIHI_True)
                   .SetMessage(infoMessage)
                   .SetCancelable(false)
                   .SetTitle(infoTitle)
                   .Show();

                    do
                    {
                        await Task.Delay(100).ConfigureAwait(true);
                    }
                    while (PressedOkay == false);
                    PressedOkay = false;

                    // with Android Build 29 Manifest.permission.UseBiometric has appeard

                    Permission VARPERMISSIONFP;
                    if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
                    {
                        VARPERMISSIONFP = ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.UseBiometric);
                    }
                    else
                    {
                        VARPERMISSIONFP = ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.UseFingerprint);
                    }
                    if (VARPERMISSIONFP == (int)global::Android.Content.PM.Permission.Granted)
                    {
                        AndroidX.Core.Hardware.Fingerprint.FingerprintManagerCompat fpm = AndroidX.Core.Hardware.Fingerprint.FingerprintManagerCompat.From(this);
                        if (fpm.IsHardwareDetected == true && fpm.HasEnrolledFingerprints == true)
                        {
                            // do nothing, just checking
                        }
                    }

                    // Check against Device Code

                    authenticated = false;
                    // Device-credential gate. With no secure keyguard, authenticated is set here,
                    // Android returns no confirm intent, ConfirmRequestId stays 0 and the wait
                    // loop ends at once. Otherwise the credential screen is launched with id 1,
                    // and OnActivityResult sets the result and resets the id.
                    KeyguardManager myKM = (KeyguardManager)GetSystemService(Context.KeyguardService);
                    if (myKM.IsKeyguardSecure == false)
                    {
                        authenticated = true;
                    }

                    Intent intent = myKM.CreateConfirmDeviceCredentialIntent((string)null, (string)null);
                    if (intent != null)
                    {
                        MainActivity.ConfirmRequestId = 1;
                        this.StartActivityForResult(intent, MainActivity.ConfirmRequestId);

                    }

                    // Waits until OnActivityResult resets ConfirmRequestId. If the credential
                    // screen never returns a result, this loop keeps polling.
                    do
                    {
                        await Task.Delay(100).ConfigureAwait(true);
                    }
                    while (MainActivity.ConfirmRequestId == 1);

                    // On success the Emergencysetting activity opens and both shared flags are
                    // reset for the next use; on failure an error dialog is shown and spoken.
                    if (MainActivity.authenticated == true)
                    {
                        MovSetting.UserCall = true;
                        MainActivity.ConfirmRequestId = 0;
                        MainActivity.authenticated = false;


                        var SetIntent = new Intent(this, typeof(Emergencysetting));
                        SetIntent.AddFlags(ActivityFlags.SingleTop);
                        this.StartActivity(SetIntent);
                    }
                    else
                    {
                        MainActivity.ConfirmRequestId = 0;
                        MainActivity.authenticated = false;

                        string AlAtentificationError = "";
                        string AlAtentificationErrorHead = "";



                        AlAtentificationError = res.GetString(Resource.String.AlertAuthenError);
                        AlAtentificationErrorHead = res.GetString(Resource.String.FUEWarning);

                        new AndroidX.AppCompat.App.AlertDialog.Builder(this)
                       .SetPositiveButton(res.GetString(Resource.String.UHIOK), BIHI_True)
                       .SetMessage(AlAtentificationError)
                       .SetCancelable(false)
                       .SetTitle(AlAtentificationErrorHead)
                       .Show();

                        if (SpeachOn)
                        {
                            Speach.Speak(this, AlAtentificationError);
                        }

                    }

                    break;
                // Movement settings, traced: SensorState off shows a sensor warning, with the text
                // chosen by the geo license. SensorState on with GeoLicenseAktiv "1" runs the same
                // credential gate and then opens MovSetting. Without the license only the license
                // warning appears.
                case Resource.Id.nav_movsetting:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, res.GetString(Resource.String.ActWarningMovment));
                    }

                    if (Rotate)
                    { this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Locked; }

                    var GeoLicense = await _Utils.Vretrieveset("GeoLicenseAktiv");
                    if (GeoLicense != null)
                    {
                        GeoLicenseAktiv = GeoLicense.ToString();
                    }
                    else
                    {
                        GeoLicenseAktiv = "0";
                    }

                    bool SensorState = false;
                    var TaskGAType = await _Utils.Vretrieveset("SensorState");
                    if (TaskGAType != null && TaskGAType.Contains("1"))
                    {
                        SensorState = true;
                    }

                    if (SensorState == false)
                    {
                        string WarnTitleSensor = "";
                        string WarnMessageSensor = "";

                        if (GeoLicenseAktiv.Contains("1"))
                        {
                            WarnMessageSensor = res.GetString(Resource.String.ActWarningSensor);
                            WarnTitleSensor = res.GetString(Resource.String.FUEWarning);
                        }
                        else
                        {
                            WarnMessageSensor = res.GetString(Resource.String.ActWarningSensorVar);
                            WarnTitleSensor = res.GetString(Resource.String.FUEWarning);
                        }

                        new AndroidX.AppCompat.App.AlertDialog.Builder(this)
                        .SetPositiveButton("OK", BIHI_True)
                        .SetMessage(WarnMessageSensor)
                        .SetCancelable(false)
                        .SetTitle(WarnTitleSensor)
                        .Show();
                        if (SpeachOn)
                        {
                            Speach.Speak(this, WarnMessageSensor);

                        }
                    }
                    else if (GeoLicenseAktiv.Contains("1"))
                    {

                        // with Android Build 29 Manifest.permission.UseBiometric has appeard

                        Permission VARPERMISSION;
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
                        {
                            VARPERMISSION = ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.UseBiometric);
                        }
                        else
                        {
                            VARPERMISSION = ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.UseFingerprint);
                        }
                        if (VARPERMISSION == (int)global::Android.Content.PM.Permission.Granted)
                        {
                            AndroidX.Core.Hardware.Fingerprint.FingerprintManagerCompat fpm = AndroidX.Core.Hardware.Fingerprint.FingerprintManagerCompat.From(this);
                            if (fpm.IsHardwareDetected == true && fpm.HasEnrolledFingerprints == true)
                            {
                                // do nothing, just checking
                            }
                        }

                        // Check against Device Code

                        authenticated = false;
                        KeyguardManager myKeyguard = (KeyguardManager)GetSystemService(Context.KeyguardService);
                        if (myKeyguard.IsKeyguardSecure == false)
                        {
                            authenticated = true;
                        }

                        Intent confirmIntent = myKeyguard.CreateConfirmDeviceCredentialIntent((string)null, (string)null);
                        if (confirmIntent != null)
                        {
                            MainActivity.ConfirmRequestId = 1;
                            this.StartActivityForResult(confirmIntent, MainActivity.ConfirmRequestId);

                        }

                        // The same wait as in the info flow; OnActivityResult resetting
                        // ConfirmRequestId to 0 ends it.
                        do
                        {
                            await Task.Delay(100).ConfigureAwait(true);
                        }
                        while (MainActivity.ConfirmRequestId == 1);

                        if (MainActivity.authenticated == true)
                        {
                            MovSetting.UserCall = true;
                            MainActivity.ConfirmRequestId = 0;
                            MainActivity.authenticated = false;


                            HideFragments(); //Hide all fragments
                            SwitchFragment(e.MenuItem.ItemId);//show selected fragment

                        }
                        else
                        {
                            MainActivity.ConfirmRequestId = 0;
                            MainActivity.authenticated = false;

                            string AlAtentificationError = "";
                            string AlAtentificationErrorHead = "";

                            AlAtentificationError = res.GetString(Resource.String.AlertAuthenError);
                            AlAtentificationErrorHead = res.GetString(Resource.String.FUEWarning);

                            new AndroidX.AppCompat.App.AlertDialog.Builder(this)
                           .SetPositiveButton("OK", BIHI_True)
                           .SetMessage(AlAtentificationError)
                           .SetCancelable(false)
                           .SetTitle(AlAtentificationErrorHead)
                           .Show();

                            if (SpeachOn)
                            {
                                Speach.Speak(this, AlAtentificationError);
                            }

                        }

                    }
                    else
                    {
                        string WarnTitle = "";
                        string WarnMessage = "";

                        WarnMessage = res.GetString(Resource.String.ActWarningGPSLic);
                        WarnTitle = res.GetString(Resource.String.FUEWarning);



                        new AndroidX.AppCompat.App.AlertDialog.Builder(this)
                      .SetPositiveButton("OK", BIHI_True)
                      .SetMessage(WarnMessage)
                      .SetCancelable(false)
                      .SetTitle(WarnTitle)
                      .Show();
                        if (SpeachOn)
                        {
                            Speach.Speak(this, WarnMessage);

                        }


                    }

                    break;
                // Bluetooth opens its own activity rather than a fragment.
                case Resource.Id.nav_BT:
                    BTIntent = new Intent(this, typeof(Fragments.BluetoothActivity));
                    BTIntent.AddFlags(ActivityFlags.SingleTop);
                    this.StartActivity(BTIntent);
                    break;
                case Resource.Id.nav_Testpage:
                    if (SpeachOn)
                    {
                        Speach.Speak(this, "Über diese App");
                    }
                    HideFragments(); //Hide all fragments
                    SwitchFragment(e.MenuItem.ItemId);//show selected fragment

                    break;
            }
        }

        /// <summary>
        /// Shows the progress bar and a non-cancelable wait dialog for 1.5 s, then hides both. The
        /// dialog field is replaced, so a dialog opened earlier through that field can no longer be
        /// dismissed through it.
        /// </summary>
        public async void ShowProgress(Context c)
        {
            Progressbar.Visibility = ViewStates.Visible;


            dialogBuilder = new Android.App.AlertDialog.Builder(this);
            dialogBuilder.SetTitle(Resources.GetString(Resource.String.UHIHinweis));
            dialogBuilder.SetMessage("Bitte warten Sie . . .");
            dialogBuilder.SetCancelable(false);
            dialog = dialogBuilder.Create();
            dialog.Show();

            await Task.Delay(1500);
            Progressbar.Visibility = ViewStates.Invisible;

            dialog.Dismiss();

        }

        /// <summary>
        /// Enables the home button while the back stack has entries. It uses the framework
        /// ActionBar, not SupportActionBar; exceptions are caught and only their message kept.
        /// </summary>
        private void Fragmanager_BackStackChanged(object sender, EventArgs e)
        {
            try
            {
                ActionBar.SetHomeButtonEnabled(SupportFragmentManager.BackStackEntryCount > 0);
            }
            catch (System.Exception ex)
            {
                var x = ex.Message.ToString();
            }
        }

        /// <summary>
        /// Hides every screen fragment in one transaction and detaches the start page, which drops
        /// its view until a later Attach. CommitAllowingStateLoss lets this run even after the
        /// state has been saved. It uses the current field values, so fragments replaced by
        /// SwitchFragment are hidden through their new instances.
        /// </summary>
        private async void HideFragments()
        {
            FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
            transaction.Hide(XBookOffline);
            transaction.Hide(Xrsspage);
            transaction.Detach(Xstartpage);
            transaction.Hide(Xstartpage);
            transaction.Hide(Xgeo);
            transaction.Hide(Xfavoriten);
            transaction.Hide(Xsetting);
            transaction.Hide(XMovSetting);
            transaction.Hide(Xwheelmap);
            transaction.Hide(Xwebpage);
            transaction.Hide(Xabout);
            transaction.Hide(Xstore);

            AlvaVel.Common.VariablenPublic.StartPageFocus = false;

            try
            {
                try
                {
                    transaction.CommitAllowingStateLoss();
                }
                catch
                {
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Shows one screen. Most cases detach and remove the old fragment, commit, begin a new
        /// transaction, add a fresh instance hidden, then detach, attach and show it; the new
        /// fragment therefore always starts with fresh state. Reordering is turned off on API 26
        /// and later so the steps run in the order written. Any exception is swallowed, which can
        /// leave no fragment visible.
        /// </summary>
        private async void SwitchFragment(int FragmentId)
        {
            Resources res = this.Resources;

            try
            {

                // After a layout change every fragment is hidden first, in its own transaction.
                if (RSTFagment)
                {
                    HideFragments();
                }

                FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();

                // The transaction is begun before this await, and the fragment steps are added to
                // it afterwards.
                if (Csetting)
                {
                    AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();
                    await _Utils.VcheckConsistency(true);
                    Csetting = false;
                }




                switch (FragmentId)
                {
                    // The start page is not recreated; it is attached again, which rebuilds the
                    // view HideFragments dropped, and then shown.
                    case Resource.Id.nav_Startpage:
                        AlvaVel.Common.VariablenPublic.StartPageFocus = true;
                        StartPage.UserCall = true;
                        transaction.Attach(Xstartpage);
                        transaction.Show(Xstartpage);
                        break;
                    case Resource.Id.nav_favs:
                        transaction.Detach(Xfavoriten);
                        transaction.Remove(Xfavoriten);
                        transaction.Commit();
                        transaction = SupportFragmentManager.BeginTransaction();
                        Xfavoriten = new Favoriten();
                        //loads fragment into memory
                        transaction.Add(Resource.Id.fragmentContainer_main, Xfavoriten).Hide(Xfavoriten);
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        { transaction.SetReorderingAllowed(false); }
                        transaction.Detach(Xfavoriten);
                        transaction.Attach(Xfavoriten);
                        transaction.Show(Xfavoriten);
                        break;
                    // Blog and RSS both reuse RSSView. The Blog case sets the blog feed address
                    // again here, while the media and RSS cases rely on the address set by the
                    // navigation handler.
                    case Resource.Id.nav_Blog:
                        string euuwebblogurl = "https://blog.portal.example/feeds/posts/default?alt=rss";
                        VariablenPublic.WebURL = euuwebblogurl;

                        transaction.Detach(Xrsspage);
                        transaction.Remove(Xrsspage);
                        transaction.Commit();
                        transaction = SupportFragmentManager.BeginTransaction();
                        Xrsspage = new RSSView();
                        //loads fragment into memory
                        transaction.Add(Resource.Id.fragmentContainer_main, Xrsspage).Hide(Xrsspage);
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        { transaction.SetReorderingAllowed(false); }
                        RSSView.UserCall = true;
                        transaction.Detach(Xrsspage);
                        transaction.Attach(Xrsspage);
                        transaction.Show(Xrsspage);
                        break;
                    case Resource.Id.nav_offlinebook:
                        transaction.Detach(Xrsspage);
                        transaction.Remove(Xrsspage);
                        transaction.Commit();
                        transaction = SupportFragmentManager.BeginTransaction();
                        Xrsspage = new RSSView();
                        //loads fragment into memory
                        transaction.Add(Resource.Id.fragmentContainer_main, Xrsspage).Hide(Xrsspage);
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        { transaction.SetReorderingAllowed(false); }
                        RSSView.UserCall = true;
                        transaction.Detach(Xrsspage);
                        transaction.Attach(Xrsspage);
                        transaction.Show(Xrsspage);
                        break;
                    case Resource.Id.nav_rss:
                        transaction.Detach(Xrsspage);
                        transaction.Remove(Xrsspage);
                        transaction.Commit();
                        transaction = SupportFragmentManager.BeginTransaction();
                        Xrsspage = new RSSView();
                        //loads fragment into memory
                        transaction.Add(Resource.Id.fragmentContainer_main, Xrsspage).Hide(Xrsspage);
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        { transaction.SetReorderingAllowed(false); }
                        RSSView.UserCall = true;
                        transaction.Detach(Xrsspage);
                        transaction.Attach(Xrsspage);
                        transaction.Show(Xrsspage);
                        break;
                    case Resource.Id.nav_webpage:
                        WebPage.UserCall = true;
                        transaction.Detach(Xwebpage);
                        transaction.Remove(Xwebpage);
                        transaction.Commit();
                        transaction = SupportFragmentManager.BeginTransaction();
                        Xwebpage = new WebPage();
                        //loads fragment into memory
                        transaction.Add(Resource.Id.fragmentContainer_main, Xwebpage).Hide(Xwebpage);
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        { transaction.SetReorderingAllowed(false); }
                        transaction.Detach(Xwebpage);
                        transaction.Attach(Xwebpage);
                        transaction.Show(Xwebpage);
                        break;
                    case Resource.Id.nav_wheelmap:
                        // Fine location decides the map. Once AllowFineLocation is true it is not
                        // cleared here, and without it a notice is shown and the start page is
                        // attached in place of the map.
                        if (ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, global::Android.Manifest.Permission.AccessFineLocation) == (int)Android.Content.PM.Permission.Granted)
                        {
                            AllowFineLocation = true;
                            VariablenPublic.AllowFineLocation = true;
                        }

                        if (AllowFineLocation == false)
                        {
                            new AndroidX.AppCompat.App.AlertDialog.Builder(this)
                      .SetMessage(Resource.String.FUEOneLocation)
                      .SetTitle(res.GetString(Resource.String.ACSUNoLocation))
                      .SetPositiveButton(Resource.String.UHIOK, Button_OK)
                      .Show();
                            transaction.Attach(Xstartpage);
                            transaction.Show(Xstartpage);
                        }
                        else
                        {
                            WheelMap.UserCall = true;
                            transaction.Detach(Xwheelmap);
                            transaction.Remove(Xwheelmap);
                            transaction.Commit();
                            transaction = SupportFragmentManager.BeginTransaction();
                            Xwheelmap = new WheelMap();
                            //loads fragment into memory
                            transaction.Add(Resource.Id.fragmentContainer_main, Xwheelmap).Hide(Xwheelmap);
                            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                            { transaction.SetReorderingAllowed(false); }
                            transaction.Detach(Xwheelmap);
                            transaction.Attach(Xwheelmap);
                            transaction.Show(Xwheelmap);
                        }

                        break;
                    case Resource.Id.nav_geo:
                        transaction.Detach(Xgeo);
                        transaction.Remove(Xgeo);
                        transaction.Commit();
                        transaction = SupportFragmentManager.BeginTransaction();
                        Xgeo = new Geo();
                        //loads fragment into memory
                        transaction.Add(Resource.Id.fragmentContainer_main, Xgeo).Hide(Xgeo);
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        { transaction.SetReorderingAllowed(false); }
                        transaction.Detach(Xgeo);
                        transaction.Attach(Xgeo);
                        transaction.Show(Xgeo);
                        break;
                    case Resource.Id.nav_Testpage:
                        transaction.Detach(Xabout);
                        transaction.Remove(Xabout);
                        transaction.Commit();
                        transaction = SupportFragmentManager.BeginTransaction();
                        Xabout = new About();
                        //loads fragment into memory
                        transaction.Add(Resource.Id.fragmentContainer_main, Xabout).Hide(Xabout);
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        { transaction.SetReorderingAllowed(false); }
                        About.UserCall = true;
                        transaction.Detach(Xabout);
                        transaction.Attach(Xabout);
                        transaction.Show(Xabout);
                        break;
                    // The settings screen also detaches and hides the start page in the first
                    // transaction, before the new Setting instance is added.
                    case Resource.Id.nav_about:
                        Setting.UserCall = true;
                        transaction.Detach(Xstartpage);
                        transaction.Hide(Xstartpage);
                        transaction.Detach(Xsetting);
                        transaction.Remove(Xsetting);
                        transaction.Commit();
                        transaction = SupportFragmentManager.BeginTransaction();
                        Xsetting = new Setting();
                        //loads fragment into memory
                        transaction.Add(Resource.Id.fragmentContainer_main, Xsetting).Hide(Xsetting);
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        { transaction.SetReorderingAllowed(false); }
                        transaction.Detach(Xsetting);
                        transaction.Attach(Xsetting);
                        transaction.Show(Xsetting);
                        break;
                    case Resource.Id.nav_movsetting:
                        transaction.Detach(XMovSetting);
                        transaction.Remove(XMovSetting);
                        transaction.Commit();
                        transaction = SupportFragmentManager.BeginTransaction();
                        XMovSetting = new MovSetting();
                        //loads fragment into memory
                        transaction.Add(Resource.Id.fragmentContainer_main, XMovSetting).Hide(XMovSetting);
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        { transaction.SetReorderingAllowed(false); }
                        transaction.Detach(XMovSetting);
                        transaction.Attach(XMovSetting);
                        transaction.Show(XMovSetting);
                        break;
                    // Bluetooth has no fragment here, so only the reordering flag is set and an
                    // empty transaction is committed.
                    case Resource.Id.nav_BT:
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        { transaction.SetReorderingAllowed(false); }
                        break;
                    case Resource.Id.nav_tipsandtrickspage:
                        transaction.Detach(XBookOffline);
                        transaction.Remove(XBookOffline);
                        transaction.Commit();
                        transaction = SupportFragmentManager.BeginTransaction();
                        XBookOffline = new BookOffline();
                        //loads fragment into memory
                        transaction.Add(Resource.Id.fragmentContainer_main, XBookOffline).Hide(XBookOffline);
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        { transaction.SetReorderingAllowed(false); }
                        transaction.Detach(XBookOffline);
                        transaction.Attach(XBookOffline);
                        transaction.Show(XBookOffline);
                        break;
                    case Resource.Id.nav_Store:
                        Store.UserCall = true;
                        transaction.Detach(Xstore);
                        transaction.Remove(Xstore);
                        transaction.Commit();
                        transaction = SupportFragmentManager.BeginTransaction();
                        Xstore = new Store();
                        //loads fragment into memory
                        transaction.Add(Resource.Id.fragmentContainer_main, Xstore).Hide(Xstore);
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        { transaction.SetReorderingAllowed(false); }
                        transaction.Detach(Xstore);
                        transaction.Attach(Xstore);
                        transaction.Show(Xstore);
                        break;
                }

                // If Commit fails, for example after the state was saved, CommitAllowingStateLoss
                // is tried; if that fails too, the switch is silently dropped.
                try
                {
                    transaction.Commit();
                }
                catch
                {

                    try
                    {
                        transaction.CommitAllowingStateLoss();
                    }
                    catch
                    {
                    }

                }


            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Builds new fragment instances for every screen field and the static start page. It must
        /// run before LoadInditialFragment, and each call replaces the references used by
        /// HideFragments and SwitchFragment.
        /// </summary>
        private void CreateFragments()
        {
            XBookOffline = new BookOffline();
            Xstartpage = new StartPage();
            Xwebpage = new WebPage();
            Xwheelmap = new WheelMap();
            Xrsspage = new RSSView();
            Xabout = new About();
            Xfavoriten = new Favoriten();
            Xgeo = new Geo();
            Xsetting = new Setting();
            XMovSetting = new MovSetting();
            Xstore = new Store();
        }

        /// <summary>
        /// Adds the fragments hidden to fragmentContainer_main in one transaction, so a later Show
        /// only needs to make one visible. Xgeo is not added here; SwitchFragment adds a Geo
        /// instance when nav_geo is chosen.
        /// </summary>
        private void LoadInditialFragment()
        {

            FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();

            transaction.Add(Resource.Id.fragmentContainer_main, XBookOffline).Hide(XBookOffline);
            transaction.Add(Resource.Id.fragmentContainer_main, Xstartpage).Hide(Xstartpage);
            transaction.Add(Resource.Id.fragmentContainer_main, Xwebpage).Hide(Xwebpage);
            transaction.Add(Resource.Id.fragmentContainer_main, Xwheelmap).Hide(Xwheelmap);
            transaction.Add(Resource.Id.fragmentContainer_main, Xrsspage).Hide(Xrsspage);
            transaction.Add(Resource.Id.fragmentContainer_main, Xabout).Hide(Xabout);
            transaction.Add(Resource.Id.fragmentContainer_main, Xfavoriten).Hide(Xfavoriten);
            transaction.Add(Resource.Id.fragmentContainer_main, Xsetting).Hide(Xsetting);
            transaction.Add(Resource.Id.fragmentContainer_main, XMovSetting).Hide(XMovSetting);
            transaction.Add(Resource.Id.fragmentContainer_main, Xstore).Hide(Xstore);
            try
            {
                // CommitAllowingStateLoss is tried first, with Commit as the fallback.
                transaction.CommitAllowingStateLoss();
            }
            catch
            {
                try
                {
                    transaction.Commit();
                }
                catch
                {

                }
            }


        }

        /// <summary>
        /// Used as the prefix for the debug messages that OnCreate sends for intent extras.
        /// </summary>
        public const string TAG = "MainActivity";
        string TelLine = "";
        const int RequestPermissionsRequestCode = 34;
        /// <summary>
        /// Limits the geo auto-restart in OnDetachedFromWindow and OnDestroy to one run per
        /// activity instance; AutoRestart relaunches regardless of it.
        /// </summary>
        public bool ReRunFlag = true;
        /// <summary>
        /// These fields hold setting strings compared by substring with "1" or "0".
        /// StartAllServices refills them from the stored settings.
        /// </summary>
        string GeoFenceAktiv = "0";
        string TrackingOn = "0";
        string FLWarnung = "0";
        string SMSAllertLicAktive = "0";
        string ADMLicense = "0";

        /// <summary>
        /// Disposes the back-press dialog before the state is saved. It is done in a try so a
        /// failure cannot stop base.OnSaveInstanceState.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            try
            {
                if (Dialogbuilder != null) { Dialogbuilder.Dispose(); }
            }
            catch { }
            base.OnSaveInstanceState(outState);
        }

        string GeoLicenseAktiv = "0";

        /// <summary>
        /// Holds the back-press exit dialog. It is separate from the DialogBuilder field below,
        /// whose name differs only by case.
        /// </summary>
        public AndroidX.AppCompat.App.AlertDialog Dialogbuilder { get; private set; }

        /// <summary>
        /// On each location update this only sends a debug message.
        /// </summary>
        public void HandleLocationChanged(object sender, LocationChangedEventArgs e)
        {
            Android.Locations.Location location = e.Location;
            BW0AzureServices _AzureServices = new BW0AzureServices();
            _AzureServices.CreateServiceBusMSG("MainAvtivity: Einsprung LocationChange Handler", "debug");
        }

        public void HandleLocationChangedTracker(object sender, LocationChangedEventArgs e)
        {
            Android.Locations.Location location = e.Location;

            // The toast is shown on the UI thread, because Toast needs a thread with a Looper and
            // this handler may be called from elsewhere.
            RunOnUiThread(() =>
            {
                try
                {
                    Toast.MakeText(this, "Da bewegt sich jemand", ToastLength.Long).Show();
                }
                catch
                { }

            });
        }

        public void HandleProviderDisabled(object sender, ProviderDisabledEventArgs e)
        {

        }

        public void HandleProviderEnabled(object sender, ProviderEnabledEventArgs e)
        {

        }

        public void HandleStatusChanged(object sender, StatusChangedEventArgs e)
        {

        }

        public override void OnActionModeStarted(ActionMode mode)
        {
            base.OnActionModeStarted(mode);
        }

        /// <summary>
        /// Set by the first back press and cleared 2 s later by a posted callback; a press made
        /// while it is still true counts as the second press.
        /// </summary>
        bool doubleBackToExitPressedOnce = false;
        AndroidX.AppCompat.App.AlertDialog.Builder DialogBuilder;
        string LastFragment;
        /// <summary>
        /// Set by Rec_True when it requests ReceiveSms. OnRequestPermissionsResult registers the
        /// SMS receiver only when this is set, and then clears it.
        /// </summary>
        bool SMSReceiverStarted = false;
        /// <summary>
        /// Set by BIHI_True and polled by the info flow, which clears it again.
        /// </summary>
        bool PressedOkay;
        bool DualSim = false;

        /// <summary>
        /// Double-press exit, traced: the first press shows the start page, sets the flag and shows
        /// a toast. A second press within about 2 s either refuses to exit while AutoRestart or
        /// GeoAutoRestart is on, showing a message for 10 s, or clears LastFragment, checks
        /// consistency and lets the base class close the activity.
        /// </summary>
        public override async void OnBackPressed()
        {
            bool TrackingOn = false;
            bool GeoFenceAktiv = false;
            bool AutoRestartGeo = false;
            string AutoRMsg = "";

            // Tells RSSView that a back press is in progress.
            AlvaVel.Fragments.RSSView.OnBackPressed = true;

            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();
            Resources res = this.Resources;


            var GeoFenceRun = await _Utils.Vretrieveset("GeoFenceAktiv");
            if (GeoFenceRun != null && GeoFenceRun.Contains("1"))
            {
                GeoFenceAktiv = true;
            }

            var TrackingRun = await _Utils.Vretrieveset("TrackingOn");
            if (TrackingRun != null && TrackingRun.Contains("1"))
            {
                TrackingOn = true;
            }

            var GeoAutoRestartRun = await _Utils.Vretrieveset("GeoAutoRestart");
            if (GeoAutoRestartRun != null && GeoAutoRestartRun.Contains("1"))
            {
                AutoRestartGeo = true;
            }

            // The reset is posted after the three setting reads, so the 2 s window starts when
            // those reads finish, not when the key was pressed.
            new Handler(Looper.MyLooper()).PostDelayed(() =>
            {
                doubleBackToExitPressedOnce = false;
            }, 2000);
            if (Csetting)
            {
                AlvaVel.Helpers.utilitys _Utils2 = new AlvaVel.Helpers.utilitys();
                await _Utils2.VcheckConsistency(true);
                Csetting = false;
            }

            if (doubleBackToExitPressedOnce == true)
            {
                if (AutoRestart || AutoRestartGeo)
                {
                    // The message is built from parts: a fixed start, then a sentence each for
                    // tracking, geofence and auto-restart when those are on, then a fixed end.
                    AutoRMsg = res.GetString(Resource.String.SRToastFatalErrorST) + res.GetString(Resource.String.UHIAR1);

                    if (TrackingOn == true) { AutoRMsg = AutoRMsg + res.GetString(Resource.String.UHIAR2); }
                    if (GeoFenceAktiv == true) { AutoRMsg = AutoRMsg + res.GetString(Resource.String.UHIAR3); }
                    if (AutoRestart == true) { AutoRMsg = AutoRMsg + res.GetString(Resource.String.UHIAR4); }
                    AutoRMsg = AutoRMsg + res.GetString(Resource.String.UHIAR5);

                    if (SpeachOn)
                    {
                        AlvaVel.Common.TextToSpeechImplementation Speach = new AlvaVel.Common.TextToSpeechImplementation();
                        Speach.Speak(this, AutoRMsg);
                    }

                    // Stored in the Dialogbuilder property, so OnSaveInstanceState can dispose it
                    // as well. It is disposed after 10 s.
                    Dialogbuilder = new AndroidX.AppCompat.App.AlertDialog.Builder(this)
                         .SetMessage(AutoRMsg)
                         .SetPositiveButton("OK", Button_OK)
                         .SetTitle("Bitte Hometaste betätigen!")
                         .Show();

                    await Task.Delay(10000);
                    try
                    {
                        if (Dialogbuilder != null)
                        { Dialogbuilder.Dispose(); }
                    }
                    catch { }
                }
                else
                {

                    try
                    {

                        // The stored fragment is cleared so the next start begins on the start
                        // page.
                        await _Utils.Vsaveset("LastFragment", "");
                        await _Utils.VcheckConsistency(true);
                        base.OnBackPressed();
                    }
                    catch
                    {

                    }
                }
            }

            else
            {
                ContentShort.Visibility = ViewStates.Gone;
                ContentLong.Visibility = ViewStates.Gone;
                ClickEvent.Visibility = ViewStates.Gone;
                Logo.Visibility = ViewStates.Gone;
                Button.Visibility = ViewStates.Gone;
                FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();


                // The first press returns to the start page without touching the back stack.
                // CommitAllowingStateLoss allows this even after the state has been saved.
                transaction.Attach(Xstartpage);
                transaction.Show(Xstartpage);
                transaction.CommitAllowingStateLoss();
                doubleBackToExitPressedOnce = true;

                if (Rotate)
                { this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Unspecified; }


                try
                { Toast.MakeText(this, res.GetString(Resource.String.ActWarnBack), ToastLength.Short).Show(); }
                catch { }

            }

        }

        private void Button_OK(object sender, DialogClickEventArgs e)
        {
            // No code - just required for Alert dialog to close
        }


        public override void OnActivityReenter(int resultCode, Intent data)
        {
            base.OnActivityReenter(resultCode, data);
        }

        /// <summary>
        /// Runs when the window goes away. It sets InitializeApp, so the next OnAttachedToWindow
        /// relaunches. With the geo license on, tracking or geofence active and GeoAutoRestart set,
        /// it relaunches once per instance; with AutoRestart it relaunches every time.
        /// </summary>
        public override async void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            InitializeApp = true;
            string TrackingOn = "0";
            string GeoFenceAktiv = "0";
            var AutoRestartGeo = false;


            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();

            var GeoFenceRun = await _Utils.Vretrieveset("GeoFenceAktiv");
            if (GeoFenceRun != null)
            {
                GeoFenceAktiv = GeoFenceRun.ToString();
            }
            else
            {
                GeoFenceAktiv = "0";
            }
            var TrackingRun = await _Utils.Vretrieveset("TrackingOn");
            if (TrackingRun != null)
            {
                TrackingOn = TrackingRun.ToString();
            }
            else
            {
                TrackingOn = "0";
            }

            var GeoAutoRestartRun = await _Utils.Vretrieveset("GeoAutoRestart");
            if (GeoAutoRestartRun != null && GeoAutoRestartRun.Contains("1"))
            {
                AutoRestartGeo = true;
            }


            // Reads VariablenPublic.GeoLicenseAktive, which is a different member from the
            // GeoLicenseAktiv field of this class.
            if (VariablenPublic.GeoLicenseAktive.Contains("1"))
            {
                if (TrackingOn.Contains("1") || GeoFenceAktiv.Contains("1"))
                {
                    if (ReRunFlag == true)
                    {
                        ReRunFlag = false;
                        if (AutoRestartGeo)
                        {
                            var InIntent = new Intent(this, typeof(MainActivity));
                            InIntent.AddFlags(ActivityFlags.SingleTop);
                            this.StartActivity(InIntent);
                        }
                    }
                }
            }

            if (AutoRestart)
            {
                var InIntent = new Intent(this, typeof(MainActivity));
                InIntent.AddFlags(ActivityFlags.SingleTop);
                this.StartActivity(InIntent);
            }
        }



        protected override void OnRestart()
        {
            base.OnRestart();
        }

        /// <summary>
        /// Relaunches with SingleTop when InitializeApp or AutoRestart is set. When this activity
        /// is already on top, SingleTop delivers the intent to the running instance in place of
        /// creating a new one. InitializeApp is cleared first, so that flag triggers at most one
        /// relaunch per attach.
        /// </summary>
        public override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            if (InitializeApp == true || AutoRestart)
            {
                InitializeApp = false;
                Intent intent = new Intent(this, typeof(MainActivity));
                intent.AddFlags(ActivityFlags.SingleTop);
                this.StartActivity(intent);
            }
        }

        /// <summary>
        /// Applies the orientation rule and, after a full start, records the last fragment that is
        /// not hidden. The Rotate read here only ever turns rotation on, so a stored "0" keeps an
        /// earlier true.
        /// </summary>
        protected override async void OnResume()
        {

            base.OnResume();

            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();

            var RotateSetting = await _Utils.Vretrieveset("Rotate");
            if (RotateSetting != null)
            {
                if (RotateSetting.Contains("1"))
                {
                    Rotate = true;
                }
            }
            if (Rotate == false)
            { this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait; }
            else { this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Unspecified; }

            try
            {
                if (InitializeApp == true)
                {
                    try
                    {
                        bool fragmentFound = false;

                        // Only API 26 and later read the fragment list here. fragmentFound and
                        // fragmentTag are not used further.
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        {
                            var fragments = this.SupportFragmentManager.Fragments;
                            if (fragments != null && fragments.Count > 0)
                            {
                                foreach (var fragment in fragments)
                                {
                                    if (fragment.IsHidden == false) { LastFragment = fragment.ToString(); }

                                    if (fragment.IsVisible == true)
                                    {
                                        fragmentFound = true;
                                        var fragmentTag = fragment.Tag;

                                    }
                                }

                                SetPause = false;
                            }
                        }
                    }
                    catch
                    {

                    }
                }

                // Clearing MDrawer lets the next OnCreate restore the stored fragment.
                AlvaVel.Common.VariablenPublic.MDrawer = false;
            }
            catch
            {
            }

        }

        /// <summary>
        /// Runs after base.OnDestroy, and every await continues on the destroyed instance. It
        /// decides whether the last fragment survives, then relaunches under the same rules as
        /// OnDetachedFromWindow, except that the geo branch clears InitializeApp first.
        /// </summary>
        protected override async void OnDestroy()
        {
            base.OnDestroy();
            AlvaVel.Common.VariablenPublic.MDrawer = false;
            string TrackingOn = "0";
            string GeoFenceAktiv = "0";
            var AutoRestartGeo = false;

            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();

            var GeoFenceRun = await _Utils.Vretrieveset("GeoFenceAktiv");
            if (GeoFenceRun != null)
            {
                GeoFenceAktiv = GeoFenceRun.ToString();
            }
            else
            {
                GeoFenceAktiv = "0";
            }
            var TrackingRun = await _Utils.Vretrieveset("TrackingOn");
            if (TrackingRun != null)
            {
                TrackingOn = TrackingRun.ToString();
            }
            else
            {
                TrackingOn = "0";
            }

            var RotateRun = await _Utils.Vretrieveset("Rotate");
            if (RotateRun != null && RotateRun.Contains("1"))
            {
                Rotate = true;
            }

            var GeoAutoRestartRun = await _Utils.Vretrieveset("GeoAutoRestart");
            if (GeoAutoRestartRun != null && GeoAutoRestartRun.Contains("1"))
            {
                AutoRestartGeo = true;
            }

            // Upon Rotation of a device the Xamarin App gets destroyed and new created new 
            // Leading to user decisions getting lost - they need to be recovered

            var surfaceOrientation = this.WindowManager.DefaultDisplay.Rotation;
            // Precedence, traced: == binds before |, and | before &&, so this reads
            // "DeviceOrientation known AND (same rotation OR rotation disabled)". From Rotation0
            // to Rotation90 with Rotate on, the stored fragment is kept so OnCreate can restore
            // it; with no rotation change or rotation disabled, it is cleared.
            if (DeviceOrientation != null && DeviceOrientation == surfaceOrientation.ToString() | Rotate == false)
            {
                await _Utils.Vsaveset("LastFragment", null);
                await _Utils.VcheckConsistency(true);
            }

            DeviceOrientation = surfaceOrientation.ToString();

            if (VariablenPublic.GeoLicenseAktive.Contains("1"))
            {
                if (TrackingOn.Contains("1") || GeoFenceAktiv.Contains("1"))
                {
                    if (ReRunFlag == true)
                    {
                        ReRunFlag = false;
                        if (AutoRestartGeo)
                        {
                            InitializeApp = false;

                            var InIntent = new Intent(this, typeof(MainActivity));
                            InIntent.AddFlags(ActivityFlags.SingleTop);
                            this.StartActivity(InIntent);
                        }
                    }
                }
            }

            if (AutoRestart)
            {
                Intent intent = new Intent(this, typeof(MainActivity));
                intent.AddFlags(ActivityFlags.SingleTop);
                this.StartActivity(intent);
            }
        }

        /// <summary>
        /// Saves the name of each fragment that is not hidden into the NEUSP preferences, so the
        /// last one in the list wins. Afterwards the field is set to "Startpage". Only API 26 and
        /// later take part.
        /// </summary>
        protected override void OnPause()
        {

            base.OnPause();

            AlvaVel.Common.VariablenPublic.MDrawer = false;

            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                var fragments = this.SupportFragmentManager.Fragments;
                if (fragments != null && fragments.Count > 0)
                {
                    foreach (var fragment in fragments)
                    {
                        if (fragment.IsHidden == false)
                        {
                            LastFragment = fragment.ToString();

                            ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences("NEUSP", FileCreationMode.MultiProcess);
                            ISharedPreferencesEditor editor = sharedPreferences.Edit();
                            editor.PutString("LastFragment", LastFragment);
                            editor.Apply();
                            editor.Commit();
                            editor.Dispose();
                        }
                    }


                }
                LastFragment = "Startpage";
            }
        }



        #region API 26 additions

        /// <summary>
        /// Both handlers wrap the original exception with a label naming its source before it is
        /// logged.
        /// </summary>
        void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            LogUnhandledException(new System.Exception("CurrentDomainOnUnhandledException", e.ExceptionObject as System.Exception));
        }

        void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            LogUnhandledException(new System.Exception("TaskSchedulerOnUnobservedTaskException: ", unobservedTaskExceptionEventArgs.Exception));
        }

        /// <summary>
        /// Overwrites Fatal.log in the documents folder with the time and the exception text, so
        /// only the latest crash is kept. Every error is swallowed, because this runs while the
        /// process is already failing.
        /// </summary>
        internal static void LogUnhandledException(System.Exception exception)
        {
            try
            {
                const string errorFileName = "Fatal.log";
                var libraryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                var errorFilePath = Path.Combine(libraryPath, errorFileName);
                var errorMessage = String.Format("Time: {0}\r\nError: Unhandled Exception\r\n{1}",
                    System.DateTime.Now, exception.ToString());
                File.WriteAllText(errorFilePath, errorMessage);
            }
            catch
            {
            }

        }
        /// <summary>
        /// Removes Fatal.log when it exists; a missing file is not an error.
        /// </summary>
        public async void DeleteLogFile()
        {
            const string errorFileName = "Fatal.log";
            var libraryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            var errorFilePath = Path.Combine(libraryPath, errorFileName);

            if (!File.Exists(errorFilePath))
            {
                return;
            }
            File.Delete(errorFilePath);
        }


        /// <summary>
        /// Offers a saved Fatal.log in a dialog with delete, close and send buttons; send calls
        /// SendCrashReport. It does nothing when the file is missing.
        /// </summary>
        public async void DisplayCrashReport()
        {
            const string errorFileName = "Fatal.log";
            var libraryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            var errorFilePath = Path.Combine(libraryPath, errorFileName);

            if (!File.Exists(errorFilePath))
            {
                return;
            }

            var errorText = File.ReadAllText(errorFilePath);

            new AndroidX.AppCompat.App.AlertDialog.Builder(this)
           .SetPositiveButton("löschen", (sender, args) => { File.Delete(errorFilePath); })
           .SetNegativeButton("schließen", (sender, args) => { return; })
           .SetNeutralButton("senden", (sender, args) => { SendCrashReport(); })
           .SetMessage(errorText)
           .SetTitle("Crash Report")
           .Show();
        }

        /// <summary>
        /// Uploads the crash log and the dump log, each as a copy named after the device id and the
        /// current ticks, for example "VAR-&lt;id&gt;-&lt;ticks&gt;.log". For each file it posts
        /// the file, then sends a notify request whose query carries the same id, then removes the
        /// copy. The original is deleted only when the upload reply contains an expected byte
        /// pattern.
        /// </summary>
        public async void SendCrashReport()
        {
            bool SCrashReport = false;
            bool VARSCrashReport = false;

            AlvaVel.Helpers.utilitys UtilitysHelper = new AlvaVel.Helpers.utilitys();
            BW0AzureServices _AzureServices = new BW0AzureServices();

            Progressbar.Visibility = ViewStates.Visible;

            Resources res = this.Resources;

            dialogBuilder = new Android.App.AlertDialog.Builder(this);
            dialogBuilder.SetTitle(res.GetString(Resource.String.UHIHinweis));
            dialogBuilder.SetMessage(res.GetString(Resource.String.IsUploading));
            dialogBuilder.SetCancelable(false);
            dialog = dialogBuilder.Create();
            dialog.Show();

            if (SpeachOn)
            {
                AlvaVel.Common.TextToSpeechImplementation Speach = new AlvaVel.Common.TextToSpeechImplementation();
                Speach.Speak(this, res.GetString(Resource.String.IsUploadingSpeach));
            }

            // Runs before the checks for both files, so a dump written here is found by the
            // VARDumpLog check below.
            await UtilitysHelper.VwriteDumpFile();

            const string errorFileName = "Fatal.log";

            String libraryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            String errorFilePath = Path.Combine(libraryPath, errorFileName);

            if (File.Exists(errorFilePath))
            {
                SCrashReport = true;
            }

            const string VARerrorFileName = "VARDumpLog.log";

            String VARerrorFilePath = Path.Combine(libraryPath, VARerrorFileName);

            if (File.Exists(VARerrorFilePath))
            {
                VARSCrashReport = true;
            }

            if (SCrashReport)
            {
                var errorText = File.ReadAllText(errorFilePath);
                string DeviceNewFileName = AlvaVel.Common.VariablenPublic.DeviceHardwareID + "-" + System.DateTime.UtcNow.Ticks + ".log";
                string ErrorGuuID = AlvaVel.Common.VariablenPublic.DeviceHardwareID + "-" + System.DateTime.UtcNow.Ticks;

                var NewerrorFilePath = Path.Combine(libraryPath, DeviceNewFileName);
                File.Copy(errorFilePath, NewerrorFilePath, true);

                var FSResult = "unknown";

                try
                {
                    string urladdr = "https://www.portal.example:443/AppSender/upload/upload.aspx";

                    using (WebClient client = new WebClient())
                    {
                        client.Credentials = new NetworkCredential("<upload-user>", "<upload-password>");

                        var data = client.UploadFile(urladdr, "POST", NewerrorFilePath);
                        // BitConverter gives the reply as dash-separated hex pairs, and that text
                        // is later searched for a fixed pattern.
                        FSResult = BitConverter.ToString(data);
                        // LOG
                        try
                        {
                            var NotifyURL = "https://www.portal.example/AppSender/ErrReport.aspx";
                            NotifyURL = NotifyURL + "?ErrorText=" + ErrorGuuID;

                            using (var client2 = new HttpClient())
                            {
                                client2.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                                // Add the credentials:
                                var byteArray = Encoding.UTF8.GetBytes($"{"<upload-user>"}:{"<upload-password>"}");
                                client2.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));

                                var body = new StringContent("ErrorReport", encoding: System.Text.Encoding.UTF8);

                                HttpResponseMessage HRespond = await client2.PostAsync(NotifyURL, body);

                                // EnsureSuccessStatusCode throws HttpRequestException for a status
                                // that is not a success, and the catch below turns that into a
                                // debug message. For a success it returns the response, whose text
                                // is then searched for "Ok" or "OK".
                                if (HRespond.EnsureSuccessStatusCode().ToString().Contains("Ok") || HRespond.EnsureSuccessStatusCode().ToString().Contains("OK"))
                                {

                                    var notificationUSM = await _AzureServices.CreateServiceBusMSG("Send-Result ErrorReport: " + HRespond.EnsureSuccessStatusCode().ToString(), "debug");
                                    if (FSResult.Contains("0D-0A-3C-68-74-6D-6C-3E-0D-0A-3C-62-6F-64-79-3E-0D-0A-3C-70-3E-20-55-70-6C-6F-61-64-20-63-6F-6D-70-6C-65-74-65-2E-20-3C-2F-70-3E-0D-0A-3C-2F-62-6F-64-79-3E-0D-0A-3C-2F-68-74-6D-6C-3E"))
                                    {
                                        File.Delete(errorFilePath);
                                    }
                                }
                                else
                                {
                                    var SendResult = await _AzureServices.CreateServiceBusMSG("Send-Result ErrorReport: fehlerhaft: " + HRespond.EnsureSuccessStatusCode().ToString(), "debug");
                                }

                                var notificationResult = await _AzureServices.CreateServiceBusMSG("ErrorReport: " + errorText, "debug");
                            }

                        }
                        // eo LOG
                        catch (HttpRequestException)
                        {
                            var notificationResult = await _AzureServices.CreateServiceBusMSG("ErrorReport:  Data not send - HTTP Request Exception", "debug");
                        }

                    }

                    File.Delete(NewerrorFilePath);

                }
                catch
                {
                }

            }

            if (VARSCrashReport)
            {
                // The dump text is read before the upload and sent in the final debug message.
                var FSResult = File.ReadAllText(VARerrorFilePath);
                string IDofDevice = "";
                // The device id comes from the stored DeviceID setting, with "NOT SET" when it is
                // missing.
                var deviceidcheck = await UtilitysHelper.Vretrieveset("DeviceID");
                if (deviceidcheck != null)
                {
                    IDofDevice = deviceidcheck.ToString();
                }
                else
                {
                    IDofDevice = "NOT SET";
                }
                string DeviceNewFileName = "VAR-" + IDofDevice + "-" + System.DateTime.UtcNow.Ticks + ".log";
                string ErrorGuuID = "VAR-" + IDofDevice + "-" + System.DateTime.UtcNow.Ticks;

                var NewerrorFilePath = Path.Combine(libraryPath, DeviceNewFileName);
                File.Copy(VARerrorFilePath, NewerrorFilePath, true);

                var errorText = "unknown";

                // Upload and notify have separate try blocks here, so a failed upload still sends
                // the notify request.
                try
                {
                    string urladdr = "https://www.portal.example:443/AppSender/upload/upload.aspx";

                    using (WebClient client = new WebClient())
                    {
                        client.Credentials = new NetworkCredential("<upload-user>", "<upload-password>");

                        var data = client.UploadFile(urladdr, "POST", NewerrorFilePath);
                        errorText = BitConverter.ToString(data);
                    }
                }
                catch
                {
                }

                try
                {
                    var NotifyURL = "https://www.portal.example/AppSender/ErrReport.aspx";
                    NotifyURL = NotifyURL + "?ErrorText=" + ErrorGuuID;

                    using (var client = new HttpClient())
                    {
                        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                        // Add the credentials:
                        var byteArray = Encoding.UTF8.GetBytes($"{"<upload-user>"}:{"<upload-password>"}");
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));

                        var body = new StringContent("ErrorReport", encoding: System.Text.Encoding.UTF8);

                        HttpResponseMessage HRespond = await client.PostAsync(NotifyURL, body);

                        if (HRespond.EnsureSuccessStatusCode().ToString().Contains("Ok") || HRespond.EnsureSuccessStatusCode().ToString().Contains("OK"))

                        {

                            var notificationUSM = await _AzureServices.CreateServiceBusMSG("Send-Result ErrorReport: " + HRespond.EnsureSuccessStatusCode().ToString(), "debug");
                            if (errorText.Contains("0D-0A-3C-68-74-6D-6C-3E-0D-0A-3C-62-6F-64-79-3E-0D-0A-3C-70-3E-20-55-70-6C-6F-61-64-20-63-6F-6D-70-6C-65-74-65-2E-20-3C-2F-70-3E-0D-0A-3C-2F-62-6F-64-79-3E-0D-0A-3C-2F-68-74-6D-6C-3E"))
                            {
                                File.Delete(VARerrorFilePath);
                            }
                        }
                        else
                        {
                            var SendResult = await _AzureServices.CreateServiceBusMSG("Send-Result ErrorReport: fehlerhaft: " + HRespond.EnsureSuccessStatusCode().ToString(), "debug");
                        }

                        var notificationResult = await _AzureServices.CreateServiceBusMSG("DumpReport: " + FSResult, "debug");
                    }

                }
                // eo LOG
                catch (HttpRequestException)
                {
                    var notificationResult = await _AzureServices.CreateServiceBusMSG("ErrorReport:  Data not send - HTTP Request Exception", "debug");

                }

                File.Delete(NewerrorFilePath);

            }

            // The wait dialog and progress bar shown at the start are closed after both blocks,
            // whatever their outcome.
            Progressbar.Visibility = ViewStates.Invisible;
            dialog.Dismiss();
        }


        /// <summary>
        /// The home button opens the drawer from the start edge; every other item goes to the base
        /// class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {         //sets behavior

            if (item.ItemId == Android.Resource.Id.Home)
            {
                drawerLayout.OpenDrawer((int)GravityFlags.Start);
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Adds the handler that marks the chosen item and closes the drawer; the navigation itself
        /// is handled by HomeNavigationView_NavigationItemSelected.
        /// </summary>
        private void setupDrawerContent(NavigationView navigationView)
        {
            navigationView.NavigationItemSelected += (sender, e) =>
            {
                e.MenuItem.SetChecked(true);

                drawerLayout.CloseDrawers();
            };
        }

        #endregion

        #region VARAPP 2019
        /// <summary>
        /// Set from the stored AGB value in OnCreate or by AGB_True. It gates the SMS assistant
        /// dialogs and the start of the services.
        /// </summary>
        public bool AGBAccept = false;

        /// <summary>
        /// Set by StartAllServices or SwitchFragment when fine location is granted. It decides
        /// whether the location, Flic2, provider and sensor parts start.
        /// </summary>
        public bool AllowFineLocation = false;
        public bool DebugSwitch = false;
        public bool SetPause = false;
        public bool AdminFlag = false;

        /// <summary>
        /// Starts the background parts after a 10 s delay. It checks location permissions, loads
        /// the license and feature settings, records the SIM layout, schedules the
        /// BackgroundReceiver alarm, starts location-related services only with fine location,
        /// starts the messaging service and schedules the two jobs. It can run from OnCreate and
        /// from AGB_True.
        /// </summary>
        private async void StartAllServices()
        {
            await Task.Delay(10000);

            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();

            Resources res = this.Resources;


            // Missing fine location shows a notice and stores "0"; a grant sets the field and
            // stores "1".
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation) != (int)global::Android.Content.PM.Permission.Granted)
            {
                AlvaVel.Helpers.UserNotice UN = new AlvaVel.Helpers.UserNotice();
                UN.DialogMessageLocation(this);
                await _Utils.Vsaveset("AllowFineLocation", "0");
            }
            else
            {
                AllowFineLocation = true;
                await _Utils.Vsaveset("AllowFineLocation", "1");
            }

            // On API 29 and later, background location needs its own grant, so a notice is shown
            // when it is missing, and coarse location is requested as well.
            if (AllowFineLocation == true)
                if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
                {

                    if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessBackgroundLocation) != (int)global::Android.Content.PM.Permission.Granted)
                    {
                        AlvaVel.Helpers.UserNotice UN = new AlvaVel.Helpers.UserNotice();
                        UN.DialogMessageBackgroundLocation(this);
                    }

                    if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessCoarseLocation) != (int)global::Android.Content.PM.Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.AccessCoarseLocation }, 1);
                    }
                }

            var GeoFenceStatus = await _Utils.Vretrieveset("GeoFenceAktiv");

            if (GeoFenceStatus != null)
            {
                GeoFenceAktiv = GeoFenceStatus.ToString();
            }
            else
            {
                GeoFenceAktiv = "0";
            }

            var TrackingStatus = await _Utils.Vretrieveset("TrackingOn");

            if (TrackingStatus != null)
            {
                TrackingOn = TrackingStatus.ToString();
            }
            else
            {
                TrackingOn = "0";
            }

            var FLWarnungSet = await _Utils.Vretrieveset("FLWarnung");
            if (FLWarnungSet != null)
            {
                FLWarnung = FLWarnungSet.ToString();
            }


            var SMSAllertLicAktiveSet = await _Utils.Vretrieveset("SMSAllertLicAktive");

            if (SMSAllertLicAktiveSet != null)
            {
                SMSAllertLicAktive = SMSAllertLicAktiveSet.ToString();
            }
            else
            {
                SMSAllertLicAktive = "0";
            }




            var ADMLicenseSet = await _Utils.Vretrieveset("ADMLicense");

            if (ADMLicenseSet != null)
            {
                ADMLicense = ADMLicenseSet.ToString();
            }
            else
            {
                ADMLicense = "0";
            }



            var GeoLicenseAktivSet = await _Utils.Vretrieveset("GeoLicenseAktiv");

            if (GeoLicenseAktivSet != null)
            {
                GeoLicenseAktiv = GeoLicenseAktivSet.ToString();
            }
            else
            {
                GeoLicenseAktiv = "0";
            }

            var VARClientRegistrationID = await _Utils.Vretrieveset("ClientRegistrationID");

            if (VARClientRegistrationID != null)
            {
                VariablenPublic.ClientRegistrationID = VARClientRegistrationID.ToString();
            }

            // If Flic registered (pairt) then Start Flic Servce
            bool Flic2Registered = false;
            var Flic2Paired = await _Utils.Vretrieveset("Flic2Button");

            // A Flic2Button value longer than three characters counts as a paired button and
            // starts Flic2StartupService further down.
            if (Flic2Paired != null && Flic2Paired.Length > 3)
            {
                Flic2Registered = true;
            }

            // Location warning, traced: with the geo license on and FLWarnung "0", a missing fine
            // location shows a notice and stores FLWarnung "1"; Okay_Location then turns off
            // tracking, geofence and the geo license. Once location is granted later, FLWarnung
            // returns to "0".
            if (GeoLicenseAktiv.Contains("1") && FLWarnung.Contains("0"))
            {
                if (AllowFineLocation == false)
                {
                    Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);

                    string WarnMessage = res.GetString(Resource.String.UHIFehlerECode);

                    builder.SetTitle(res.GetString(Resource.String.ACSUNoLocation));
                    builder.SetMessage(WarnMessage);
                    builder.SetCancelable(false);
                    builder.SetPositiveButton(res.GetString(Resource.String.UHIOK), Okay_Location);
                    builder.Show();

                    await _Utils.Vsaveset("AllowFineLocation", "0");
                    await _Utils.Vsaveset("FLWarnung", "1");
                }
                else
                {
                    await _Utils.Vsaveset("AllowFineLocation", "1");
                    await _Utils.Vsaveset("FLWarnung", "0");
                }

            }

            if (GeoLicenseAktiv.Contains("1") && FLWarnung.Contains("1") && AllowFineLocation == true)
            {
                await _Utils.Vsaveset("AllowFineLocation", "1");
                await _Utils.Vsaveset("FLWarnung", "0");
            }

            if (GeoLicenseAktiv.Contains("0"))
            {
                await _Utils.Vsaveset("FLWarnung", "0");
            }

            // The admin toasts for the jobs depend on VariablenPublic.ADMLicense, not on the
            // ADMLicense field loaded above.
            bool ADMmsg = false;
            if (VariablenPublic.ADMLicense != null)
            {
                if (VariablenPublic.ADMLicense.Contains("1"))
                    ADMmsg = true;
            }

            // Check to set Target Users SIM - if case

            if (SMSAllertLicAktive.Contains("1") || ADMLicense.Contains("1"))
            {
                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadPhoneState) != (int)global::Android.Content.PM.Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.ReadPhoneState }, 1);
                    await _Utils.Vsaveset("DualSIM", "0");
                }
                else
                {

                    try
                    {
                        TelephonyManager mTelephonyMgr = Android.App.Application.Context.GetSystemService(Android.App.Application.TelephonyService) as TelephonyManager;

                        // GetSimState with a slot index reads slots 0 and 1. Both "Ready" means
                        // dual SIM, and a "NotReady" in either slot clears it again.
                        var Sim1State = mTelephonyMgr.GetSimState(0).ToString();
                        var Sim2State = mTelephonyMgr.GetSimState(1).ToString();
                        TelLine = mTelephonyMgr.Line1Number;

                        if (Sim1State.Contains("Ready") && Sim2State.Contains("Ready"))
                        {
                            DualSim = true;
                        }

                        if (Sim1State.Contains("NotReady") || Sim2State.Contains("NotReady"))
                        {
                            DualSim = false;
                        }
                    }
                    catch (System.Exception)
                    {
                        // Throw tis permission now if it's missing
                        ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.ReadPhoneState }, 1);
                        await _Utils.Vsaveset("DualSIM", "0");
                        DualSim = false;
                    }
                    // The device's own line number is stored when Android reports one.
                    if (TelLine != null)
                    {
                        await _Utils.Vsaveset("TelLine", TelLine);
                    }
                    if (DualSim == true)
                    {
                        await _Utils.Vsaveset("DualSIM", "1");

                        // Prüfe ob Ziele eine Vorgabe haben , sonst setze sie auf 0/0 - also SIM1

                        var SMS1SIMCheck = await _Utils.Vretrieveset("SMS1SIM");

                        // When SMS1SIM has no value yet, all five SMS targets default to "0", the
                        // first SIM slot, in both branches.
                        if (SMS1SIMCheck == null)
                        {
                            await _Utils.Vsaveset("SMS1SIM", "0");
                            await _Utils.Vsaveset("SMS2SIM", "0");
                            await _Utils.Vsaveset("SMS3SIM", "0");
                            await _Utils.Vsaveset("SMS4SIM", "0");
                            await _Utils.Vsaveset("SMS5SIM", "0");
                        }

                    }
                    else
                    {
                        await _Utils.Vsaveset("DualSIM", "0");

                        // Prüfe ob Ziele eine Vorgabe haben , sonst setze sie auf 0/0 - also SIM1

                        var SMS1SIMCheck = await _Utils.Vretrieveset("SMS1SIM");

                        if (SMS1SIMCheck == null)
                        {
                            await _Utils.Vsaveset("SMS1SIM", "0");
                            await _Utils.Vsaveset("SMS2SIM", "0");
                            await _Utils.Vsaveset("SMS3SIM", "0");
                            await _Utils.Vsaveset("SMS4SIM", "0");
                            await _Utils.Vsaveset("SMS5SIM", "0");
                        }

                    }

                    if (DualSim == false)
                    {
                        await _Utils.Vsaveset("DualSIM", "0");
                    }
                }


            }
            else
            {
                await _Utils.Vsaveset("DualSIM", "0");
            }


            Intent BackgroundService = new Intent(this, typeof(BackgroundReceiver));
            // UpdateCurrent with request code 0 reuses one PendingIntent for this receiver, so a
            // later start replaces the alarm in place of adding a second one.
            PendingIntent CheckService = PendingIntent.GetBroadcast(this, 0, BackgroundService, PendingIntentFlags.UpdateCurrent);

            //Get the AlarmManager service
            AlarmManager am = (AlarmManager)GetSystemService(AlarmService);
            // With ElapsedRealtimeWakeup the first time is measured since boot, so 30000 means 30
            // s after boot; 1800000 ms is 30 minutes between broadcasts.
            am.SetRepeating(AlarmType.ElapsedRealtimeWakeup, 30000, 1800000, CheckService);

            // Location an Foregruns Dienste schicken
            if (AllowFineLocation)
            {
                // The bind uses the connection created in OnCreate. The service is also started as
                // a foreground service and enqueued as work with job id 245, in a try so a refusal
                // does not stop the rest.
                BindService(new Intent(Android.App.Application.Context, typeof(AlvaVel.Common.LocationUpdate2020)), ServiceConnection, Bind.AutoCreate);
                // Start a foreground service.

                try
                {
                    Intent pushIntent = new Intent(this, typeof(AlvaVel.Common.LocationUpdate2020));
                    Android.App.Application.Context.StartForegroundService(new Intent(Android.App.Application.Context, typeof(AlvaVel.Common.LocationUpdate2020)));
                    ComponentName component = new ComponentName(Android.App.Application.Context, Java.Lang.Class.FromType(typeof(AlvaVel.Common.LocationUpdate2020)));
                    AndroidX.Core.App.JobIntentService.EnqueueWork(Android.App.Application.Context, component, 245, pushIntent);
                }
                catch (System.Exception)
                {
                }

                // Start Flic Service, only if at least one button is registred

                if (Flic2Registered)
                {
                    Intent pushIntentF = new Intent(Android.App.Application.Context, typeof(AlvaVel.Common.Flic2StartupService));
                    ComponentName componentF = new ComponentName(Android.App.Application.Context, Java.Lang.Class.FromType(typeof(AlvaVel.Common.Flic2StartupService)));
                    AndroidX.Core.App.JobIntentService.EnqueueWork(Android.App.Application.Context, componentF, 1900, pushIntentF);
                }

                Intent ProviderCheckReceiver = new Intent(this, typeof(ProviderChangeReceiver));
                PendingIntent ProviderCheckReceiverPIntent = PendingIntent.GetBroadcast(this, 0, ProviderCheckReceiver, PendingIntentFlags.UpdateCurrent);

                AlarmManager PCRam = (AlarmManager)GetSystemService(AlarmService);
                // The provider check alarm starts 15 s after boot and then fires every 30 s.
                PCRam.SetRepeating(AlarmType.ElapsedRealtimeWakeup, 15000, 30000, ProviderCheckReceiverPIntent); //30 seconds interval

                Intent SCIntent = new Intent(this, typeof(AccService));

                StartService(SCIntent);

                if (GeoLicenseAktiv.Contains("1"))
                {
                    bool AlertActive = false;
                    bool SensorState = false;

                    var VARCheckAlertActive = await _Utils.Vretrieveset("AlertActive");
                    if (VARCheckAlertActive != null)
                    {
                        if (VARCheckAlertActive.Contains("1"))
                        {
                            AlertActive = true;
                        }

                    }

                    var VARCheckSensorAccelerometerState = await _Utils.Vretrieveset("SensorState");
                    if (VARCheckSensorAccelerometerState != null)
                    {
                        if (VARCheckSensorAccelerometerState.Contains("1"))
                        {
                            SensorState = true;
                        }

                    }

                    bool PowerState = false;

                    var VARCheckPowerStateState = await _Utils.Vretrieveset("PowerState");
                    if (VARCheckPowerStateState != null)
                    {
                        if (VARCheckPowerStateState.Contains("1"))
                        {
                            PowerState = true;
                        }

                    }

                    bool SteppSensorState = false;

                    var VARCheckSteppSensorState = await _Utils.Vretrieveset("SteppSensorState");
                    if (VARCheckSteppSensorState != null)
                    {
                        if (VARCheckSteppSensorState.Contains("1"))
                        {
                            SteppSensorState = true;
                        }

                    }




                    // The sensor service starts only when the alert is active, the acceleration
                    // sensor is on and both the power and step sensors are off. With bool
                    // operands, & gives the same result as &&.
                    if (AlertActive == true & SensorState == true && PowerState == false && SteppSensorState == false)
                    {
                        Intent Master = new Intent(this, typeof(BackHelpers.SensorService));

                        StartService(Master);
                    }

                }

            }

            //Messaging Service für FCM - funktionert nur wenn server FCM Requests schickt.

            Intent messagingService = new Intent(Android.App.Application.Context, typeof(MyFirebaseMessagingService));

            StartService(messagingService);

            JobScheduler jobScheduler = (JobScheduler)GetSystemService(Context.JobSchedulerService);



            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
            {
                var jobExist = jobScheduler.GetPendingJob(800);
            }


            try
            {
                // The web job is persisted across reboots, retries with a linear 30 s back-off and
                // runs between 5 and 15 minutes after scheduling. Before API 24 there is no
                // pending-job lookup, so it is scheduled on every call and WebJobTick records the
                // time in ticks.
                Java.Lang.Class javaclass = Java.Lang.Class.FromType(typeof(AlvaVel.Services.WebJob));
                ComponentName serviceComponent = new ComponentName(this, javaclass);
                JobInfo.Builder builder = new JobInfo.Builder(376967, serviceComponent);
                builder.SetPersisted(true);
                builder.SetBackoffCriteria(30000, BackoffPolicy.Linear);
                builder.SetMinimumLatency(300000); // start in 5 minute
                builder.SetOverrideDeadline(900000); // max delay is 15 minutes


                if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                {
                    builder.SetRequiresBatteryNotLow(false);
                }


                JobInfo WJjobInfo = builder.Build();
                JobScheduler WJjobScheduler = (JobScheduler)GetSystemService(Context.JobSchedulerService);

                JobInfo runsjb;
                if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                {
                    runsjb = WJjobScheduler.GetPendingJob(376967);
                }
                else
                {
                    runsjb = null;

                    var VARPissS = DateTime.UtcNow.Ticks;

                    await _Utils.Vsaveset("WebJobTick", VARPissS.ToString());
                }

                if (runsjb == null)
                {
                    // Toast logic, traced: success with ADMmsg gives "started". Every other case
                    // takes the else branch, where only ADMmsg true shows "could not start"; with
                    // ADMmsg false no toast appears.
                    if ((WJjobScheduler.Schedule(WJjobInfo) == JobScheduler.ResultSuccess) & ADMmsg == true)
                    {
                        if (ADMmsg == true)
                        {
                            try { Toast.MakeText(this, "WebPushJob im Scheduler gestartet.", ToastLength.Long).Show(); } catch { }
                        }
                    }
                    else
                    {
                        if (ADMmsg == true)
                        {
                            try { Toast.MakeText(this, "WebPushJob konnte nicht gestartet werden.", ToastLength.Long).Show(); } catch { }
                        }
                    }
                }
                else
                {
                    if (ADMmsg == true)
                    {
                        try
                        {
                            Toast.MakeText(this, "WebPushJob läuft bereits.", ToastLength.Long).Show();
                        }
                        catch { }
                    }
                }
            }
            catch (System.Exception e)
            {
                Android.Util.Log.Info("MainActivity Start-Job - WebJob", e.ToString());
            }

            try
            {
                // Same pattern as the web job, with its own job id and a 30 s minimum latency.
                Java.Lang.Class javaclass = Java.Lang.Class.FromType(typeof(AlvaVel.Services.ServiceJob));
                ComponentName serviceComponent = new ComponentName(this, javaclass);
                JobInfo.Builder builder = new JobInfo.Builder(376768, serviceComponent);
                builder.SetPersisted(true);
                builder.SetBackoffCriteria(30000, BackoffPolicy.Linear);
                builder.SetMinimumLatency(30000); // start in 30 seconds of sending webrequest to server
                builder.SetOverrideDeadline(900000); // max delay is 15 minutes

                JobInfo WJjobInfo = builder.Build();
                JobScheduler WJjobScheduler = (JobScheduler)GetSystemService(Context.JobSchedulerService);

                JobInfo runsjb;
                if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                {
                    runsjb = WJjobScheduler.GetPendingJob(376768);
                }
                else { runsjb = null; }

                if (runsjb == null)
                {

                    if ((WJjobScheduler.Schedule(WJjobInfo) == JobScheduler.ResultSuccess) & ADMmsg == true)
                    {
                        if (ADMmsg == true)
                        {
                            try { Toast.MakeText(this, "ServiceJob im Scheduler gestartet.", ToastLength.Long).Show(); } catch { }
                        }
                    }
                    else
                    {
                        if (ADMmsg == true)
                        {
                            try { Toast.MakeText(this, "ServiceJob konnte nicht gestartet werden.", ToastLength.Long).Show(); } catch { }
                        }
                    }

                }
                else
                {
                    if (ADMmsg == true)
                    {
                        try { Toast.MakeText(this, "ServiceJob läuft bereits.", ToastLength.Long).Show(); } catch { }
                    }
                }


            }
            catch (System.Exception e)
            {
                Android.Util.Log.Info("MainActivity Start-Job - ServiceJob", e.ToString());
            }

        }

        /// <summary>
        /// Confirming the location notice turns off tracking, geofence and the geo license in the
        /// stored settings.
        /// </summary>
        private async void Okay_Location(object sender, DialogClickEventArgs e)
        {
            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();

            await _Utils.Vsaveset("TrackingOn", "0");
            await _Utils.Vsaveset("GeoFenceAktiv", "0");
            await _Utils.Vsaveset("GeoLicenseAktiv", "0");
        }

        /// <summary>
        /// Accepting stores AGB "1", which also keeps the consent dialog from showing on later
        /// starts, and starts the services at once.
        /// </summary>
        private async void AGB_True(object sender, DialogClickEventArgs e)
        {

            AGBAccept = true;

            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();
            await _Utils.Vsaveset("AGB", "1");

            StartAllServices();
        }

        /// <summary>
        /// Declining stores AGB "0", so the dialog returns on the next start. It speaks and shows a
        /// notice, waits 5 s and ends the process.
        /// </summary>
        private async void AGB_False(object sender, DialogClickEventArgs e)
        {
            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();

            await _Utils.Vsaveset("AGB", "0");
            // Cancel Button Clicked
            Resources res = this.Resources;

            string WakeUpMessage = res.GetString(Resource.String.UHIAppBlueprint);

            AlvaVel.Common.TextToSpeechImplementation Speach = new AlvaVel.Common.TextToSpeechImplementation();
            Speach.Speak(this, WakeUpMessage);

            Progressbar.Visibility = ViewStates.Visible;

            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
            builder.SetTitle(res.GetString(Resource.String.UHIHWarnung));
            builder.SetMessage(res.GetString(Resource.String.UHIAppBlueprintHinweis));
            builder.SetCancelable(false);
            AGBdialog = builder.Create();
            // The builder shows a second dialog; the one kept in AGBdialog is a separate instance,
            // and that is the one dismissed below.
            builder.Show();

            await Task.Delay(5000);
            AGBdialog.Dismiss();

            Progressbar.Visibility = ViewStates.Invisible;
            System.Environment.Exit(0);
        }



        /// <summary>
        /// Stores the current version so the new-version dialog does not return, and turns RSSView
        /// speech back on.
        /// </summary>
        private async void AVR_True(object sender, DialogClickEventArgs e)
        {
            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();

            await _Utils.Vsaveset("AppVersion", VariablenPublic.AppVersion);
            RSSView.MainSpeachOn = true;

        }

        /// <summary>
        /// Stores HWSMSSAssistRun again; OnCreate already stored it before showing the dialog.
        /// </summary>
        private async void OK_True(object sender, DialogClickEventArgs e)
        {
            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();

            await _Utils.Vsaveset("HWSMSSAssistRun", "1");
        }

        /// <summary>
        /// Clears the stored hint so it is shown once.
        /// </summary>
        private async void IHI_True(object sender, DialogClickEventArgs e)
        {
            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();

            await _Utils.Vsaveset("Hinweis", "");
        }

        /// <summary>
        /// Releases the info flow's wait loop.
        /// </summary>
        private async void BIHI_True(object sender, DialogClickEventArgs e)
        {
            PressedOkay = true;
        }

        /// <summary>
        /// First assistant step. With HardwareSMSR on, the next dialog leads to SMS_True; otherwise
        /// it leads straight to Rec_True. Declining at any step goes to SUW_False, which ends the
        /// assistant.
        /// </summary>
        private void SUW_True(object sender, DialogClickEventArgs e)
        {
            TextToSpeechImplementation Speach = new TextToSpeechImplementation();
            Resources res = this.Resources;

            string Hwsmsmsg = "";
            string Hwsmsmsgalert = "";
            string Hwsmsmsgspeach = "";

            Hwsmsmsg = res.GetString(Resource.String.UHInotificationPermissionST);
            Hwsmsmsgalert = res.GetString(Resource.String.UHInotificationPermission);
            Hwsmsmsgspeach = res.GetString(Resource.String.UHInotificationPermission);

            if (HardwareSMSR == true)
            {

                new AndroidX.AppCompat.App.AlertDialog.Builder(this)
               .SetPositiveButton(res.GetString(Resource.String.UHIAllow), SMS_True)
               .SetNegativeButton(res.GetString(Resource.String.UHIDecline), SUW_False)
               .SetMessage(Hwsmsmsgalert)
               .SetTitle(Hwsmsmsg)
               .Show();

                if (SpeachOn)
                {
                    Speach.Speak(this, Hwsmsmsgspeach);

                }
            }
            else
            {
                new AndroidX.AppCompat.App.AlertDialog.Builder(this)
               .SetPositiveButton(res.GetString(Resource.String.UHIAllow), Rec_True)
               .SetNegativeButton(res.GetString(Resource.String.UHIDecline), SUW_False)
               .SetMessage(Hwsmsmsgalert)
               .SetTitle(Hwsmsmsg)
               .Show();


                if (SpeachOn)
                {
                    Speach.Speak(this, Hwsmsmsgspeach);

                }

            }

        }

        /// <summary>
        /// Requests SendSms when it is missing, then shows the next dialog, which leads to
        /// Rec_True.
        /// </summary>
        private void SMS_True(object sender, DialogClickEventArgs e)
        {
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.SendSms) != (int)global::Android.Content.PM.Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.SendSms }, 1);
            }
            TextToSpeechImplementation Speach = new TextToSpeechImplementation();
            Resources res = this.Resources;

            string Hwsmsmsg = "";
            string Hwsmsgun = "";
            string Hwsmsgunspeach = "";

            Hwsmsmsg = res.GetString(Resource.String.UHInotificationPCallST);
            Hwsmsgun = res.GetString(Resource.String.UHInotificationPCall);
            Hwsmsgunspeach = res.GetString(Resource.String.UHInotificationPCall);


            new AndroidX.AppCompat.App.AlertDialog.Builder(this)
           .SetPositiveButton(res.GetString(Resource.String.UHIAllow), Rec_True)
           .SetNegativeButton(res.GetString(Resource.String.UHIDecline), SUW_False)
           .SetMessage(Hwsmsgun)
           .SetTitle(Hwsmsmsg)
           .Show();

            if (SpeachOn)
            {
                Speach.Speak(this, Hwsmsgunspeach);

            }
        }

        /// <summary>
        /// With HardwareSMSR on, ReceiveSms is requested and SMSReceiverStarted marks that the
        /// result callback should register the receiver; otherwise SendSms is requested. Either way
        /// the last dialog leads to GSET_True.
        /// </summary>
        private void Rec_True(object sender, DialogClickEventArgs e)
        {

            if (HardwareSMSR == true)
            {
                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReceiveSms) != (int)global::Android.Content.PM.Permission.Granted)
                {
                    SMSReceiverStarted = true;
                    ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.ReceiveSms }, 1);
                }
            }
            else
            {
                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.SendSms) != (int)global::Android.Content.PM.Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.SendSms }, 1);
                }
            }

            TextToSpeechImplementation Speach = new TextToSpeechImplementation();
            Resources res = this.Resources;

            string Hwsmsmsg = "";
            string Hwsmsgg = "";
            string Hwsmsggspeach = "";

            Hwsmsmsg = res.GetString(Resource.String.UHInotificationPGST);
            Hwsmsgg = res.GetString(Resource.String.UHInotificationPG);
            Hwsmsggspeach = res.GetString(Resource.String.UHInotificationPG);
            new AndroidX.AppCompat.App.AlertDialog.Builder(this)
           .SetPositiveButton(res.GetString(Resource.String.UHIAllow), GSET_True)
           .SetNegativeButton(res.GetString(Resource.String.UHIDecline), SUW_False)
           .SetMessage(Hwsmsgg)
           .SetTitle(Hwsmsmsg)
           .Show();

            if (SpeachOn)
            {
                Speach.Speak(this, Hwsmsggspeach);
            }
        }

        /// <summary>
        /// Last assistant step: opens SettingGeo and stores AssistRun "1" so the assistant does not
        /// return.
        /// </summary>
        private async void GSET_True(object sender, DialogClickEventArgs e)
        {

            Intent settingsIntent = new Intent(this, typeof(AlvaVel.Common.SettingGeo));
            this.StartActivity(settingsIntent);

            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();
            await _Utils.Vsaveset("AssistRun", "1");
        }

        /// <summary>
        /// Declining stores AssistRun "1" as well, which ends the assistant for good.
        /// </summary>
        private async void SUW_False(object sender, DialogClickEventArgs e)
        {
            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();

            await _Utils.Vsaveset("AssistRun", "1");
        }

        /// <summary>
        /// Every request in this class uses code 1, so this callback checks the live ReceiveSms
        /// grant in place of the result arrays. The SMS receiver is registered only after Rec_True
        /// asked for it, while SMSReceiver "1" is stored on each call that finds the grant.
        /// </summary>
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReceiveSms) == (int)global::Android.Content.PM.Permission.Granted)
            {

                AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();

                if (SMSReceiverStarted == true)
                {
                    try
                    {
                        IntentFilter IfFilter = new IntentFilter();

                        // Class to manage Incoming sms
                        AlvaVel.Services.SMSBroadcastReceiver br = new AlvaVel.Services.SMSBroadcastReceiver();

                        try
                        {
                            // Unregistering a new instance throws; the catch lets it continue to
                            // registration.
                            UnregisterReceiver(br);
                        }
                        catch
                        { }

                        RegisterReceiver(br, new IntentFilter("android.provider.Telephony.SMS_RECEIVED"));
                    }
                    catch
                    {
                    }

                    SMSReceiverStarted = false;

                }

                await _Utils.Vsaveset("SMSReceiver", "1");

            }


        }

        /// <summary>
        /// Runs the alert from the lock-screen button. It starts a countdown in AlertWaiter and
        /// waits for an abort, may place a voice call, and sends the alert SMS text. With the alert
        /// active it then sends three messages, each retried until it succeeds, and re-enables the
        /// button at the end.
        /// </summary>
        private async void SendSMS_Click(object sender, EventArgs e)
        {

            AlvaVel.Helpers.utilitys _Utils = new AlvaVel.Helpers.utilitys();
            // Resetting StoppResult first keeps an abort from an earlier alert from stopping this
            // one.
            await _Utils.Vsaveset("StoppResult", "0");

            var AppSecF = await _Utils.Vretrieveset("AppSec");
            var HAppSec = AppSecF;


            Intent alert = new Intent(Android.App.Application.Context, typeof(AlvaVel.Common.AlertWaiter));
            alert.PutExtra("Timer", HAppSec);
            var ALIntReady = AppSecF;

            // Countdown, traced: AppSec "3" gives 3 × 10 + 40 = 70 passes of at least 100 ms,
            // about 7 s plus the read time. A null AppSec converts to 0, giving 40 passes. A value
            // that is not a number throws here, before the countdown starts.
            int NTime = Convert.ToInt32(ALIntReady) * 10;

            int ALSecondsS = NTime + 40;
            int ALSeconds = ALSecondsS;

            alert.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
            Android.App.Application.Context.StartActivity(alert);

            Resources res = Android.App.Application.Context.Resources;

            // Wait until the user aborts or the time is over
            bool ALWaitBreak = false;
            bool ALWaitCusto = false;

            var XCounter = 0;

            // Polls StoppResult, which AlertWaiter sets to "1" on abort; an abort returns without
            // sending anything.
            do
            {
                var AlertsCheckD = await _Utils.Vretrieveset("StoppResult");
                if (AlertsCheckD != null)
                {
                    if (AlertsCheckD.Contains("1"))
                    {
                        ALWaitCusto = true;
                        ALWaitBreak = true;
                    }
                }

                await Task.Delay(100);

                XCounter++;
                if (XCounter > ALSeconds) { ALWaitBreak = true; }
            }
            while (ALWaitBreak == false);

            if (ALWaitCusto == true) { return; }
            // Here is the SMS send continue after successfull user abort check

            // Get Phone Number for Voice Calll
            bool VoiceEnabled = false;
            string VoiceNumber = "";
            var AVoiceEbabled = await _Utils.Vretrieveset("VoiceALPage");
            if (AVoiceEbabled != null)
            {
                VoiceNumber = AVoiceEbabled.ToString();
            }

            var AtoggleEnablees = await _Utils.Vretrieveset("toggleVoiceALPage");
            if (AtoggleEnablees != null)
            {
                if (AtoggleEnablees.Contains("1"))
                {
                    VoiceEnabled = true;
                }
            }

            // CALLER
            if (VoiceEnabled == true && VoiceNumber.Length > 1)
            {
                try
                {
                    Intent callIntent = new Intent(Intent.ActionCall);
                    //Set the data for the intent as the phone number.
                    callIntent.SetData(Android.Net.Uri.Parse("tel:" + VoiceNumber));
                    //Initiate the intent.
                    Android.App.Application.Context.StartActivity(callIntent);

                    AudioManager audioManager = (AudioManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.AudioService);

                    audioManager.Mode = Mode.InCall;

                    audioManager.SpeakerphoneOn = true;

                    audioManager.MicrophoneMute = false;

                    await Task.Delay(4000).ConfigureAwait(true);
                    audioManager.Mode = Mode.InCall;
                    if (audioManager.SpeakerphoneOn == false)
                    {
                        audioManager.SpeakerphoneOn = true;
                    }
                }
                catch
                {

                }

            }
            // eo Call

            AlertButton AlertButtonProg = new AlertButton();

            if (SpeachOn)
            {
                AlvaVel.Common.TextToSpeechImplementation Speach = new AlvaVel.Common.TextToSpeechImplementation();
                Speach.Speak(this, res.GetString(Resource.String.SRToastFatalErrorST) + res.GetString(Resource.String.ProceedAlert));
            }

            // The button is disabled and shows the busy image until the end of the method.
            Button.Enabled = false;
            Button.SetImageResource(Resource.Drawable.buttonnotactionenabled);

            BW0AzureServices _Azure = new BW0AzureServices();

            double myAltitude = 0;
            double myLalitude = 0;
            double myLongitude = 0;

            await _Utils.ReadAlertParameters();

            try
            {
                fusedLocationProviderClient = Android.Gms.Location.LocationServices.GetFusedLocationProviderClient(this);

                // Uses the last known position; without one, latitude, longitude and altitude stay
                // 0.
                Android.Locations.Location FLocation = await fusedLocationProviderClient.GetLastLocationAsync();

                try { Toast.MakeText(this, res.GetString(Resource.String.ErrorAlertLocation), ToastLength.Short).Show(); } catch { }
                if (FLocation != null)
                {
                    myAltitude = FLocation.Altitude;
                    myLalitude = FLocation.Latitude;
                    myLongitude = FLocation.Longitude;
                }
                else
                {
                    myAltitude = 0;
                    myLalitude = 0;
                    myLongitude = 0;
                }
            }
            catch { }

            string DeviceID = VariablenPublic.DeviceHardwareID;
            string GeoSearchMe = VariablenPublic.GeoSearchMe;
            string GeoMSGID = "";
            string Entfernung = "0";

            var GeoMSGIDc = await _Utils.Vretrieveset("GeoMSGID");
            if (GeoMSGIDc != null)
            {
                GeoMSGID = GeoMSGIDc.ToString();
            }

            var Entfernungc = await _Utils.Vretrieveset("Entfernung");
            if (Entfernungc != null)
            {
                Entfernung = Entfernungc.ToString();
            }

            var DeviceIDC = await _Utils.Vretrieveset("DeviceID");
            if (DeviceIDC != null)
            {
                DeviceID = DeviceIDC.ToString();
            }
            else
            {
                DeviceID = "0";
            }

            var GeoSearchMeCheck = await _Utils.Vretrieveset("GeoSearchMe");
            if (GeoSearchMeCheck != null)
            {
                GeoSearchMe = GeoSearchMeCheck.ToString();
            }
            else
            {
                GeoSearchMe = "0";
            }

            await _Utils.Vretrieveset("DualSIM");

            // Without an active alert no SMS is sent. With one, the SMS text gets the position as
            // labelled lines plus a "lat:lon" line when position sending is on, and the device id
            // when id sending is on.
            if (VariablenPublic.AlertActive == false)
            {
                try { Toast.MakeText(this, res.GetString(Resource.String.SRToastFatalErrorNoActST), ToastLength.Long).Show(); } catch { }
                if (SpeachOn)
                {
                    AlvaVel.Common.TextToSpeechImplementation Speach = new AlvaVel.Common.TextToSpeechImplementation();
                    Speach.Speak(this, res.GetString(Resource.String.SRToastFatalErrorNoActST));
                }

            }
            else
            {

                var sendSMSText = VariablenPublic.AlertSMSText;
                sendSMSText = sendSMSText + "\r\n";

                if (VariablenPublic.AlertSendPos == true)
                {
                    sendSMSText = sendSMSText + "Lalitude : " + myLalitude.ToString() +
                                  "\r\n" + "Longitude : " + myLongitude.ToString() +
                                  "\r\n" + "Altitude : " + myAltitude.ToString() + "\r\n";
                    sendSMSText = sendSMSText + "\r\n\r\n" + myLalitude.ToString() + ":" + myLongitude.ToString() + "\r\n\r\n";
                }
                if (VariablenPublic.AlertSendID == true)
                {
                    sendSMSText = sendSMSText + "Geräte-ID : " + VariablenPublic.DeviceHardwareID + "\r\n\r\n";
                }
                await AlertButtonProg.SendRegisteredSMS(sendSMSText);
            }

            // Each of the three messages is retried, traced: success sets NCounter to 10 and ends
            // the loop; a failure waits 10 s and counts up, so after ten failures, about 100 s, it
            // gives up with the flag still false.
            if (VariablenPublic.AlertActive)
            {
                bool NAFlag = false;
                bool NPFlag = false;
                bool NFlag = false;
                int NCounter = 0;
                do
                {
                    NAFlag = await _Azure.CreateServiceBusMSG("APOSITION:" + DeviceID + ":" + myLalitude + ":" + myLongitude + ":" + GeoSearchMe, "emergency");

                    if (NAFlag == false && NCounter < 10)
                    {
                        await Task.Delay(10000);
                        NCounter++;
                    }
                    else
                    {
                        NCounter = 10;
                    }
                }
                while (NCounter < 10);

                NCounter = 0;

                await Task.Delay(1000);

                do
                {
                    NPFlag = await _Azure.CreateServiceBusMSG("POSITION:" + DeviceID + ":" + myLalitude + ":" + myLongitude + ":" + GeoSearchMe, "geo1");

                    if (NPFlag == false && NCounter < 10)
                    {
                        await Task.Delay(10000);
                        NCounter++;
                    }
                    else
                    {
                        NCounter = 10;
                    }
                }
                while (NCounter < 10);

                NCounter = 0;
                do
                {

                    NFlag = await _Azure.SendRawNotificationAsync("NOTIFY:" + GeoMSGID + ":ALARM AUSGELÖST ! .." +
                        VariablenPublic.AlertSMSText + ":" + Entfernung + ":" + VariablenPublic.DeviceHardwareID);

                    if (NFlag == false && NCounter < 10)
                    {
                        await Task.Delay(10000);
                        NCounter++;
                    }
                    else
                    {
                        NCounter = 10;
                    }
                }
                while (NCounter < 10);


                try { Toast.MakeText(this, res.GetString(Resource.String.SRToastFatalErrorED), ToastLength.Long).Show(); } catch { }

                // Request Send Permission on Alert to send some Debugging Information
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.SendSms }, 1);



                // When any of the three messages failed, an extra warning toast follows after 3.5
                // s.
                if (NAFlag == false || NPFlag == false || NFlag == false)
                {
                    await Task.Delay(3500);
                    try { Toast.MakeText(this, res.GetString(Resource.String.SRToastFatalErrorCORP), ToastLength.Long).Show(); } catch { }
                }

            }
            else
            {
                try { Toast.MakeText(this, res.GetString(Resource.String.SRToastFatalErrorNoActST), ToastLength.Long).Show(); } catch { }
            }

            Button.Enabled = true;
            Button.SetImageResource(Resource.Drawable.buttonnotaction);

        }

        /// <summary>
        /// Returns true when the package manager knows the package, and false when it throws
        /// NameNotFoundException.
        /// </summary>
        public bool IsAppInstalled(string packageName)
        {
            try
            {
                PackageManager.GetPackageInfo(packageName, PackageInfoFlags.Activities);
                return true;
            }
            catch (PackageManager.NameNotFoundException)
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Links the bound location service to the activity. It must be created with Activity set,
        /// because both callbacks write Service and Bound on that activity. The binder is cast to
        /// LocationUpdate2020Binder, so a binder of another type throws here.
        /// </summary>
        private class CustomServiceConnection : Java.Lang.Object, IServiceConnection
        {
            public MainActivity Activity { get; set; }

            public void OnServiceConnected(ComponentName name, IBinder service)
            {
                AlvaVel.Services.LocationUpdate2020Binder binder = (AlvaVel.Services.LocationUpdate2020Binder)service;
                Activity.Service = binder.GetLocationUpdateService();
                Activity.Bound = true;
            }

            public void OnServiceDisconnected(ComponentName name)
            {
                Activity.Service = null;
                Activity.Bound = false;
            }
        }

    }

}
