/*
 * Drives a settings screen for a Bluetooth alarm device and push-button pairing, keeping every
 * setting as a "1"/"0" or text value in the key/value store behind utilitys.Vretrieveset and
 * Vsaveset. OnCreate picks the theme, finds the views, loads stored values into the switches
 * through SetToggle, waits on location permissions, and only then attaches the click handlers.
 * Each handler writes its key back to the store. The scan and connect flows poll the store once a
 * second for up to about 61 seconds, waiting for values such as BTDeviceName or
 * BTDeviceUserConnect to change. AddFlicButtonV2 creates the shared VariablenPublic.Timer, whose
 * CheckStatus callback refreshes the anti-theft switch, and the lifecycle overrides stop that
 * timer.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Widget;
using AlvaVel.BackHelpers;
using AlvaVel.Common;
using IO.Telrivo.Lib;
using System.Diagnostics;
using AlvaVel.Helpers;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using static Android.Widget.Toast;
using AndroidX.Core.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Views;
using System.Threading.Tasks;
using System.Threading;
using Alvavel.Telrivio.EU.Flic2lib;

namespace AlvaVel.Fragments
{
    [Activity(Label = "@string/app_name", Theme = "@style/Theme.MyTheme", MainLauncher = false)]
    public class BluetoothActivity : Activity
    {
        /// <summary>
        /// Set to this instance in OnCreate, so static code can reach the running screen.
        /// </summary>
        public static Activity CurrActivity { get; set; } = null;
        Context appcontext;
        /// <summary>
        /// These three static properties are filled in by OnActivityResult, so the last result can
        /// be read without a reference to the activity.
        /// </summary>
        public static int requestCode { get; set; } = 0;
        public static Result resultCode { get; set; } = Result.Canceled;
        public static Intent data { get; set; } = null;

        /// <summary>
        /// Loaded from the "BTDeviceName" key by SetToggle, which replaces null or empty with the
        /// marker "***NO DEVICE***". Later checks test Contains on that marker and on "V.ALRT", so
        /// the value is non-null once SetToggle has passed its name step.
        /// </summary>
        public static string BTDeviceName{ get; set; } =null;
        public static string MaxWinkel { get; set; } = "";
        public static string PeakWinkel { get; set; } = "";
        public static string MaxGKraft { get; set; } = "";
        public static string PeakGKraft { get; set; } = "";
        public static string PeakBeschleunigung { get; set; } = "";
        public static string MaxBeschleunigung { get; set; } = "";
        private Alvavel.Telrivio.EU.Flic2lib.Flic2Button button;
        private Alvavel.Telrivio.EU.Flic2lib.Flic2ButtonListener listener;
        private Android.Widget.Switch tglbtnSetting;
        private Button tbDelbtn;
        private Button tbreset;
        private Button tbread;
        private Button tbflicv1;
        private Button tbflicv2;

        TextView Text8;

        TextView Text6;
        private TextView textDevice;

        private Android.Widget.Switch toggleServices;
        private Android.Widget.Switch toggleBound;
        private Android.Widget.Switch tbtheftp;
        private AlertDialog dialog;
        private AlertDialog.Builder Adialog;
        /// <summary>
        /// Static, and shown while a device scan or Flic2 scan is running. It is hidden again by
        /// the scan flows and by the Cancel handler.
        /// </summary>
        public static ProgressBar Progressbar { get; set; }
        public static bool UserCall { get; set; } = false;
        /// <summary>
        /// Set to true when AddFlicButtonV2 starts a Flic2 scan.
        /// </summary>
        public static bool Flic2Scan { get; set; } = false;

        private TextView TextDevice;
        private List<MovingDBB> MovingDBOutput;
        /// <summary>
        /// Lizenz and GeoLizenz become true when their stored values contain "1". They stay false
        /// when the key is missing.
        /// </summary>
        private bool Lizenz;
        private bool GeoLizenz;
        private BluetoothConnectionHandler _connectionHandler;
        private bool BTDeviceActive;
        private bool UserConnect;
        /// <summary>
        /// Speech-output flag read from "SpeachOn". A missing key is written as "1", so speech is
        /// on by default.
        /// </summary>
        private bool SpeachOn;
        /// <summary>
        /// Tracks whether this instance started a Flic2 scan, so a second click stops the running
        /// scan before starting a new one.
        /// </summary>
        private bool isScanning;
        public bool DebugSwitch;
        /// <summary>
        /// Not assigned anywhere in this class.
        /// </summary>
        private double _currentCheckPosition;

        public override void OnBackPressed()
        {
            // Every lifecycle exit below repeats the same timer shutdown. Change(0, 0) makes the
            // callback fire once at once with no repeat, and Dispose then releases the timer. The
            // disposed timer stays in VariablenPublic.Timer, so a later call through here hits
            // ObjectDisposedException on Change, and the empty catch swallows it.
            base.OnBackPressed();
            try
            {
                if (VariablenPublic.Timer != null)
                {
                    VariablenPublic.Timer.Change(0, 0);
                    VariablenPublic.Timer.Dispose();
                }
            }
            catch
            {

            }
        }

        //On Destroy 
        public override void OnDetachedFromWindow()
        {
            // Same shutdown as OnBackPressed, run when the window is detached.
            base.OnDetachedFromWindow();
            try
            {
                if (VariablenPublic.Timer != null)
                {
                    VariablenPublic.Timer.Change(0, 0);
                    VariablenPublic.Timer.Dispose();
                }
            }
            catch
            {

            }
        }
        protected override void OnDestroy()
        {
            // Same shutdown, run on destroy. It also covers the case where the screen is torn down
            // without going back.
            base.OnDestroy();
            try
            {
                if (VariablenPublic.Timer != null)
                {
                    VariablenPublic.Timer.Change(0, 0);
                    VariablenPublic.Timer.Dispose();
                }
            }
            catch
            {

            }
        }
        //On Pause
        protected override void OnPause()
        {
            // Same shutdown, run on pause. The CheckStatus polling therefore stops as soon as the
            // screen leaves the foreground and does not resume on return.
            base.OnPause();
            try
            {
                if (VariablenPublic.Timer != null)
                {
                    VariablenPublic.Timer.Change(0, 0);
                    VariablenPublic.Timer.Dispose();
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// OnCreate is async void, so the activity starts before these awaits finish. The theme is
        /// chosen, and the layout is set only after the stored dark-mode value has been read. Click
        /// handlers are attached only at the end, after the permission wait.
        /// </summary>
        protected override async void OnCreate (Bundle savedInstanceState) {
            base.OnCreate (savedInstanceState);

            utilitys _utility = new utilitys ();
            Android.Content.Res.Resources res = Resources;
            appcontext = this;
            CurrActivity = this;

            bool DarkModeEnabled = false;

            // A stored value counts as enabled if it contains "1" anywhere. This substring rule is
            // used for every flag in this class.
            var DarkModex = await _utility.Vretrieveset ("DarkModeEnabled");
            if ((DarkModex != null) &&(DarkModex.Contains ("1"))) {
                DarkModeEnabled = true;
            }
           
                var activity = this;
                // The theme is switched only on API 29 or later with the setting on. UiMode must
                // equal exactly NightYes | TypeNormal to pick dark, so any other UI type bit falls
                // through to light. SetTheme runs before SetContentView so the layout inflates
                // with the chosen theme.
                if (DarkModeEnabled&& ((int)Build.VERSION.SdkInt >= 29)) {
                    var darkRm = Resources?.Configuration?.UiMode;
                    if (darkRm == (UiMode.NightYes | UiMode.TypeNormal)) {
                        activity.SetTheme (Resource.Style.CustomTheme_Dark);
                    }
                    else {
                        activity.SetTheme (Resource.Style.CustomTheme_Light);
                    }
                }


            // Set our view from the layout resource
            SetContentView(Resource.Layout.activity_bluetooth);
           

            tglbtnSetting = FindViewById<Android.Widget.Switch>(Resource.Id.toggleButton);
            tbDelbtn = FindViewById<Button>(Resource.Id.tgbtnDelDevice);
            tbread = FindViewById<Button>(Resource.Id.tgbtnSearchDevice);
            tbreset = FindViewById<Button>(Resource.Id.tgbtnResetDevice);
            tbflicv1 = FindViewById<Button>(Resource.Id.tgbtnFlicButton);
            tbflicv2 = FindViewById<Button>(Resource.Id.tgbtnFlicButtonv2);
            tbtheftp = FindViewById<Android.Widget.Switch>(Resource.Id.togglebttheft);


            Text8 = FindViewById<TextView>(Resource.Id.textBtnSearch);
            Text6 = FindViewById<TextView>(Resource.Id.textDel);

            toggleServices = FindViewById<Android.Widget.Switch>(Resource.Id.toggleServices);
            toggleBound = FindViewById<Android.Widget.Switch>(Resource.Id.toggleBound);
            TextDevice = FindViewById<TextView>(Resource.Id.txtdevice);
            // Search and delete start disabled, and SetToggle decides later whether to enable
            // them.
            tbread.Enabled = false;
            tbDelbtn.Enabled = false;

            Progressbar = FindViewById<ProgressBar>(Resource.Id.progressbarDB);
            Progressbar.Visibility = ViewStates.Invisible;
            // SpeachOn is read here and again in SetToggle. On a missing key, both places write
            // "1".
            var speach = await _utility.Vretrieveset("SpeachOn");
            if (speach != null)
            {
                if (speach.Contains("1"))
                    SpeachOn = true;
            }
            else
            {
                await _utility.Vsaveset("SpeachOn", "1");
                SpeachOn = true;
            }

            var getlizenz = await _utility.Vretrieveset("LizenzStatus");
            
            if (getlizenz != null)
            {
                if (((object)getlizenz).ToString().Contains("1"))
                {
                    Lizenz = true;
                }
            }
            var getlgeozenz = await _utility.Vretrieveset("GeoLicenseAktiv");
          
            if (getlgeozenz != null)
            {
                if (getlgeozenz.Contains("1"))
                {
                    GeoLizenz = true;
                }
            }
            var dbugS = await _utility.Vretrieveset("DebugSwitch");
            if (dbugS != null)
            {
                dbugS.Contains("1");
            }
            // SetToggle is async void and not awaited, so it fills in the switches while OnCreate
            // goes on to the permission checks. It sets Checked in code, which does not raise
            // Click, so loading does not write the values back.
            SetToggle();
            bool isGrantedFL = false;
            // Permission check for Application Self Permission .
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation) != Permission.Granted)
            {
                UserNotice dialogL = new UserNotice();
                dialogL.DialogMessageLocation(this);
            }
            else
            {
                isGrantedFL = true;
            }
            // On Android 10 (Q) and later with fine location already granted, a second notice asks
            // for background location.
            if (isGrantedFL&&((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q))
            {
                UserNotice dialog = new UserNotice();
                dialog.DialogMessageBackgroundLocation(this);
            }
            int CounterW = 0;
            bool SleepWait = false;
            bool Permissionfail = true;
            // The loop does not leave early when permission is granted. It always runs 11
            // one-second rounds, because CounterW must reach 11. Permissionfail stays true only if
            // no round saw background location granted.
            if ((ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation) == Permission.Granted) && ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q))
            {
                do
                {
                    await Task.Delay(1000);
                    CounterW++;
                    if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessBackgroundLocation) == Permission.Granted)
                    {
                        Permissionfail = false;
                    }
                    if (CounterW == 11)
                    {
                        SleepWait = true;
                    }
                } while (!SleepWait);

                // If the permission is still missing, an explanation dialog is shown. Its OK
                // button finishes the activity, and otherwise Finish runs anyway after 10 seconds.
                if (Permissionfail)
                {
                    try
                    {
                        var bAdialog = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
                        bAdialog.SetCancelable(true)
                    .SetPositiveButton(Resource.String.Dstring23, Press_OK_BS)
                    .SetMessage(Resource.String.customlong_500)
                    .SetTitle(Resource.String.customshort_18);
                        bAdialog.Show();
                        await Task.Delay(10000);
                        Finish();
                    }
                    catch
                    {
                    }
                }
            }
            // Click fires after the switch has flipped, so Checked already holds the new state the
            // user chose.
            tbtheftp.Click += (o, e) =>
            {
                if (tbtheftp.Checked)
                {
                    AntiTheftOn();
                }
                else
                {
                    AntiTheftOff();
                }
            };
            tglbtnSetting.Click += (o, e) =>
            {
                if (tglbtnSetting.Checked)
                    SaveToggleOn();
                else
                {
                    SaveToggleOff();
                }
            };
            toggleBound.Click += (o, e) =>
            {
                if (toggleBound.Checked)
                    SaveToggleBoundOn();
                else
                {
                    SaveToggleBoundOff();
                }
            };
            toggleServices.Click += (o, e) =>
            {
                if (toggleServices.Checked)
                    SaveToggleServicesOn();
                else
                {
                    SaveToggleServicesOff();
                }
            };

            // These handlers become active only after the permission wait. Before that, on Android
            // 10+ with fine location granted, taps do nothing.
            tbread.Click += ScanDevices;
            tbDelbtn.Click += DelDevice;
            tbreset.Click += DeviceReset;
            tbflicv1.Click += AddFlicButtonV1;
            tbflicv2.Click += AddFlicButtonV2;
            // This check uses MainActivity.SpeachOn, not this screen's SpeachOn field.
            if (MainActivity.SpeachOn)
            {
                var doit = new TextToSpeechImplementation();
                doit.Speak(this, res.GetString(Resource.String.Menu_C_10));
            }
            string sa = res.GetString(Resource.String.Menu_C_11);
            string sb = res.GetString(Resource.String.Menu_C_9);
            try
            {
                // The info dialog cannot be cancelled by tapping outside it. Its OK handler
                // BIHI_True has an empty body, so the button only closes the dialog.
                var bIAdialog = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
                bIAdialog
                    .SetPositiveButton(res.GetString(Resource.String.Dstring23), BIHI_True)
                    .SetMessage(sa)
                    .SetCancelable(false)
                    .SetTitle(sb);
                //Show the dialog to the user.
                bIAdialog.Show();
            }
            catch
            {

            }
        }

        //Anti Theft Service Off
        private async void AntiTheftOff()
        {
            // Writes "0" under "BTAntiTheftService", the key SetToggle reads to decide whether the
            // anti-theft switch starts checked.
            utilitys utility = new utilitys();
            
                await utility.Vsaveset("BTAntiTheftService","0");
            
        }

        //Anti Theft Service On
        private async void AntiTheftOn()
        {
            // Writes "1" under "BTAntiTheftService". SetToggle shows the switch checked only if a
            // Flic2 button is also registered.
            utilitys utility = new utilitys();

            await utility.Vsaveset("BTAntiTheftService", "1");

        }
        /// <summary>
        /// OK handler of the missing-permission dialog. It closes the screen, the same action the
        /// 10-second fallback in OnCreate takes.
        /// </summary>
        private void Press_OK_BS(object sender, DialogClickEventArgs e)
        {
            try
            {
                this.Finish();
            }
            catch (System.Exception i)
            {

            }
        }
        private async void BIHI_True(object sender, DialogClickEventArgs e)
        {

        }
        /// <summary>
        /// Registers credentials with the V1 FlicManager, then requests the manager with a
        /// FlicManagerInitializedCallback. A FlicAppNotInstalledException shows a toast in either
        /// step. Other exceptions are swallowed in the first step but leave the click handler in
        /// the second.
        /// </summary>
        private void AddFlicButtonV1(object sender, EventArgs e)
        {
            Android.Content.Res.Resources Eres = Android.App.Application.Context.Resources;


            try
            {
                FlicManager.SetAppCredentials("YOUR_FLIC_APP_ID", "YOUR_FLIC_APP_SECRET", "EUS-Notfall");
            }
            catch (FlicAppNotInstalledException err)
            {
                Toast.MakeText(Android.App.Application.Context, Eres.GetString(Resource.String.Toast_Bt2_3), Android.Widget.ToastLength.Long).Show();
            }
            catch (System.Exception epo)
            {

            }

            try
            {
                FlicManager.GetInstance(Android.App.Application.Context, new FlicManagerInitializedCallback());
            }
            catch (FlicAppNotInstalledException err)
            {
                Toast.MakeText(Android.App.Application.Context, Eres.GetString(Resource.String.Toast_Bt2_3), Android.Widget.ToastLength.Long).Show();
            }

        }

        /// <summary>
        /// Starts the shared timer: CheckStatus first runs 2 seconds later and then every 10
        /// seconds, with this activity as its state object. The Flic2 scan starts only when the
        /// system Bluetooth adapter is present and enabled.
        /// </summary>
        private async void AddFlicButtonV2(object sender, EventArgs e)
        {
            bool scanning = false;
            Android.Content.Res.Resources Eres = Android.App.Application.Context.Resources;
            VariablenPublic.Timer = new Timer(CheckStatus, this, 2000, 10000);

            try
            {
                // If the adapter lookup throws, for example because there is no adapter, scanning
                // stays false and the "Bluetooth off" toast below is shown.
                var adapter = ((BluetoothManager)Android.App.Application.Context.GetSystemService(Context.BluetoothService)).Adapter;
                if (adapter.IsEnabled)
                {
                    scanning = true;
                }
            }
            catch (System.Exception eu)
            {

            }
            if (scanning)
            {

            Progressbar.Visibility = ViewStates.Visible;
            Flic2Scan = true;
            // The manager is given a handler on the main looper, so its callbacks arrive on the UI
            // thread.
            Flic2Manager manager = Flic2Manager.InitAndGetInstance(this, new Android.OS.Handler(Looper.MainLooper));
            // If an earlier click on this instance started a scan, it is stopped first, so only
            // one scan runs with a fresh listener.
            if (isScanning)
            {
                Flic2Manager.Instance.StopScan();
                this.isScanning = false;
            }

            Flic2Manager.Instance.StartScan(new Fil2ScnListner());
            this.isScanning = true;

            // Every button the manager already knows is connected and given a listener, separately
            // from the new scan.
            foreach (Flic2Button button in manager.Buttons)
            {
                button.Connect();
                listenToButtonWithToast(button);
            }
            }
            else
            {
                Toast.MakeText(Android.App.Application.Context, Eres.GetString(Resource.String.Toast_Bt2_4), Android.Widget.ToastLength.Long).Show();
            }
        }
    
    /// <summary>
    /// Attaches a new Flic2BtnLstn to the button. Calling it again on the same button adds another
    /// listener.
    /// </summary>
    public void listenToButtonWithToast(Flic2Button button)
    {
        button.AddListener(new Flic2BtnLstn());
    }

    //V1 LIBRARY
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // The base implementation is not called. The result is only copied into the static
            // properties before the V1 manager is requested with a FlicManagerCallback.
            BluetoothActivity.resultCode = resultCode;
            BluetoothActivity.requestCode = requestCode;
            BluetoothActivity.data = data;

            var manager = FlicManager.GetInstance(this, new FlicManagerCallback());
        }

        //Check Flic Settings
        public async void CheckStatus(object state )
        { 
            utilitys _utility = new utilitys();

            bool Flic2Registered = false;

            var Flic2V = await _utility.Vretrieveset("Flic2Button");
            if (Flic2V != null)
            {
                if (Flic2V.Length > 6)
                {
                    Flic2Registered = true;
                }
            }

            RunOnUiThread(() =>
            {
                if (Flic2Registered)

                {
                    tbtheftp.Enabled = true;
                }
                else
                {
                    tbtheftp.Enabled = false;
                }
            });
        }
        /// <summary>
        /// Asks for confirmation before a device reset. The dialog is kept in the dialog field so
        /// Reset_Cancel and Reset_Process can dismiss it.
        /// </summary>
        private void DeviceReset(object sender, EventArgs e)
        {
            Android.Content.Res.Resources res = this.Resources;
            String CancelT = "";
            String CancelR = "";
            string stry = res.GetString(Resource.String.Agency_n);
            CancelT = res.GetString(Resource.String.Reset_trgt);
            CancelR = res.GetString(Resource.String.Reset_WT);
            Adialog = new Android.App.AlertDialog.Builder(this);
            Adialog.SetNegativeButton(stry, Reset_Cancel)
          .SetPositiveButton(res.GetString(Resource.String.Dstring23), Reset_Process)
          .SetMessage(CancelR)
          .SetTitle(CancelT)
          .SetCancelable(false);
            dialog = Adialog.Create();
            dialog.Show();
        }

        public async void Reset_Cancel(object sender, DialogClickEventArgs e)
        {
            dialog.Dismiss();
        }

        /// <summary>
        /// Sets the stored "BTReset" flag to "1". The write is not awaited, so the handler returns
        /// before the store write finishes.
        /// </summary>
        public void Reset_Process(object sender, DialogClickEventArgs e)
        {
            dialog.Dismiss();
            utilitys _utils = new utilitys();
            _utils.Vsaveset("BTReset", "1");
        }
        /// <summary>
        /// "BTRStatus" backs the services switch. SetToggle shows it checked when the value
        /// contains "1".
        /// </summary>
        public async void SaveToggleServicesOn()
        {
            utilitys _utils = new utilitys();

            await _utils.Vsaveset("BTRStatus", "1");
        }
        public async void SaveToggleServicesOff()
        {
            utilitys _utils = new utilitys();

            await _utils.Vsaveset("BTRStatus", "0"); ;

        }
        /// <summary>
        /// "BTStartup" backs the bound switch, which SetToggle restores from the same key.
        /// </summary>
        public async void SaveToggleBoundOn()
        {
            utilitys _utils = new utilitys();

            await _utils.Vsaveset("BTStartup", "1");
            
        }
        public async void SaveToggleBoundOff()
        {
            utilitys _utils = new utilitys();

            await _utils.Vsaveset("BTStartup", "0");

        }


        /// <summary>
        /// Deletes the paired device, swallowing any error, then clears "BTDeviceName" anyway.
        /// Search is enabled and delete disabled, so the next action is a new scan.
        /// </summary>
        private async void DelDevice(object sender, EventArgs e)
        {
            utilitys _utils = new utilitys();
            BlueToothDeviceManager BTDevice = new BlueToothDeviceManager();
            try
            {
                BTDevice.DelDevice();
            }
            catch
            {

            }
            await _utils.Vsaveset("BTDeviceName", null);
            tbread.Enabled = true;
            tbDelbtn.Enabled = false;
            BTDevice.StopScan();
        }
    
        /// <summary>
        /// Opens a cancelable-by-button countdown dialog and starts a device scan. It then polls
        /// "BTDeviceName" once a second. Any non-null value without the "***NO DEVICE***" marker
        /// counts as a found device.
        /// </summary>
        private async void ScanDevices(object sender, EventArgs e)
        {
            utilitys _utils = new utilitys();
            // Stores the connection handler from the BluetoothClient singleton in the field. This
            // method does not use it further.
            this._connectionHandler = BluetoothClient.Instance.ConnectionHandler;
            BlueToothDeviceManager BTDevice = new BlueToothDeviceManager();

            Progressbar.Visibility = ViewStates.Visible;
            Android.Content.Res.Resources res = this.Resources;
            String Hinweis = res.GetString(Resource.String.BTDevice_1);
            String Text = res.GetString(Resource.String.BTDevice_2);
            string SOK = res.GetString(Resource.String.Dstring23);

            string SCancel = res.GetString(Resource.String.Agency_n);
            Adialog = new Android.App.AlertDialog.Builder(this);
            Adialog.SetNegativeButton(SCancel, IHI_False)
          .SetMessage(Text)
          .SetTitle(Hinweis)
          .SetCancelable(false);
            dialog = Adialog.Create();
            dialog.Show();

            BTDevice.StartScan();
            

            int cc = 0;
            int cy = 60;
            bool SleepWait = false;
            bool DeviceFound = false;

            // Each round waits 1 second, shows cy, and then reads the store. cy shows 60 in round
            // 1 and 0 in round 61. After round 61, cc is 61 > 60 and the loop ends, so the wait is
            // about 61 seconds.
            do
            {
                await Task.Delay(1000);
                try
                {
                    // SetMessage can fail once the dialog is dismissed, for example after Cancel,
                    // so each update is wrapped in try.
                    dialog.SetMessage(res.GetString(Resource.String.BTDevice_4)+" " + cy.ToString()+" "+res.GetString(Resource.String.misc_12)+".");
                }
                catch
                {

                }
                var bTDeviceName = await _utils.Vretrieveset("BTDeviceName");
                if (bTDeviceName != null)
                {
                    // The marker value written by SetToggle and similar code means nothing was
                    // found yet, so polling continues.
                    if (bTDeviceName.Contains("***NO DEVICE***"))
                    {
                        //nothing
                    }
                    else
                    {
                        DeviceFound = true;
                        try
                        {
                            dialog.Dismiss();
                        }
                        catch
                        {

                        }
                        // The countdown dialog is replaced by one with an OK button wired to
                        // IHI_True. The dialog field now points to it, so the Cancel and OK
                        // handlers close the right dialog.
                        Adialog = new Android.App.AlertDialog.Builder(this);
                        Adialog.SetNegativeButton(SCancel, IHI_False)
                            .SetMessage(Text)
                            .SetTitle(Hinweis)
                            .SetPositiveButton(SOK, IHI_True)
                            .SetCancelable(false);
                        dialog = Adialog.Create();
                        try
                        {
                            // The found name sits directly between the BTDevice_3 and BTDevice_5
                            // texts with no added spaces.
                            dialog.SetMessage(res.GetString(Resource.String.BTDevice_3)+ bTDeviceName+ res.GetString(Resource.String.BTDevice_5));
                        }
                        catch
                        {

                        }
                        dialog.Show();
                        SleepWait = true;
                    }
                }
                cc++;
                if (cc > 60)
                {
                    SleepWait = true;
                }
                cy--;
            } while (!SleepWait);
            // On timeout the still-open countdown dialog switches to the BTDevice_6 message. Its
            // Cancel button remains the only way to close it.
            if (!DeviceFound)
            {
                try
                {
                    dialog.SetMessage(res.GetString(Resource.String.BTDevice_6));
                }
                catch
                {

                }
            }
            // Runs in both outcomes: the scan stops and the progress bar hides, while the
            // confirmation or timeout dialog stays open.
            BTDevice.StopScan();
            Progressbar.Visibility = ViewStates.Invisible;
        }

        //Cancel Button
        private void IHI_False(object sender, DialogClickEventArgs e)
        {
            BlueToothDeviceManager BTDevice = new BlueToothDeviceManager();
            BTDevice.StopScan();
            try
            {
                dialog.Dismiss();
            }
            catch
            {
            }
            Progressbar.Visibility = ViewStates.Invisible;
        }

        //Ok Button
        private async void IHI_True(object sender, DialogClickEventArgs e)
        {
            utilitys _utils = new utilitys();
            try
            {
                dialog.Dismiss();
            }
            catch
            {

            }
            BlueToothDeviceManager BTDevice = new BlueToothDeviceManager();
            // The "1" written here is the start state. The loop below ends early only when the
            // stored value has changed to contain "0".
            await _utils.Vsaveset("BTDeviceUserConnect", "1");

            BTDevice.StopScan();
            Adialog = new Android.App.AlertDialog.Builder(this);
            Android.Content.Res.Resources res = this.Resources;
            string Hinweis1 = res.GetString(Resource.String.misc_8);

            Adialog.SetMessage(res.GetString(Resource.String.misc_9))
                .SetTitle(Hinweis1)
                .SetCancelable(false);
            dialog = Adialog.Create();
            dialog.Show();
            // StopScan followed by StartScan starts a fresh scan for the connect phase.
            BTDevice.StartScan();

            int cc = 0;
            int cy = 60;
            bool SleepWait = false;
            do
            {
                await Task.Delay(1000);
                // Unlike ScanDevices, this update is not inside try. The dialog is not cancelable,
                // so it stays open during the loop.
                dialog.SetMessage(res.GetString(Resource.String.misc_10)+ cy.ToString() + res.GetString(Resource.String.misc_11));

                cy = cy - 1;
                cc = cc + 1;
                // cc is counted before the store read, so round 61 still checks the store once
                // before the loop ends.
                if (cc > 60)
                {
                    SleepWait = true;
                }
                var bTDeviceUserConnect = await _utils.Vretrieveset("BTDeviceUserConnect");
                if (bTDeviceUserConnect != null)
                {
                    if (bTDeviceUserConnect.Contains("0"))
                    {
                        SleepWait = true;
                        var bTDeviceName = await _utils.Vretrieveset("BTDeviceName");
                        if (bTDeviceName != null)
                        {
                            // If the stored name is null, the static BTDeviceName from earlier is
                            // kept and shown.
                            BTDeviceName = bTDeviceName;
                        }

                        TextDevice.Text = res.GetString(Resource.String.misc_6)+": "+BTDeviceName+" "+res.GetString(Resource.String.misc_7)+".";

                    }
                }
            } while (!SleepWait);
            try
            {
                dialog.Dismiss();
            }
            catch
            {

            }
            BTDevice.StopScan();
            Progressbar.Visibility = ViewStates.Invisible;
        }

        // Load the switch states and device information
        public async void SetToggle()
        {
            utilitys Util = new utilitys();
            Android.Content.Res.Resources res = this.Resources;

            //Check for Speach
            var speach = await Util.Vretrieveset("SpeachOn");
            if (speach != null)
            {
                if (speach.Contains("1"))
                    SpeachOn = true;
                else
                {
                    SpeachOn = false;
                }
            }
            else
            {
                await Util.Vsaveset("SpeachOn", "1");
                SpeachOn = true;
            }

            var bTDeviceActive = await Util.Vretrieveset("BTDeviceActive");
            if (bTDeviceActive != null)
            {
                if (bTDeviceActive.Contains("1"))
                {
                    BTDeviceActive = true;
                }
            }

            BTDeviceName = await Util.Vretrieveset("BTDeviceName");

            bool Flic2Registered = false;

            // Same registration rule as CheckStatus: the stored value must be longer than 6
            // characters.
            var Flic2V = await Util.Vretrieveset("Flic2Button");
            if (Flic2V != null)
            {
                if (Flic2V.Length > 6)
                {
                    Flic2Registered = true;
                }
            }

                // Without a registered Flic2 button, the anti-theft switch is also unchecked, not
                // just disabled.
                if (Flic2Registered)

                {
                    tbtheftp.Enabled = true;
                }
                else
                {
                    tbtheftp.Enabled = false;
                    tbtheftp.Checked = false;
                }
            
            var StartAntiTheft = false;
            var AntiTheftActive = await Util.Vretrieveset("BTAntiTheftService");
            if (AntiTheftActive != null)
            {
                if (AntiTheftActive.Contains("1"))
                {
                    StartAntiTheft = true;
                }
            }
                // The switch shows checked only when the stored flag is "1" and a button is
                // registered, so an orphaned "1" shows as off.
                if ((StartAntiTheft)&&(Flic2Registered))
                {
                    tbtheftp.Checked = true;
                }
                else
                {
                    tbtheftp.Checked = false;
                }


            // Both a null and an empty stored name become the marker, and search and reset are
            // disabled. The active branch further down can still re-enable search.
            if (BTDeviceName != null)
            {
                if (BTDeviceName.Length == 0)
                {
                    BTDeviceName = "***NO DEVICE***";
                    tbread.Enabled = false;
                    tbreset.Enabled = false;
                }
            }
            else
            {
                BTDeviceName = "***NO DEVICE***";
                tbread.Enabled = false;
                tbreset.Enabled = false;
            }
            // Reset is offered only for names containing "V.ALRT". The marker never contains it,
            // so reset stays off when there is no device.
            if (BTDeviceName.Contains("V.ALRT"))
            {
                tbreset.Enabled = true;
            }
            else
            {
                tbreset.Enabled = false;
            }
            string DTime;
            // "BTSTimer" holds UTC ticks. If it is missing, now is used, which gives about 0
            // minutes and keeps the "OK" text. A non-numeric value makes Convert.ToInt64 throw,
            // which ends SetToggle before the remaining switches are set.
            var bTSTimer = await Util.Vretrieveset("BTSTimer");
            if (bTSTimer!= null)
            {
                DTime =  bTSTimer.ToString();
            }
            else
            {
                DTime = DateTime.UtcNow.Ticks.ToString();
            }
            long begindate = DateTime.UtcNow.Ticks;


            long olddate = System.Convert.ToInt64(DTime);

                var result = begindate - olddate;
                TimeSpan span = new TimeSpan(result);
                
                 double minutes =  span.TotalMinutes;


            string Minutenzeit = "OK";
            // Right-aligned in width 5 with two decimals. For example, a timestamp 90 seconds old
            // gives 1.5 minutes and " 1.50". That is above the 0.6-minute (36 s) limit, so the age
            // text replaces "OK".
            var STR = String.Format("{0,5:0.00}", minutes);

            string test = STR.ToString();
            if (minutes > 0.6)
            {
                Minutenzeit = res.GetString(Resource.String.misc_1)+ test + res.GetString(Resource.String.misc_2);
            }
 
          
            TextDevice.Text = res.GetString(Resource.String.misc_6) + ": " + BTDeviceName+" "+ res.GetString(Resource.String.misc_3)+" : "+ Minutenzeit;
            var bTDeviceUserConnect = await Util.Vretrieveset("BTDeviceUserConnect");
            if (bTDeviceUserConnect != null)
            {
                if (bTDeviceUserConnect.Contains("1"))
                {
                    UserConnect = true;
                }
            }

            // First check if BT is turne on and if not then disable it
            try
            {
                // If Bluetooth is off, the device is shown as inactive. Only the in-memory flag
                // changes, and the stored "BTDeviceActive" is left as it is.
                if (!((BluetoothManager)Android.App.Application.Context.GetSystemService(Context.BluetoothService)).Adapter.IsEnabled)
                {
                    BTDeviceActive = false;
                }
            }
            catch
            {

            }
                
            //Switch Button label only Active if active or not
            if (BTDeviceActive)
            {
                tglbtnSetting.Checked = true;
                tbflicv1.Enabled = false;
                tbflicv2.Enabled = false;
                if (BTDeviceName.Contains("***NO DEVICE***"))
                {
                    tbread.Enabled = true;
                }
                else
                {
                    tbread.Enabled = false;
                    tbDelbtn.Enabled = true;
                }

            }
            else
            {
                tglbtnSetting.Checked = false;
                tbread.Enabled = false;
                tbreset.Enabled = false;
                tbflicv1.Enabled = true;
                tbflicv2.Enabled = true;
            }

            bool ServiceR = false;
            bool StartupB = false;
            var servicer = await Util.Vretrieveset("BTRStatus");
            if (servicer != null)
            {
                if (servicer.Contains("1"))
                {
                    ServiceR = true;
                }
            }
            var startup = await Util.Vretrieveset("BTStartup");
            if (startup != null)
            {
                if (startup.Contains("1"))
                {
                    StartupB = true;
                }
            }
            if (ServiceR)
            {
                toggleServices.Checked = true;
             
            }
            else
            {
                toggleServices.Checked = false;
            }
            if (StartupB)
            {
                toggleBound.Checked = true;

            }
            else
            {
                toggleBound.Checked = false;
            }
        }

        //Bluetooth function OFF
        public async void SaveToggleOff()
        {
            MainActivity.Csetting = true;
            utilitys Util = new utilitys();
            
            await Util.Vsaveset("BTDeviceActive", "0");
            tbread.Enabled = false;
            tbreset.Enabled = false;
            if (SpeachOn)
            {
                var doit = new TextToSpeechImplementation();
                // A fixed spoken text is used here, while SaveToggleOn takes its text from
                // resources.
                doit.Speak(this, "Bluetooth Funktion wurde abgeschaltet.");
            }
            //Stop Service
            Intent connectionHandlerIntent = new Intent(this, typeof(BluetoothConnectionHandler));
            this.StopService(connectionHandlerIntent);
            tbflicv1.Enabled = true;
            tbflicv2.Enabled = true;
        }

        //Bluetooth function ON
        public async void SaveToggleOn()
        {
            Android.Content.Res.Resources res = this.Resources;

            bool adaapterActive = false;
            try
            {
                var adapter = ((BluetoothManager)Android.App.Application.Context.GetSystemService(Context.BluetoothService)).Adapter;
                if (adapter.IsEnabled)
                {
                    adaapterActive = true;
                }
            }
            catch
            {

            }
            if (!(adaapterActive))
            {
                tglbtnSetting.Checked = false;
                try
                {
                    Toast.MakeText(Android.App.Application.Context, res.GetString(Resource.String.Toast_Bt2_4), Android.Widget.ToastLength.Long).Show();
                }
                catch
                {
                    
                }
                return;
            }
            MainActivity.Csetting = true;
            utilitys Util = new utilitys();


            // Once on, any Flic2 registration is cleared by writing "". By the length-over-6 rule,
            // this makes CheckStatus and SetToggle treat the button as unregistered and disable
            // anti-theft.
            await Util.Vsaveset("BTDeviceActive", "1");
            if (BTDeviceName != null)
            {
                if (BTDeviceName.Contains("***NO DEVICE***"))
                {
                    tbread.Enabled = true;
                    tbreset.Enabled = false;
                }
                if (BTDeviceName.Contains("V.ALRT"))
                {
                    tbreset.Enabled = true;
                }
            }
            if (SpeachOn)
            {
                var doit = new TextToSpeechImplementation();
                doit.Speak(this, res.GetString(Resource.String.misc_4));
            }
            tbflicv1.Enabled = false;
            tbflicv2.Enabled = false;
            await Util.Vsaveset("Flic2Button", "");
            // This local, not the field, is re-read from the store just written, so it is true
            // unless the write did not take.
            bool BTDeviceActive = false;
            var nbTDeviceActive = await Util.Vretrieveset("BTDeviceActive");
            if (nbTDeviceActive != null)
            {
                if (nbTDeviceActive.Contains("1"))
                    BTDeviceActive = true;
            }
            if (BTDeviceActive)
            {
                bool BLETickB = false;
                String DTime2;
                // "BTDeviceDisconnect" holds UTC ticks of the last disconnect. If it is missing,
                // BLETickB forces a service start.
                var storedBTDeviceDisconnect = await Util.Vretrieveset("BTDeviceDisconnect");
                
                if (storedBTDeviceDisconnect != null)
                {
                    DTime2 = storedBTDeviceDisconnect.ToString();
                }
                else
                {
                    DTime2 = DateTime.UtcNow.Ticks.ToString();
                    BLETickB = true;
                }
                long begindate = DateTime.UtcNow.Ticks;

                long olddate = System.Convert.ToInt64(DTime2);

                var result = begindate - olddate;

                TimeSpan diff = new TimeSpan(result);
                // The age is measured before the 30-second delay below. A disconnect 20 seconds
                // ago gives about 0.33 minutes, which does not pass the 0.5 limit, so the service
                // is not started even though 50 seconds have passed by the check.
                double minutes = diff.TotalMinutes;
               
                await Task.Delay(30000);
                // Starts the BluetoothConnectionHandler service when the last disconnect is more
                // than 30 seconds old or no timestamp was stored. Both sides are plain bools, so
                // the non-short-circuit | gives the same result as ||.
                if (( minutes > 0.5)|(BLETickB))
                {
                    Intent intent = new Intent(this, typeof(BluetoothConnectionHandler));
                    this.StartService(intent);
                }
            }
        }
    }
}
