/*
 * Android activity for managing a list of partner devices kept in a local SQLite table. Users can
 * add a partner by typing its device ID or by scanning the partner's QR code, delete a partner, or
 * send a partner request by SMS. For users without the admin licence, adding sends a PARTNERDEV
 * notice through BW0AzureServices and then polls the stored PARTNERDEV value once per second, for
 * about a minute, waiting for an accept or reject. That wait is skipped when the typed token
 * matches the partner's ID. Failed confirmations are counted in PARTNERDEVCount, and
 * PARTNERDEVTime starts a 24-hour lock. After every change, ReadDataByName rebuilds the parallel
 * lists itemlist and Partnerlist. The name tapped in the list becomes ClickLabel, which every
 * delete path uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using Android.OS;
using Android;
using Android.Content;
using Android.Content.PM;
using Android.Text;
using InTheHand.Forms;
using Android.Hardware;
using SQLite;
using AlvaVel.Helpers;
using ZXing;
using ZXing.Common;
using Android.Graphics;
using ZXing.Mobile;
using ZXing.Net.Mobile;
using ZXing.Net.Mobile.Android;
using Android.Views;
using AndroidX.Core.App;

namespace AlvaVel.Common
{
    /// <summary>
    /// Registered as a non-launcher activity. The theme named here is the default, and OnCreate may
    /// replace it with the dark variant.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/Theme.MyTheme", MainLauncher = false)]
    class Partneredit : Activity
    {
        /// <summary>
        /// deletebtn appears only after a list item is tapped. Input_Change shows or hides addbtn
        /// and addsmsbtn from the contents of the text fields.
        /// </summary>
        private Button deletebtn, addbtn, addsmsbtn;
        private EditText editName, editDevice, editSMS;
        private ListView ListPers;
        private TextView textSMS, textDeviceToken;
        private EditText editToken;
        private TextView textDevice;
        /// <summary>
        /// Name of the last tapped list entry, set by ListPers_ItemClick. Every delete path passes
        /// it to DeleteFromDB and speaks it, so it must be set before any delete runs.
        /// </summary>
        public string ClickLabel;
        /// <summary>
        /// Device ID of the partner chosen for deletion. deletebtn_Click looks it up in
        /// Partnerlist, and DEL_True sends it in the DELPARTNER notice.
        /// </summary>
        public string DelDevice;
        /// <summary>
        /// Rebuilt over itemlist after every reload rather than updated in place. It stays null in
        /// OnCreate when ReadDataByName reports that the database file was missing.
        /// </summary>
        private ArrayAdapter<string> adapter;
        /// <summary>
        /// Shared by all wait flows. Each flow puts a new non-cancelable dialog here before showing
        /// it, and dismisses whatever this field holds when it ends.
        /// </summary>
        private Android.App.AlertDialog dialog;
        private AlertDialog.Builder dialogBuilder;
        private ProgressBar Progressbar;
        private Button qrbtn, scanbtn;
        private ImageView qrimg;
        private ZXingScannerFragment scanFragment;
        private AndroidX.Fragment.App.FragmentManager SupportFragmentmanager;
        private bool SMSLicense;
        /// <summary>
        /// Parallel lists filled by ReadDataByName: itemlist[i] is a partner name and
        /// Partnerlist[i] is that partner's device ID. They must always be cleared and refilled
        /// together, or index lookups in deletebtn_Click pair a name with the wrong ID.
        /// </summary>
        private List<string> itemlist, Partnerlist;
        /// <summary>
        /// When true, deletebtn_Click deletes the record right away. It is set only when no device
        /// ID is found for the tapped name, and every delete path resets it.
        /// </summary>
        private bool DElRecord = false;
        /// <summary>
        /// True when the stored ADMLicense value contains 1. Such users see the device ID field,
        /// skip the partner confirmation wait and are not stopped by the attempt limiter.
        /// </summary>
        private bool ADMUser = false;

        /// <summary>
        /// Reads the stored settings one by one, applies the theme and the screen-capture flag,
        /// checks whether a 24-hour lock is still running, fills the list, and only then attaches
        /// the event handlers.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var res = this.Resources;
            AlvaVel.Helpers.utilitys _utils = new AlvaVel.Helpers.utilitys();
            bool DarkModeEnabled = false;
            // Dark mode counts as on only when the stored DarkModeEnabled value contains 1. A
            // missing value leaves it off.
            var pair = await _utils.Vretrieveset("DarkModeEnabled");
            if (pair != null)
            {
                if (pair.Contains("1"))
                {
                    DarkModeEnabled = true;
                }
            }

            // Test DarkMode
            if (DarkModeEnabled && ((int)Build.VERSION.SdkInt) >= 29)
            {
                // The dark theme is used only when the configuration's UiMode equals exactly
                // night-yes combined with the normal UI type. Any other combination of mode bits
                // falls back to the light theme.
                if (Resources.Configuration.UiMode == (Android.Content.Res.UiMode.NightYes | Android.Content.Res.UiMode.TypeNormal))
                {
                    // SetTheme runs before SetContentView below, so the inflated layout uses the
                    // chosen theme.
                    this.SetTheme(Resource.Style.Theme_MyTheme_DarkMode);
                }
                else
                {
                    this.SetTheme(Resource.Style.Theme_MyTheme);
                }
            }

            SetContentView(Resource.Layout.partner);
            deletebtn = FindViewById<Button>(Resource.Id.delpartbtn);
            addbtn = FindViewById<Button>(Resource.Id.addpartbtn);
            addsmsbtn = FindViewById<Button>(Resource.Id.addsmsbtn);
            editName = FindViewById<EditText>(Resource.Id.editPartner);
            editDevice = FindViewById<EditText>(Resource.Id.editPartnerDevice);
            editSMS = FindViewById<EditText>(Resource.Id.editPartnerSMS);
            ListPers = FindViewById<ListView>(Resource.Id.ListPers);
            textSMS = FindViewById<TextView>(Resource.Id.textPartnerSMS);
            textDevice = FindViewById<TextView>(Resource.Id.textPartnerdevice);
            textDeviceToken = FindViewById<TextView>(Resource.Id.textPartnerdevice2);
            editToken = FindViewById<EditText>(Resource.Id.editPartnerToken);
            qrbtn = FindViewById<Button>(Resource.Id.qrbtn);
            scanbtn = FindViewById<Button>(Resource.Id.scanbtn);
            qrimg = FindViewById<ImageView>(Resource.Id.qrimg);
            // The progress bar stays hidden until a wait flow starts.
            Progressbar = FindViewById<ProgressBar>(Resource.Id.partnerpb);
            Progressbar.Visibility = ViewStates.Invisible;

            itemlist = new List<string>();
            Partnerlist = new List<string>();
            var db_Partner = new AlvaVel.Helpers.DB_Partner();
            // The partner database is created before ReadDataByName reads from it further down.
            await db_Partner.CreateDB();
            var _Azure = new BW0AzureServices();

            // Holds the PARTNERDEVTime value as text of UTC ticks. The value 0 means no lock is
            // running.
            var Timer = "0";

            // Admin status comes from the stored ADMLicense value containing 1. A missing value
            // leaves ADMUser false.
            var pair2 = await _utils.Vretrieveset("ADMLicense");
            if (pair2 != null)
            {
                if (pair2.Contains("1"))
                {
                    ADMUser = true;
                }
            }

            var pair4 = await _utils.Vretrieveset("PARTNERDEVTime");
            if (pair4 != null)
            {
                Timer = pair4.ToString();
            }
            else
            {
                Timer = "0";
            }
            // SMSLicense is set when the stored SMSAllertLicAktive value contains 1.
            var pair3 = await _utils.Vretrieveset("SMSAllertLicAktive");
            if (pair3 != null)
            {
                if (pair3.Contains("1"))
                {
                    SMSLicense = true;
                }
            }

            if (!ADMUser)
            {
                // Non-admin users get FLAG_SECURE, which keeps screenshots and screen recordings
                // from capturing this screen. Admins instead see the normally hidden device ID
                // label and field, so they can enter an ID by hand.
                this.Window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure);
            }
            else
            {
                textDevice.Visibility = ViewStates.Visible;
                editDevice.Visibility = ViewStates.Visible;
            }

            var DeviceID = "";
            var pair6 = await _utils.Vretrieveset("DeviceID");
            if (pair6 != null)
            {
                DeviceID = pair6.ToString();
            }

            var dtoken = "";
            // The token is the first three characters of the ID plus the three characters that
            // start five from the end. For example, ABCDEFGHIJ (10 characters) gives ABC + FGH =
            // ABCFGH. An ID of eight characters or fewer, including an empty one, is used whole.
            if (DeviceID.Length > 8)
            {
                dtoken = DeviceID.Substring(0, 3);
                dtoken = dtoken + DeviceID.Substring(DeviceID.Length - 5, 3);
            }
            else
            {
                dtoken = DeviceID;
            }

            // The token is shown Base64-encoded from its ASCII bytes. addbtn_Click and Scan_Click
            // derive the same value from the partner's ID and look for it in the text typed into
            // editToken.
            var base64 = System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(dtoken));
            textDeviceToken.Text = "Geräte-Token : " + base64;
            var Ticks = System.DateTime.UtcNow.Ticks;
            // Convert.ToInt64 throws if the stored value is not numeric. A value of 0 skips the
            // lock check entirely.
            var trigger = System.Convert.ToInt64(Timer);
            if (trigger > 0)
            {
                // Elapsed time since the lock started, in ticks (10,000,000 per second).
                var time1 = Ticks - trigger;
                var elapsed_ticks = new TimeSpan(time1);
                var minutes = elapsed_ticks.TotalMinutes;
                // 1440 minutes is 24 hours. Once that has passed, both the lock time and the
                // failure count are reset to 0, so adding works again.
                if (minutes > 1440)
                {
                    await _utils.Vsaveset("PARTNERDEVTime", "0");
                    await _utils.Vsaveset("PARTNERDEVCount", "0");
                }
                else
                {
                    // Still inside the 24 hours: manual add, scanning and the name and device
                    // fields are disabled for this visit.
                    addbtn.Enabled = false;
                    scanbtn.Enabled = false;
                    editDevice.Enabled = false;
                    editName.Enabled = false;
                    // Remaining hours of the lock. For example, 300 minutes elapsed gives 24 - 5 =
                    // 19, shown as 19.00. The {0,5:0.00} format pads to five characters, so 1380
                    // minutes gives 1.00 with a leading space.
                    var hours_Delta = 24 - (minutes / 60);
                    var hours = string.Format("{0,5:0.00}", hours_Delta);
                    var ShowText = res.GetString(Resource.String.IHach1vc) + hours + res.GetString(Resource.String.IHach2vc);

                    var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
                    builder.SetPositiveButton(res.GetString(Resource.String.hinzufuegen), IHI_True);
                    builder.SetMessage(ShowText);
                    builder.SetTitle(res.GetString(Resource.String.IHi));
                    builder.Show();
                    if (MainActivity.SpeachOn)
                    {
                        var Speach = new TextToSpeechImplementation();
                        Speach.Speak(this, ShowText);
                    }
                }
            }

            // ReadDataByName returns false only when the database file did not exist. In that case
            // no adapter is built and the list stays hidden. An existing but empty table also
            // hides the list.
            if (await ReadDataByName())
            {
                adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, itemlist);
                ListPers.Adapter = adapter;
                if (adapter.Count == 0)
                {
                    ListPers.Visibility = ViewStates.Invisible;
                }
            }
            else
            {
                ListPers.Visibility = ViewStates.Invisible;
            }
            // Assigns the adapter again. When ReadDataByName returned false, it is still null at
            // this point.
            ListPers.Adapter = adapter;
            ListPers.ItemClick += ListPers_ItemClick;
            addbtn.Click += addbtn_Click;
            addsmsbtn.Click += addsmsbtn_Click;
            deletebtn.Click += deletebtn_Click;

            // All three text fields share Input_Change, which recomputes which action buttons are
            // visible after every edit.
            editName.TextChanged += Input_Change;
            editDevice.TextChanged += Input_Change;
            editSMS.TextChanged += Input_Change;

            qrimg.Click += Img_Click;
            qrbtn.Click += Qrbtn_Click;
            scanbtn.Click += Scan_Click;
        }

        /// <summary>
        /// Cleared when a failed attempt arrives while the stored count is already 5, which blocks
        /// further adds. This field lives only as long as this activity instance; the stored
        /// PARTNERDEVTime carries the lock into OnCreate on later visits.
        /// </summary>
        private bool StorePartner = true;
        
        /// <summary>
        /// Scans a partner's QR code, which GetQRCode on that device produces from its hardware ID.
        /// It then runs the same limiter, confirmation wait and save steps as addbtn_Click, using
        /// the scanned text as the device ID.
        /// </summary>
        private async void Scan_Click(object sender, EventArgs e)
        {
            var res = Resources;
            // This returns true after the user has already denied the camera once. In that case a
            // notice is shown, the scan button is hidden and no scan starts.
            if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.Camera))
            {
                try
                {
                    Toast.MakeText(this, res.GetString(Resource.String.permissioncam), ToastLength.Long).Show();
                }
                catch
                { }
                scanbtn.Visibility = ViewStates.Invisible;
                return;
            }
            // The scanner library must be initialised with the application before a scanner is
            // created.
            MobileBarcodeScanner.Initialize(Application);
            var scanner = new MobileBarcodeScanner();
            ZXing.Result result = null;

            try
            {
                //Permissions
                if (PermissionsHandler.NeedsPermissionRequest(this))
                    await PermissionsHandler.RequestPermissionsAsync(this);

                var opts = new MobileBarcodeScanningOptions
                {
                    AutoRotate = false
                };

                // The scanner waits 1000 ms after opening before it analyses frames.
                opts.InitialDelayBeforeAnalyzingFrames = 1000;

                scanner.TopText = res.GetString(Resource.String.baracodetext);
                scanner.BottomText = res.GetString(Resource.String.baracodetext2);

                // Awaits the scan. A cancelled scan leaves result null.
                result = await scanner.Scan(opts);
            }
            catch
            {

                // On any failure during permission handling or scanning, the scan is cancelled and
                // result stays null, so the final else branch runs as well.
                scanner.Cancel();
                try
                {
                    Toast.MakeText(this, res.GetString(Resource.String.permissionqrcam), ToastLength.Long).Show();
                }
                catch
                { }

            }

            if (result != null)
            {
                scanner.Cancel();
                var StoreCount = "";
                var ShowText = "";
                bool Resp = false;
                bool SleepWait = false;
                int cc = 0;
                int cy = 60;
                var Name = editName.Text;
                // The scanned text becomes the device ID. The name and SMS number come from the
                // fields, which are cleared right away so the inputs are empty during the wait.
                var Device = result.ToString();
                var SMSNummer = editSMS.Text;
                editName.Text = "";
                editDevice.Text = "";
                editSMS.Text = "";
                bool RegAllow = true;

                // An SMS number shorter than five characters is dropped with a notice. The partner
                // is still saved, just without a number.
                if (SMSNummer.Length < 5)
                {
                    try
                    {
                        Toast.MakeText(Android.App.Application.Context, res.GetString(Resource.String.showpartnerneedsms), ToastLength.Long).Show();
                    }
                    catch
                    { }
                    SMSNummer = "";
                }

                var _Azure = new BW0AzureServices();
                var _utils = new AlvaVel.Helpers.utilitys();
                var Speach = new TextToSpeechImplementation();
                bool TokenSuccess = false;


                // Same token derivation as in OnCreate, applied to the scanned ID, so the
                // partner's displayed token can be checked against editToken.
                var dtoken = "";
                if (Device.ToString().Length > 8)
                {
                    dtoken = Device.ToString().Substring(0, 3);
                    dtoken = dtoken + Device.ToString().Substring(Device.ToString().Length - 5, 3);
                }
                else
                {
                    dtoken = Device.ToString();
                }
                var base64 = System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(dtoken));
                // Contains is used, so the token also matches when it is embedded in longer typed
                // text.
                if (editToken.Text.Contains(base64))
                {
                    TokenSuccess = true;
                }
                // PARTNERDEVCount holds the failed confirmations so far, and PARTNERDEVTime holds
                // the ticks when the lock started. A missing value counts as 0.
                var pair8 = await _utils.Vretrieveset("PARTNERDEVCount");
                if (pair8 != null)
                {
                    StoreCount = pair8.ToString();
                }
                else
                {
                    StoreCount = "0";
                }
                var TimerString = "";
                var pair7 = await _utils.Vretrieveset("PARTNERDEVTime");
                if (pair7 != null)
                {
                    TimerString = pair7.ToString();
                }
                else
                {
                    TimerString = "0";
                }


                // Convert throws if either stored value is not numeric.
                var Counter = System.Convert.ToInt32(StoreCount);
                var trigger = System.Convert.ToInt64(TimerString);
                if (trigger > 0)
                {
                    var minutes = await TickToMinutes(trigger);
                    // A lock older than 24 hours is lifted: the count, StorePartner and both
                    // stored values are reset before the check below.
                    if (minutes > 1440)
                    {
                        Counter = 0;
                        StorePartner = true;
                        await _utils.Vsaveset("PARTNERDEVCount", "0");
                        await _utils.Vsaveset("PARTNERDEVTime", "0");
                    }
                }

                // Non-admins are stopped here once this instance has hit the limit. The buttons
                // are disabled and nothing is sent. Admins fall through.
                if ((!StorePartner) || (Counter > 5))
                {
                    if (!ADMUser)
                    {
                        addbtn.Enabled = false;
                        scanbtn.Enabled = false;
                        return;
                    }
                }

                Progressbar.Visibility = ViewStates.Visible;

                // The dialog cannot be cancelled, so it stays up during the wait loop below.
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                builder.SetTitle(res.GetString(Resource.String.pleasewait));
                builder.SetMessage(res.GetString(Resource.String.startsendinit));
                builder.SetCancelable(false);
                dialog = builder.Create();
                dialog.Show();
                if (MainActivity.SpeachOn)
                {
                    Speach.Speak(this, res.GetString(Resource.String.wait));
                }
                if (!ADMUser)
                {
                    // PARTNERDEV is reset to 0 before the request goes out, so a 1 or 2 left over
                    // from an earlier request is not read as this request's answer. The 500 ms
                    // pause follows that write.
                    await _utils.Vsaveset("PARTNERDEV", "0");

                    await Task.Delay(500);
                    // Sends PARTNERDEV:<scanned ID>:<own hardware ID>:ALLOW. Unlike addbtn_Click,
                    // this send happens even when the token matched.
                    await _Azure.SendRawNotificationAsync("PARTNERDEV:" + Device + ":" + VariablenPublic.DeviceHardwareID + ":ALLOW");

                    // Without a matching token, the code waits for the partner's answer. Only 0 is
                    // written to PARTNERDEV in this method, so the loop can end early only when a
                    // 1 or 2 arrives from elsewhere.
                    if (!TokenSuccess)
                    {
                        // Polls once per second. A value containing 1 means accepted, and a value
                        // containing 2 means rejected; if both appear, 2 wins. cc is checked
                        // before it is incremented, so the loop gives up after 62 passes, about 62
                        // seconds. cy drives the countdown text, starting at 60.
                        do
                        {
                            await Task.Delay(1000);
                            dialog.SetMessage(res.GetString(Resource.String.waitconfirmpartner) + " " + cy.ToString() + " " + res.GetString(Resource.String.seconds));
                            var pair = await _utils.Vretrieveset("PARTNERDEV");
                            if (pair != null)
                            {
                                if (pair.Contains("1"))
                                {
                                    Resp = true;
                                }
                                if (pair.Contains("2"))
                                {
                                    Resp = true;
                                    RegAllow = false;
                                }
                            }
                            if (cc > 60)
                            {
                                SleepWait = true;
                            }
                            if (Resp)
                            {
                                SleepWait = true;
                            }
                            cc++;
                            cy--;
                        } while (!SleepWait);
                    }
                    else
                    {
                        // A matching token counts as accepted without any wait.
                        Resp = true;
                        RegAllow = true;
                    }
                }

                // Admins always take the accepted path, skipping both the wait and the limiter.
                if (ADMUser)
                {
                    Resp = true;
                }

                if (Resp)
                {
                    if (RegAllow)
                    {
                        // Clearing PARTNERDEVTime on success ends any running lock.
                        // PARTNERDEVCount is left unchanged.
                        await _utils.Vsaveset("PARTNERDEV", "0");
                        await _utils.Vsaveset("PARTNERDEVTime", "0");
                        dialog.SetMessage(res.GetString(Resource.String.storepartner));
                        if (MainActivity.SpeachOn)
                        {
                            Speach.Speak(this, res.GetString(Resource.String.showpartnerinfo1) + Name + res.GetString(Resource.String.storewait));
                        }
                        // Two-second pause so the store message and speech can be seen before the
                        // list refreshes.
                        await Task.Delay(2000);
                        addbtn.Visibility = ViewStates.Invisible;
                        var db = new AlvaVel.Helpers.DB_Partner();
                        // Stores the name, the scanned device ID and the possibly emptied SMS
                        // number as a new partner.
                        await db.SaveToDB(Name, Device, SMSNummer);
                        // Both lists are cleared first, because ReadDataByName appends every row
                        // to them.
                        if (itemlist != null)
                        {
                            itemlist.Clear();
                        }
                        if (Partnerlist != null)
                        {
                            Partnerlist.Clear();
                        }
                        await ReadDataByName();
                        // A new adapter over the refilled itemlist is assigned on the UI thread.
                        adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, itemlist);
                        RunOnUiThread(() => {
                            adapter.NotifyDataSetChanged();
                        });
                        RunOnUiThread(() => {
                            ListPers.Adapter = adapter;
                        });
                        dialog.Dismiss();
                        Progressbar.Visibility = ViewStates.Invisible;
                        ListPers.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        // Rejected by the partner: the flags are reset and nothing is stored. The
                        // failure count is not increased.
                        await _utils.Vsaveset("PARTNERDEV", "0");
                        await _utils.Vsaveset("PARTNERDEVTime", "0");
                        ShowText = res.GetString(Resource.String.showpartnerinfo1) + Name + res.GetString(Resource.String.storereject);
                        Progressbar.Visibility = ViewStates.Invisible;
                        dialog.Dismiss();
                        Progressbar.Visibility = ViewStates.Invisible;
                        if (MainActivity.SpeachOn)
                        {
                            Speach.Speak(this, ShowText);
                        }
                        var builder2 = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
                        builder2.SetPositiveButton(res.GetString(Resource.String.hinzufuegen), IHI_True);
                        builder2.SetMessage(ShowText);
                        builder2.SetTitle(res.GetString(Resource.String.aktionabgebrochen));
                        builder2.Show();
                    }
                }
                else
                {
                    // No answer within the wait: this counts as a failed attempt.
                    await _utils.Vsaveset("PARTNERDEV", "0");

                    // While the count is below 5, this failure is counted and the remaining tries
                    // are shown; for example, a stored 3 becomes 4 and the message shows 5 - 4 =
                    // 1. At 5, StorePartner is cleared and the current ticks are stored, which
                    // starts the 24-hour lock checked here and in OnCreate.
                    if (Counter < 5)
                    {
                        Counter = Counter + 1;
                        await _utils.Vsaveset("PARTNERDEVCount", Counter.ToString());
                        ShowText = res.GetString(Resource.String.savepartner1) + " "
                            + res.GetString(Resource.String.savepartner2) + " "
                            + (5 - Counter).ToString() + " "
                            + res.GetString(Resource.String.savepartner3) + ", "
                            + res.GetString(Resource.String.savepartner4);
                    }
                    else
                    {
                        StorePartner = false;
                        ShowText = res.GetString(Resource.String.savepartner5);
                        await _utils.Vsaveset("PARTNERDEVTime", System.DateTime.UtcNow.Ticks.ToString());
                    }
                    Progressbar.Visibility = ViewStates.Invisible;
                    dialog.Dismiss();
                    var builder2 = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
                    builder2.SetPositiveButton(res.GetString(Resource.String.hinzufuegen), IHI_True);
                    builder2.SetMessage(ShowText);
                    builder2.SetTitle(res.GetString(Resource.String.showpartnertimeout));
                    builder2.Show();
                    if (MainActivity.SpeachOn)
                    {
                        Speach.Speak(this, ShowText);
                    }
                }
            }
            else
            {
                // The scan produced no result, so only the scanner is cancelled.
                scanner.Cancel();
            }

            // The scan button is hidden after every scan attempt. Input_Change shows it again when
            // a field changes.
            scanbtn.Visibility = ViewStates.Invisible;
            return;
        }
        
        /// <summary>
        /// Returns the minutes between the given UTC tick count and the moment of the call.
        /// Task.Run only makes the result awaitable. For example, ticks from one hour earlier
        /// (36,000,000,000 ticks) give 60.0.
        /// </summary>
        public Task<double> TickToMinutes(long Ticks)
        {
            long time1 = System.DateTime.UtcNow.Ticks - Ticks;
            TimeSpan duration = new TimeSpan(time1);
            return Task.Run(() =>
            {
                var minutes = duration.TotalMinutes;
                return minutes;
            });
         
        }
        /// <summary>
        /// Passes permission results to the ZXing PermissionsHandler, so the
        /// RequestPermissionsAsync awaited in Scan_Click can complete.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Shows this device's own ID as a QR code in place of the list. Tapping the image
        /// (Img_Click) brings the list and the QR button back.
        /// </summary>
        private void Qrbtn_Click(object sender, EventArgs e)
        {
            qrimg.SetImageBitmap(GetQRCode());
            qrimg.Visibility = ViewStates.Visible;
            ListPers.Visibility = ViewStates.Invisible;
            qrbtn.Visibility = ViewStates.Invisible;
        }

        private void Img_Click(object sender, EventArgs e)
        {
            qrimg.Visibility = ViewStates.Invisible;
            ListPers.Visibility = ViewStates.Visible;
            qrbtn.Visibility = ViewStates.Visible;
        }
      
        /// <summary>
        /// Encodes VariablenPublic.DeviceHardwareID as a 600 x 600 QR bitmap. The same ID is sent
        /// as the sender in the PARTNERDEV and DELPARTNER notices, and it is what a partner's
        /// Scan_Click reads as the device ID.
        /// </summary>
        private Android.Graphics.Bitmap GetQRCode()
        {
            ZXing.Mobile.BarcodeWriter writer = new ZXing.Mobile.BarcodeWriter();
            writer.Format = ZXing.BarcodeFormat.QR_CODE;
            writer.Options = new EncodingOptions
            {
                Height = 600,
                Width = 600,
            };
            Android.Graphics.Bitmap bm = writer.Write(VariablenPublic.DeviceHardwareID);
            return bm;
        }

        private void Input_Change(object sender, TextChangedEventArgs e)
        {

            // The SMS request button needs a number longer than three characters and a non-empty
            // name.
            if (editSMS.Text.Length > 3 && editName.Text.Length > 0)
            {
                addsmsbtn.Visibility = ViewStates.Visible;
            }
            else
            {
                addsmsbtn.Visibility = ViewStates.Invisible;
            }
            // Manual add needs both a device ID and a name.
            if (editDevice.Text.Length > 0 && editName.Text.Length > 0)
            {
                addbtn.Visibility = ViewStates.Visible;
                scanbtn.Visibility = ViewStates.Invisible;
            }
            else
            {
                addbtn.Visibility = ViewStates.Invisible;
            }
            // This check runs last, so the scan button is visible whenever a name is present, even
            // when the device check above hid it.
            if (editName.Text.Length > 0)
            {
                scanbtn.Visibility = ViewStates.Visible;
            }
            else
            {
                scanbtn.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Resolves the tapped name to a device ID. If an ID is found, a confirmation dialog is
        /// shown whose positive button runs DEL_True and whose negative button runs DEL_False.
        /// Without an ID, the local record is deleted directly.
        /// </summary>
        private async void deletebtn_Click(object sender, EventArgs e)
        {
            var res = Resources;
            Progressbar.Visibility = ViewStates.Visible;
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetTitle(res.GetString(Resource.String.pleasewait));
            builder.SetMessage(res.GetString(Resource.String.waitdelinit));
            builder.SetCancelable(false);
            dialog = builder.Create();
            dialog.Show();

            var db_Partner = new AlvaVel.Helpers.DB_Partner();

            // The delete button is hidden again until another list item is tapped.
            deletebtn.Visibility = ViewStates.Invisible;
            DelDevice = "";
            int i = 0;
            // Walks itemlist with an index into the parallel Partnerlist. Because Contains is
            // used, the last entry whose name contains ClickLabel supplies DelDevice.
            if (itemlist.Count > 0)
            {
                foreach (string lab in itemlist)
                {
                    if (lab.Contains(ClickLabel))
                    {
                        DelDevice = Partnerlist[i];
                    }
                    i++;
                }
            }

            // builder2.Show does not block. The method continues with DElRecord still false, so
            // nothing is deleted here and the wait dialog is dismissed; the button handler chosen
            // later does the work.
            if (DelDevice.Length > 0)
            {
                var Message = res.GetString(Resource.String.delpartneracceptquest);
                if (MainActivity.SpeachOn)
                {
                    var Speach = new TextToSpeechImplementation();
                    Speach.Speak(this, Message);
                }
                var builder2 = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
                builder2.SetPositiveButton(res.GetString(Resource.String.delay), DEL_True);
                builder2.SetNegativeButton(res.GetString(Resource.String.abort), DEL_False);
                builder2.SetMessage(Message);
                builder2.SetTitle(res.GetString(Resource.String.confirmdelete));
                builder2.Show();
            }
            else
            {
                // No device ID is known for this name, so there is no partner to notify and the
                // record is removed at once.
                DElRecord = true;
            }

            if (DElRecord)
            {
                // Records are deleted by name (ClickLabel), not by device ID.
                if (await db_Partner.DeleteFromDB(ClickLabel))
                {
                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.delok), ToastLength.Long).Show();
                    }
                    catch
                    { }
                }
                // Resets the flag, then clears and refills the parallel lists and swaps in a new
                // adapter so the removed entry disappears.
                DElRecord = false;
                if (itemlist != null)
                {
                    itemlist.Clear();
                }
                if (Partnerlist != null)
                {
                    Partnerlist.Clear();
                }
                await ReadDataByName();
                adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, itemlist);
                RunOnUiThread(() => {
                    adapter.NotifyDataSetChanged();
                });
                RunOnUiThread(() => {
                    ListPers.Adapter = adapter;
                });
                if (MainActivity.SpeachOn)
                {
                    var Speach = new TextToSpeechImplementation();
                    Speach.Speak(this, "Der Partner " + ClickLabel + " wurde von ihnen gelöscht.");
                }
            }
            Progressbar.Visibility = ViewStates.Invisible;
            dialog.Dismiss();

        }

        /// <summary>
        /// Asks the partner to drop this device too. It sends DELPARTNER:&lt;partner ID&gt;:&lt;own
        /// ID&gt;, then polls PartnerDelRes once per second for about 62 seconds, waiting for a
        /// value containing 1, before deleting locally.
        /// </summary>
        private async void DEL_True(Object sender, DialogClickEventArgs e)
        {

            var _Azure = new BW0AzureServices();
            var _utils = new AlvaVel.Helpers.utilitys();
            var res = Resources;

            Progressbar.Visibility = ViewStates.Visible;
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetTitle(res.GetString(Resource.String.pleasewait));
            builder.SetMessage(res.GetString(Resource.String.delacceptpartner) + res.GetString(Resource.String.delacceptpartnerwait));
            builder.SetCancelable(false);
            dialog = builder.Create();
            dialog.Show();
            if (MainActivity.SpeachOn)
            {
                var Speach = new TextToSpeechImplementation();
                Speach.Speak(this, res.GetString(Resource.String.delacceptpartner) + res.GetString(Resource.String.confirmpartner) + res.GetString(Resource.String.isdeleting));
            }
            bool Resp = false;
            bool SleepWait = false;
            int cc = 0;
            int cy = 60;

            // PartnerDelRes is reset before sending, so an earlier reply is not taken as this
            // request's answer.
            await _utils.Vsaveset("PartnerDelRes", "0");
            await Task.Delay(500);
            // The send is not awaited, so polling starts without waiting for it to finish.
            _Azure.SendRawNotificationAsync("DELPARTNER:" + DelDevice + ":" + VariablenPublic.DeviceHardwareID);
            do
            {
                await Task.Delay(1000);
                var pair = await _utils.Vretrieveset("PartnerDelRes");
                if (pair != null)
                {
                    if (pair.Contains("1"))
                    {
                        Resp = true;
                    }
                }
                // Same stop rule as the add wait: cc is checked before it is incremented, so the
                // loop ends after 62 passes without a reply.
                if (cc > 60)
                {
                    SleepWait = true;
                }
                if (Resp)
                {
                    SleepWait = true;
                }
                dialog.SetMessage(res.GetString(Resource.String.delacceptpartner) + res.GetString(Resource.String.pleasewait) + cy.ToString() + res.GetString(Resource.String.delseconds));
                cc++;
                cy--;
            } while (!SleepWait);

            // Confirmed by the partner: the flag is reset and the local record is deleted,
            // followed by the usual reload of both lists.
            if (Resp)
            {
                await _utils.Vsaveset("PartnerDelRes", "0");
                var db_Partner = new AlvaVel.Helpers.DB_Partner();
                if (await db_Partner.DeleteFromDB(ClickLabel))
                {
                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.delok), ToastLength.Long).Show();
                    }
                    catch
                    { }
                }
                DElRecord = false;
                if (itemlist != null)
                {
                    itemlist.Clear();
                }
                if (Partnerlist != null)
                {
                    Partnerlist.Clear();
                }
                await ReadDataByName();
                adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, itemlist);
                RunOnUiThread(() => {
                    adapter.NotifyDataSetChanged();
                });
                RunOnUiThread(() => {
                    ListPers.Adapter = adapter;
                });
                if (MainActivity.SpeachOn)
                {
                    var Speach = new TextToSpeechImplementation();
                    Speach.Speak(this, res.GetString(Resource.String.showpartnerinfo1) + ClickLabel + res.GetString(Resource.String.showpartnerinfo2));
                }
            }
            else
            {
                // No confirmation arrived. The user is offered removal of the local record only
                // (RDEL_True) or keeping it (RDEL_False).
                var ShowText = res.GetString(Resource.String.downloadpartneracceptfalied);
                if (MainActivity.SpeachOn)
                {
                    var Speach = new TextToSpeechImplementation();
                    Speach.Speak(this, ShowText + res.GetString(Resource.String.delrecordonly));
                }
                var builder2 = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
                builder2.SetPositiveButton(res.GetString(Resource.String.remove), RDEL_True);
                builder2.SetNegativeButton(res.GetString(Resource.String.abortremove), RDEL_False);
                builder2.SetMessage(ShowText);
                builder2.SetTitle(res.GetString(Resource.String.confirmdelete));
                builder2.Show();
            }
            // Runs on both paths. On timeout, the follow-up dialog stays open while the wait
            // dialog closes.
            Progressbar.Visibility = ViewStates.Invisible;
            dialog.Dismiss();
        }


        /// <summary>
        /// Keeps the record and asks the user to start the delete again.
        /// </summary>
        private void RDEL_False(Object sender, DialogClickEventArgs e)
        {
            DElRecord = false;
            var res = Resources;

            try
            {
                Toast.MakeText(this, res.GetString(Resource.String.pleasedelagain), ToastLength.Long).Show();
            }
            catch
            { }

        }

        /// <summary>
        /// Removes the local record without partner confirmation after DEL_True timed out.
        /// PartnerDelRes is reset first, so a late reply is not picked up by the next delete.
        /// </summary>
        private async void RDEL_True(Object sender, DialogClickEventArgs e)
        {
            var _utils = new AlvaVel.Helpers.utilitys();
            await _utils.Vsaveset("PartnerDelRes", "0");
            var db_Partner = new AlvaVel.Helpers.DB_Partner();
            var res = Resources;
            if (await db_Partner.DeleteFromDB(ClickLabel))
            {
                try
                {
                    Toast.MakeText(this, res.GetString(Resource.String.delok), ToastLength.Long).Show();
                }
                catch
                { }
            }
            DElRecord = false;
            if (itemlist != null)
            {
                itemlist.Clear();
            }
            if (Partnerlist != null)
            {
                Partnerlist.Clear();
            }
            await ReadDataByName();
            adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, itemlist);
            RunOnUiThread(() => {
                adapter.NotifyDataSetChanged();
            });
            RunOnUiThread(() => {
                ListPers.Adapter = adapter;
            });
            if (MainActivity.SpeachOn)
            {
                var Speach = new TextToSpeechImplementation();
                Speach.Speak(this, res.GetString(Resource.String.showpartnerinfo1) + ClickLabel + res.GetString(Resource.String.showpartnerinfo2));
            }

        }

        /// <summary>
        /// Negative button of the delete confirmation. It removes the local record by name just
        /// like RDEL_True, but sends no notice to the partner.
        /// </summary>
        private async void DEL_False(Object sender, DialogClickEventArgs e)
        {
            var db_Partner = new AlvaVel.Helpers.DB_Partner();
            var res = Resources;
            if (await db_Partner.DeleteFromDB(ClickLabel))
            {
                try
                {
                    Toast.MakeText(this, res.GetString(Resource.String.delok), ToastLength.Long).Show();
                }
                catch 
                { }
            }
            DElRecord = false;
            if (itemlist != null)
            {
                itemlist.Clear();
            }
            if (Partnerlist != null)
            {
                Partnerlist.Clear();
            }
            await ReadDataByName();
            adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, itemlist);
            RunOnUiThread(() => {
                adapter.NotifyDataSetChanged();
            });
            RunOnUiThread(() => {
                ListPers.Adapter = adapter;
            });
            if (MainActivity.SpeachOn)
            {
                var Speach = new TextToSpeechImplementation();
                Speach.Speak(this, res.GetString(Resource.String.showpartnerinfo1) + ClickLabel + res.GetString(Resource.String.showpartnerinfo2));
            }
        }

        /// <summary>
        /// Manual add. It reads and clears the fields, checks the typed token, applies the attempt
        /// limiter, waits for the partner's confirmation when needed, and then saves the partner or
        /// records the failure.
        /// </summary>
        private async void addbtn_Click(object sender, EventArgs e)
        {
            var StoreCount = "";
            var ShowText = "";
            bool Resp = false;
            bool SleepWait = false;
            int cc = 0;
            int cy = 60;
            var Name = editName.Text;
            var Device = editDevice.Text;
            var SMSNummer = editSMS.Text;
            editName.Text = "";
            editDevice.Text = "";
            editSMS.Text = "";
            bool RegAllow = true;
            bool TokenSuccess = false;
            var dtoken = "";
            var res = Android.App.Application.Context.Resources;
            // Same token derivation as in OnCreate, applied to the typed partner ID.
            if (Device.ToString().Length > 8)
            {
                dtoken = Device.ToString().Substring(0, 3);
                dtoken = dtoken + Device.ToString().Substring(Device.ToString().Length - 5, 3);
            }
            else
            {
                dtoken = Device.ToString();
            }
            var base64 = System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(dtoken));
            // If the typed token matches the partner's, no request is sent and the add is treated
            // as confirmed.
            if (editToken.Text.Contains(base64))
            {
                TokenSuccess = true;
            }

            // The token field is cleared, so the next add needs the token typed again.
            editToken.Text = "";
            var _Azure = new BW0AzureServices();
            var _utils = new AlvaVel.Helpers.utilitys();
            var Speach = new TextToSpeechImplementation();
            // An SMS number shorter than five characters is dropped with a notice; the partner is
            // still saved without it.
            if (SMSNummer.Length < 5)
            {
                try
                {
                    Toast.MakeText(Android.App.Application.Context, res.GetString(Resource.String.showpartnerneedsms), ToastLength.Long).Show();
                }
                catch
                { }
                SMSNummer = "";
            }
            ///Check Limiter
            var pair8 = await _utils.Vretrieveset("PARTNERDEVCount");
            // A missing stored count is treated as 0.
            if (pair8 != null)
            {
                StoreCount = pair8.ToString();
            }
            else
            {
                StoreCount = "0";
            }
            var TimerString = "";
            var pair7 = await _utils.Vretrieveset("PARTNERDEVTime");
            if (pair7 != null)
            {
                TimerString = pair7.ToString();
            }
            else
            {
                TimerString = "0";
            }


            // Convert throws if either stored value is not numeric.
            var Counter = System.Convert.ToInt32(StoreCount);
            var trigger = System.Convert.ToInt64(TimerString);
            if (trigger > 0)
            {
                var minutes = await TickToMinutes(trigger);
                // A lock older than 1440 minutes is lifted before the check below.
                if (minutes > 1440)
                {
                    Counter = 0;
                    StorePartner = true;
                    await _utils.Vsaveset("PARTNERDEVCount", "0");
                    await _utils.Vsaveset("PARTNERDEVTime", "0");
                }
            }

            // Non-admins are stopped once this instance has hit the limit. The buttons are
            // disabled and nothing is sent.
            if ((!StorePartner) || (Counter > 5))
            {
                if (!ADMUser)
                {
                    addbtn.Enabled = false;
                    scanbtn.Enabled = false;
                    return;
                }
            }

            ///Limiter ends here
            Progressbar.Visibility = ViewStates.Visible;

            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetTitle(res.GetString(Resource.String.pleasewait));
            builder.SetMessage(res.GetString(Resource.String.startsendinit));
            builder.SetCancelable(false);
            dialog = builder.Create();
            dialog.Show();
            if (MainActivity.SpeachOn)
            {
                Speach.Speak(this, res.GetString(Resource.String.wait));
            }
            if (!ADMUser)
            {

                // PARTNERDEV is reset before any request, so only an answer written after this
                // point counts.
                await _utils.Vsaveset("PARTNERDEV", "0");

                await Task.Delay(500);

                if (!TokenSuccess)
                {
                    // The request is sent only when the token did not match. It carries the typed
                    // ID, this device's hardware ID and ALLOW.
                    await _Azure.SendRawNotificationAsync("PARTNERDEV:" + Device + ":" + VariablenPublic.DeviceHardwareID + ":ALLOW");

                    // One-second polling with the same rules as in Scan_Click: 1 means accepted, 2
                    // means rejected, and the loop stops after 62 passes without an answer.
                    do
                    {
                        await Task.Delay(1000);
                        // The countdown text here is a fixed German string, while Scan_Click
                        // builds it from string resources.
                        dialog.SetMessage("Warte auf Bestätigung vom Partnergerät. Noch " + cy.ToString() + " Sekunden");
                        var pair = (await _utils.Vretrieveset("PARTNERDEV"));
                        if (pair != null)
                        {
                            if (pair.Contains("1"))
                            {
                                Resp = true;
                            }
                            if (pair.Contains("2"))
                            {
                                Resp = true;
                                RegAllow = false;
                            }
                        }
                        if (cc > 60)
                        {
                            SleepWait = true;
                        }
                        if (Resp)
                        {
                            SleepWait = true;
                        }
                        cc++;
                        cy--;
                    } while (!SleepWait);
                }
                else
                {
                    Resp = true;
                    RegAllow = true;
                }
            }

            // Admins always take the accepted path.
            if (ADMUser)
            {
                Resp = true;
            }

            if (Resp)
            {
                if (RegAllow)
                {
                    // Success clears PARTNERDEVTime. The failure count stays as stored.
                    await _utils.Vsaveset("PARTNERDEV", "0");
                    await _utils.Vsaveset("PARTNERDEVTime", "0");
                    dialog.SetMessage(res.GetString(Resource.String.partnerrequestedok));
                    if (MainActivity.SpeachOn)
                    {
                        Speach.Speak(this, res.GetString(Resource.String.showpartnerinfo1) + Name + res.GetString(Resource.String.partnerstorewait));
                    }
                    await Task.Delay(2000);
                    addbtn.Visibility = ViewStates.Invisible;
                    var db = new AlvaVel.Helpers.DB_Partner();
                    // Stores the partner, then clears and refills both lists, because
                    // ReadDataByName appends.
                    await db.SaveToDB(Name, Device, SMSNummer);
                    if (itemlist != null)
                    {
                        itemlist.Clear();
                    }
                    if (Partnerlist != null)
                    {
                        Partnerlist.Clear();
                    }
                    await ReadDataByName();
                    adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, itemlist);
                    RunOnUiThread(() => {
                        adapter.NotifyDataSetChanged();
                    });
                    RunOnUiThread(() => {
                        ListPers.Adapter = adapter;
                    });
                    dialog.Dismiss();
                    Progressbar.Visibility = ViewStates.Invisible;
                    ListPers.Visibility = ViewStates.Visible;
                }
                else
                {
                    // Rejected: nothing is stored and the failure count is unchanged.
                    await _utils.Vsaveset("PARTNERDEV", "0");
                    await _utils.Vsaveset("PARTNERDEVTime", "0");
                    dialog.Dismiss();
                    Progressbar.Visibility = ViewStates.Invisible;
                    ShowText = res.GetString(Resource.String.showpartnerinfo1) + Name + res.GetString(Resource.String.partnerstorereject);
                    if (MainActivity.SpeachOn)
                    {
                        Speach.Speak(this, ShowText);
                    }
                    var builder2 = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
                    builder2.SetPositiveButton(res.GetString(Resource.String.hinzufuegen), IHI_True);
                    builder2.SetMessage(ShowText);
                    builder2.SetTitle(res.GetString(Resource.String.aktionabgebrochen));
                    builder2.Show();
                }
            }
            else
            {
                // Timed out: counts as a failed attempt.
                await _utils.Vsaveset("PARTNERDEV", "0");

                // Below 5, the count goes up by one and the remaining tries are shown as 5 -
                // Counter. At 5, StorePartner is cleared and the current ticks are stored,
                // starting the 24-hour lock.
                if (Counter < 5)
                {
                    Counter = Counter + 1;
                    await _utils.Vsaveset("PARTNERDEVCount", Counter.ToString());
                    ShowText = res.GetString(Resource.String.savepartner1) + " " + res.GetString(Resource.String.savepartner2) + " " + (5 - Counter).ToString() + " " + res.GetString(Resource.String.savepartner3) + " , " + res.GetString(Resource.String.savepartner4);
                }
                else
                {
                    StorePartner = false;
                    ShowText = res.GetString(Resource.String.savepartner5);
                    await _utils.Vsaveset("PARTNERDEVTime", System.DateTime.UtcNow.Ticks.ToString());
                }
                Progressbar.Visibility = ViewStates.Invisible;
                dialog.Dismiss();
                var builder2 = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
                builder2.SetPositiveButton(res.GetString(Resource.String.hinzufuegen), IHI_True);
                builder2.SetMessage(ShowText);
                builder2.SetTitle(res.GetString(Resource.String.showpartnertimeout));
                builder2.Show();
                if (MainActivity.SpeachOn)
                {
                    Speach.Speak(this, ShowText);
                }
            }

        }

        /// <summary>
        /// Sends SMSPartnerReq:&lt;name&gt;:&lt;number&gt; to the typed number through
        /// SendCryptoSMS, then clears both fields and hides the button. Nothing is stored locally.
        /// </summary>
        private async void addsmsbtn_Click(object sender, EventArgs e)
        {
            var SendSMS = new SendSMS();
            var res = Resources;

            await SendSMS.SendCryptoSMS("SMSPartnerReq:" + editName.Text + ":" + editSMS.Text, editSMS.Text);
            editSMS.Text = "";
            editName.Text = "";
            addsmsbtn.Visibility = ViewStates.Invisible;
            try
            {
                Toast.MakeText(this, res.GetString(Resource.String.sendpartnerrequest), ToastLength.Long).Show();
            }
            catch
            { }
        }

        /// <summary>
        /// Handler for the positive button of the notice dialogs shown in OnCreate, Scan_Click and
        /// addbtn_Click.
        /// </summary>
        private async void IHI_True(Object sender, DialogClickEventArgs e)
        {
            var _utils = new AlvaVel.Helpers.utilitys();
        }

    /// <summary>
    /// Stores the tapped name as ClickLabel, which every delete path relies on, reveals the delete
    /// button and speaks a hint.
    /// </summary>
    private void ListPers_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            deletebtn.Visibility = ViewStates.Visible;
            ClickLabel = itemlist[e.Position];
            var res = Resources;
            try
            {
                Toast.MakeText(this, res.GetString(Resource.String.pleasedelpartner), ToastLength.Long).Show();
            }
            catch
            { }
            var Speach = new TextToSpeechImplementation();
            Speach.Speak(this, res.GetString(Resource.String.savepartner1) + ClickLabel + res.GetString(Resource.String.bluetooth6));
        }
        /// <summary>
        /// Opens LocationDB.db in the documents folder and appends every row's Name and DeviceID to
        /// the two lists. It returns true whenever the file exists, even with an empty table, and
        /// false when the file had to be created.
        /// </summary>
        private async Task<bool> ReadDataByName()
        {
            string dbName = "LocationDB.db";
            string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

            if (System.IO.File.Exists(folderPath + "/" + dbName))
            {
                var db = new SQLiteConnection(System.IO.Path.Combine(folderPath, dbName), true);
                await Task.Delay(1);
                //read data
                if (db.Table<LocationDB>().Count() != 0)
                {
                    // Rows are appended in table order, keeping itemlist and Partnerlist
                    // index-aligned. The lists are not cleared here, so callers clear them first.
                    foreach (LocationDB records in db.Table<LocationDB>())
                    {
                        itemlist.Add(records.Name);
                        Partnerlist.Add(records.DeviceID);
                    }
                    return true;

                }
                db.Close();
                return true;

            }
            else
            {
                // No file yet: the file and the LocationDB table are created, with any error
                // ignored, and false tells OnCreate to keep the list hidden.
                try
                {
                    var db = new SQLiteConnection(System.IO.Path.Combine(folderPath, dbName), true);
                    db.CreateTable<LocationDB>();
                    db.Close();
                }
                catch { }
                return false;
            }
        }

    }
 
}
