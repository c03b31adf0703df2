/*
 * An Android activity that sends encrypted text messages and lists stored ones from
 * SMSDatabase.db. OnCreate applies a theme from a saved setting, checks the SMS send, SMS receive
 * and phone-state permissions, offers a SIM choice when both slots are ready, and binds the
 * SMSDatabaseDBB rows, newest first, to a GridView through GridAdapterOff. Tapping textView2 opens
 * a partner list from LocationDB.db whose pick fills EmpfaengerBox; tapping a grid row decrypts it
 * and offers delete or reply. Sending runs Encrypt and then a multipart send on the chosen SIM.
 * DecryptMSG and GridAdapterOff.GetView undo two layers, using the stored device ID in the outer
 * key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SQLite;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using AndroidX.Core.Content;
using Android.Telephony;
using AndroidX.Core.App;
using AndroidX.SwipeRefreshLayout.Widget;
using AlvaVel.Helpers;

namespace AlvaVel.Common;

/// <summary>
/// Not a launcher activity; OnCreate only goes on to run its setup when MainActivity.SenderSMSUser
/// has been set beforehand.
/// </summary>
[Activity(Label = "@string/app_name", Theme = "@style/Theme.MyTheme", MainLauncher = false)]
class SendSMS : Activity
{
    /// <summary>
    /// Base secret; Encrypt and both decrypt paths derive their shared key by encrypting this value
    /// with itself.
    /// </summary>
    string CryptoKey = "YOUR_CRYPTO_KEY";
    /// <summary>
    /// Static, so the sender of the last tapped grid row survives until AVR_SMS copies it into
    /// EmpfaengerBox.
    /// </summary>
    private static string v_Temp = "";
    public static string Temp { get { return v_Temp; } set { v_Temp = value; } }
    private EditText MessageBox;
    private EditText EmpfaengerBox;
    private Button button1;
    private RadioButton SMS1SIM0;
    private RadioButton SMS1SIM1;
    private TextView textView4;
    private TextView textView2;
    /// <summary>
    /// Filled in OnCreate from the saved "DeviceID" setting; GridAdapterOff reads it to build its
    /// decryption key.
    /// </summary>
    private static string v_DeviceID = "";
    public static string DeviceID { get { return v_DeviceID; } set { v_DeviceID = value; } }
    /// <summary>
    /// Id of the last tapped grid row as a string; AVR_DEL binds it as the query parameter to find
    /// the row to delete.
    /// </summary>
    private static string v_TempID = "";
    public static string TempID { get { return v_TempID; } set { v_TempID = value; } }
    private GridView gridview;
    private ListView PartnerListView;
    /// <summary>
    /// Becomes true only when the dark theme is actually applied; GridAdapterOff uses it to pick
    /// the text colour of decrypted messages.
    /// </summary>
    private static bool v_DisplayDarkMode = false;
    public static bool DisplayDarkMode { get { return v_DisplayDarkMode; } set { v_DisplayDarkMode = value; } }
    private SwipeRefreshLayout swipeContainer;
    /// <summary>
    /// itemlist holds partner names and Partnerlist their device IDs, appended in the same order by
    /// ReadDataByName, so a list position indexes both.
    /// </summary>
    private List<string> itemlist;
    private List<string> Partnerlist;
    private ArrayAdapter<string> adapter;
    /// <summary>
    /// async void: the settings reads are awaited before SetContentView, so the theme is chosen
    /// before any view is inflated.
    /// </summary>
    protected override async void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        if (MainActivity.SenderSMSUser == false)
        {
            Finish();
        }

        // The flag is consumed here, so the activity can only get past the check again after
        // MainActivity sets it once more.
        MainActivity.SenderSMSUser = false;

        utilitys _Utils = new utilitys();

        bool DarkModeEnabled = false;
        // Any stored value containing "1" counts as enabled; a missing setting (null) leaves dark
        // mode off.
        string DM = await _Utils.Vretrieveset("DarkModeEnabled");
        if (DM != null && DM.Contains("1"))
        {
            DarkModeEnabled = true;
        }
        // The dark theme needs the setting, API level 29 or higher and a night UI mode; the else
        // branch only runs when the setting is off or the API is lower, so an enabled setting on a
        // day-mode device calls no SetTheme here.
        if (DarkModeEnabled == true && (int)Build.VERSION.SdkInt >= 29)
        {
            Android.Content.Res.UiMode uiMode = Resources.Configuration.UiMode;

            // An exact equality with NightYes | TypeNormal, not a flag test, so a night mode
            // combined with any other UI type does not match.
            if (uiMode == (Android.Content.Res.UiMode.NightYes | Android.Content.Res.UiMode.TypeNormal))
            {
                SetTheme(Resource.Style.Theme_MyTheme_Dark);
                DisplayDarkMode = true;
            }
        }
        else
        {
            SetTheme(Resource.Style.Theme_MyTheme);
        }

        // The same ID goes to two places: VariablenPublic.DeviceHardwareID feeds DecryptMSG, and
        // DeviceID feeds GridAdapterOff.
        string DeviceIDText = await _Utils.Vretrieveset("DeviceID");
        if (DeviceIDText != null)
        {
            VariablenPublic.DeviceHardwareID = DeviceIDText.ToString();
            DeviceID = DeviceIDText.ToString();
        }

        SetContentView(Resource.Layout.sendsms);

        EmpfaengerBox = FindViewById<EditText>(Resource.Id.EmpfaengerBox);
        MessageBox = FindViewById<EditText>(Resource.Id.MessageBox);

        button1 = FindViewById<Button>(Resource.Id.button1);
        SMS1SIM0 = FindViewById<RadioButton>(Resource.Id.SMS1SIM0);
        SMS1SIM1 = FindViewById<RadioButton>(Resource.Id.SMS1SIM1);
        //Dual SIM Label One
        textView4 = FindViewById<TextView>(Resource.Id.textView4);
        textView2 = FindViewById<TextView>(Resource.Id.textView2);

        gridview = FindViewById<GridView>(Resource.Id.gridview);
        swipeContainer = FindViewById<SwipeRefreshLayout>(Resource.Id.SWIPE_REFRESH_LAYOUT);
        PartnerListView = FindViewById<ListView>(Resource.Id.PartnerListView);

        button1.Click += Button_Click;

        // The refresh spinner stays disabled; gridview_down enables it only while it reloads the
        // table.
        swipeContainer.Refreshing = false;
        swipeContainer.Enabled = false;

        Android.Content.Res.Resources res = Resources;

        bool SMSPermssion = false;
        bool SMSRecieve = false;

        if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.SendSms) == Android.Content.PM.Permission.Granted)
        {
            SMSPermssion = true;
        }
        if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReceiveSms) == Android.Content.PM.Permission.Granted)
        {
            SMSRecieve = true;
        }

        // Without send permission a dialog asks the user; yes goes to SMS_True and no to
        // SUW_False, and both end the activity.
        if (SMSPermssion == false)
        {
            TextToSpeechImplementation ttsR = new TextToSpeechImplementation();

            string MContent = "";
            string MSubject = "";
            string spokenText = "";

            MContent = res.GetString(Resource.String.p_mMFContent32);
            MSubject = res.GetString(Resource.String.p_mMFSubject32);

            spokenText = res.GetString(Resource.String.p_mMFContent32);

            AlertDialog.Builder dialog = new AlertDialog.Builder(this);
            dialog.SetTitle(MContent);
            dialog.SetMessage(MSubject);
            dialog.SetPositiveButton(res.GetString(Resource.String.text_yes), SMS_True);
            dialog.SetNegativeButton(res.GetString(Resource.String.text_no), SUW_False);
            dialog.Show();

            // The dialog text is also spoken when speech output is switched on in MainActivity.
            if (MainActivity.SpeachOn == true)
            {
                ttsR.Speak(this, spokenText);
            }
        }
        // Checked separately, so with both permissions missing two dialogs are shown on top of
        // each other.
        if (SMSRecieve == false)
        {
            TextToSpeechImplementation ttsR = new TextToSpeechImplementation();

            string MContent = "";
            string MSubject = "";
            string spokenText = "";

            MContent = res.GetString(Resource.String.page_smspermission2);
            MSubject = res.GetString(Resource.String.page_smspermission1);

            spokenText = res.GetString(Resource.String.page_smspermission1);

            AlertDialog.Builder dialog = new AlertDialog.Builder(this);
            dialog.SetTitle(MContent);
            dialog.SetMessage(MSubject);
            dialog.SetPositiveButton(res.GetString(Resource.String.text_yes), Rec_True);
            dialog.SetNegativeButton(res.GetString(Resource.String.text_no), SUW_False);
            dialog.Show();

            if (MainActivity.SpeachOn == true)
            {
                ttsR.Speak(this, spokenText);
            }
        }

        // Without phone-state permission it is requested with code 1 and SIM detection is skipped,
        // so DualSim stays false and SIM stays 0.
        if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReadPhoneState) != Android.Content.PM.Permission.Granted)
        {
            ActivityCompat.RequestPermissions(this, new string[] { Manifest.Permission.ReadPhoneState }, 1);
        }
        else
        {
            TelephonyManager tManager = (TelephonyManager)GetSystemService(Context.TelephonyService);
            // Slot indices 0 and 1; the state enum is compared through its ToString text.
            string SIM0 = tManager.GetSimState(0).ToString();
            string SIM1 = tManager.GetSimState(1).ToString();

            // Only when both slots report Ready are the SIM radio buttons shown, with slot 0
            // preselected and SIM set to 0.
            if (SIM0.Contains("Ready") && SIM1.Contains("Ready"))
            {
                DualSim = true;
                SMS1SIM0.Checked = true;
                SMS1SIM1.Checked = false;
                SIM = 0;

                SMS1SIM0.Visibility = ViewStates.Visible;
                SMS1SIM1.Visibility = ViewStates.Visible;
                textView4.Visibility = ViewStates.Visible; 

                SMS1SIM0.Click += SMS1SIM0_Change;
                SMS1SIM1.Click += SMS1SIM1_Change;
            }
            else
            {
                SMS1SIM0.Visibility = ViewStates.Gone;
                SMS1SIM1.Visibility = ViewStates.Gone;
                textView4.Visibility = ViewStates.Gone;
            }
            
        }

        string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

        try
        {
            var db0 = new SQLiteConnection(Path.Combine(folder, "SMSDatabase.db"));

            // With no database file only the empty table is created, so SMSOutputDB stays null and
            // the grid is hidden below.
            if (!File.Exists(folder + "/SMSDatabase.db"))
            {
                var db = new SQLiteConnection(Path.Combine(folder, "SMSDatabase.db"));
                db.CreateTable<SMSDatabaseDBB>();
                db.Close();
            }
            else
            {
                try
                {
                    int anzahl2 = db0.Table<SMSDatabaseDBB>().Count();
                    // Rows come back by descending Id, so the most recently inserted message is
                    // first; a missing table throws and the catch creates it.
                    SMSOutputDB = db0.Query<SMSDatabaseDBB>("select * from SMSDatabaseDBB ORDER BY Id DESC ");
                    db0.Close();
                }
                catch
                {
                    var db = new SQLiteConnection(Path.Combine(folder, "SMSDatabase.db"));
                    db.CreateTable<SMSDatabaseDBB>();
                    db.Close();
                }
            }
        }
        catch
        {

        }

        if (SMSOutputDB != null)
        {
            if (SMSOutputDB.Count > 0)
            {
                // The click, scroll and refresh handlers are only attached when rows exist, so an
                // empty inbox never offers row taps or pull-to-reload.
                gridview.Adapter = new GridAdapterOff(this, SMSOutputDB);
                gridview.Visibility = ViewStates.Visible;

                gridview.ItemClick += gridview_click;
                gridview.Scroll += gridview_scroll;
                gridview.ScrollStateChanged += gridview_down;
            }
            else
            {
                gridview.Visibility = ViewStates.Gone;
            }
        }
        else
        {
            gridview.Visibility = ViewStates.Gone;
        }

        // Created last; textView2_Click and PartnerListView_ItemClick depend on these lists being
        // non-null.
        itemlist = new List<string>();
        Partnerlist = new List<string>();

        textView2.Click += textView2_Click;

        PartnerListView.ItemClick += PartnerListView_ItemClick;

    }

    /// <summary>
    /// With MainActivity.HardwareSMSR set, the receive permission is requested if missing and the
    /// activity closes; otherwise a further dialog is shown whose two buttons both close it.
    /// </summary>
    private void Rec_True(object sender, DialogClickEventArgs e)
    {
        if (MainActivity.HardwareSMSR == true)
        {
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReceiveSms) != Android.Content.PM.Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this, new string[] { Manifest.Permission.ReceiveSms }, 1);
            }

            Finish();
            return;
        }

        TextToSpeechImplementation ttsR = new TextToSpeechImplementation();

        Android.Content.Res.Resources res = Resources;

        string MContent = "";
        string MSubject = "";
        string spokenText = "";

        MContent = res.GetString(Resource.String.page_smspermission3);
        MSubject = res.GetString(Resource.String.page_smspermission2);

        spokenText = res.GetString(Resource.String.page_smspermission2);

        AlertDialog.Builder dialog = new AlertDialog.Builder(this);
        dialog.SetTitle(MContent);
        dialog.SetMessage(MSubject);
        dialog.SetPositiveButton(res.GetString(Resource.String.text_yes), RecE_True);
        dialog.SetNegativeButton(res.GetString(Resource.String.text_no), SUW_False);
        dialog.Show();

        if (MainActivity.SpeachOn == true)
        {
            ttsR.Speak(this, spokenText);
        }

    }

    private void RecE_True(object sender, DialogClickEventArgs e)
    {
        Finish();
    }

    /// <summary>
    /// Requests the send permission when still missing and closes at once; the result of the
    /// request is not awaited here.
    /// </summary>
    private void SMS_True(object sender, DialogClickEventArgs e)
    {
        if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.SendSms) != Android.Content.PM.Permission.Granted)
        {
            ActivityCompat.RequestPermissions(this, new string[] { Manifest.Permission.SendSms }, 1);
        }

        Finish();
    }

    private void SUW_False(object sender, DialogClickEventArgs e)
    {
        Finish();
    }

    /// <summary>
    /// Maps the tapped position to a name in itemlist and asks DB_Partner for that name's device
    /// ID, which becomes the recipient.
    /// </summary>
    private async void PartnerListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
    {
        DB_Partner _partner = new DB_Partner();

        string selectedFromList = (itemlist[e.Position]);
        string Device_ID = await _partner.SearchSMSDeviceByName(selectedFromList);

        Android.Content.Res.Resources res = Resources;

        if (Device_ID != null)
        {
            // IDs of 5 characters or fewer are rejected with a toast, e.g. "12345" is refused
            // while a 6-character ID fills EmpfaengerBox.
            if (Device_ID.Length > 5)
            {
                EmpfaengerBox.Text = Device_ID.ToString();
            }
            else
            {
                try
                {
                    Toast.MakeText(this, res.GetString(Resource.String.ToastEmpty5), ToastLength.Long).Show();
                }
                catch { }
            }
        }

        // Whatever the lookup gave, the list is closed and the views hidden by textView2_Click are
        // restored.
        PartnerListView.Visibility = ViewStates.Invisible;
        button1.Visibility = ViewStates.Visible;

        if (DualSim == true)
        {
            SMS1SIM0.Visibility = ViewStates.Visible;
            SMS1SIM1.Visibility = ViewStates.Visible;
        }

        // gridvis records that textView2_Click hid the grid, so it is shown again only in that
        // case and the flag is cleared.
        if (gridvis == true)
        {
            gridview.Visibility = ViewStates.Visible;
            gridvis = false;
        }

    }

    /// <summary>
    /// itemlist is cleared here while ReadDataByName clears only Partnerlist, so repeated taps do
    /// not duplicate names.
    /// </summary>
    private async void textView2_Click(object sender, System.EventArgs e)
    {
        if (itemlist != null)
        {
            itemlist.Clear();
        }

        await ReadDataByName();

        // With no partners nothing changes on screen; otherwise the list replaces the send button,
        // grid and SIM choice.
        if (itemlist.Count > 0)
        {
            adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, itemlist);

            RunOnUiThread(() =>
            {
                adapter.NotifyDataSetChanged();
            });
            RunOnUiThread(() =>
            {
                PartnerListView.Adapter = adapter;
            });

            PartnerListView.Visibility = ViewStates.Visible;
            button1.Visibility = ViewStates.Invisible;
            // Contains is case-sensitive, so "Invisible" does not match and only a truly visible
            // grid is hidden and remembered.
            if (gridview.Visibility.ToString().Contains("Visible"))
            {
                gridvis = true;
                gridview.Visibility = ViewStates.Gone;
            }

            if (DualSim == true)
            {
                SMS1SIM0.Visibility = ViewStates.Invisible;
                SMS1SIM1.Visibility = ViewStates.Invisible;
            }
        }
    }

    /////////////////////////////////////////
    /// <summary>
    /// READ ALL PARTNER ENTRIES
    /// </summary> 
    private async Task<bool> ReadDataByName()
    {
        // Returns false only when LocationDB.db is missing; an empty table and a filled one both
        // return true.
        string dataBase = "LocationDB.db";

        var folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

        if (System.IO.File.Exists(folder + "/" + dataBase))
        {

            if (Partnerlist != null)
            {
                Partnerlist.Clear();
            }

            var db = new SQLiteConnection(Path.Combine(folder, dataBase));
            // Gives the method an await; the sqlite-net calls after it are synchronous.
            await Task.Delay(1);

            if (db.Table<LocationDB>().Count() == 0)
            {
                db.Close();
                return true;
            }
            else
            {
                // Each row adds its Name to itemlist and its DeviceID to Partnerlist, keeping the
                // two lists index-aligned.
                foreach (var message in db.Table<LocationDB>())
                {
                    itemlist.Add(message.Name);
                    Partnerlist.Add(message.DeviceID);
                }
                db.Close();
                return true;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Rows in the order the grid shows them, so a grid position indexes straight into this list.
    /// </summary>
    private List<SMSDatabaseDBB> SMSOutputDB;

    /// <summary>
    /// Set only when both SIM slots were ready in OnCreate; it decides whether the SIM radio
    /// buttons are shown again.
    /// </summary>
    private bool DualSim;

    /// <summary>
    /// True while the grid is hidden behind the partner list.
    /// </summary>
    private bool gridvis;

    /// <summary>
    /// Marks that the grid reported a scroll; gridview_down only reloads when no scroll was marked
    /// since the last Idle state.
    /// </summary>
    private void gridview_scroll(object sender, AbsListView.ScrollEventArgs e)
    {
        GridViewScroll = true;
    }

    bool GridViewScroll = false;
    int GridViewSCount = 0;

    /// <summary>
    /// On reaching the Idle scroll state with no scroll marked, shows the refresh spinner, waits
    /// 500 ms, rereads the table newest first and rebinds the grid; any failure hides the grid.
    /// </summary>
    private async void gridview_down(object sender, AbsListView.ScrollStateChangedEventArgs args)
    {
        var StateNow = args.ScrollState.ToString();

        if (StateNow.Contains("Idle"))
        {
            if (GridViewScroll == false)
            {
                GridViewSCount = GridViewSCount + 1;

                // The count was just incremented from 0 or more, so it is at least 1 here and the
                // reload proceeds.
                if (GridViewSCount > 0)
                {
                    swipeContainer.Enabled = true;
                    swipeContainer.Post(() =>
                    {
                        swipeContainer.Refreshing = true;
                    });

                    await Task.Delay(500);

                    try
                    {
                        string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

                        var db = new SQLiteConnection(Path.Combine(folder, "SMSDatabase.db"));

                        int anzahl2 = db.Table<SMSDatabaseDBB>().Count();
                        SMSOutputDB = db.Query<SMSDatabaseDBB>("select * from SMSDatabaseDBB ORDER BY Id DESC ");
                        db.Close();

                        if (SMSOutputDB != null)
                        {
                            if (SMSOutputDB.Count > 0)
                            {
                                gridview.Adapter = new GridAdapterOff(this, SMSOutputDB);
                            }
                            else
                            {
                                gridview.Visibility = ViewStates.Gone;
                            }
                        }
                        else
                        {
                            gridview.Visibility = ViewStates.Gone;
                        }
                    }
                    catch
                    {
                        gridview.Visibility = ViewStates.Gone;
                    }

                    // The spinner is stopped and disabled again and the counter reset, so the next
                    // Idle state starts from 0.
                    swipeContainer.Refreshing = false;
                    swipeContainer.Enabled = false;
                    GridViewSCount = 0;
                }
            }
        }

        // Every Idle state clears the scroll mark, whether or not a reload ran.
        if (StateNow.Contains("Idle"))
        {
            GridViewScroll = false;
        }

    }

    /// <summary>
    /// Stores the row's sender and Id in the statics used by the dialog buttons, then shows the
    /// decrypted text with sender and date.
    /// </summary>
    private async void gridview_click(object sender, AdapterView.ItemClickEventArgs e)
    {
        Android.Content.Res.Resources res = Resources;
        int pos = e.Position;

        Temp = SMSOutputDB[pos].Absender;
        TempID = SMSOutputDB[pos].Id.ToString();

        // The localized fallback text stays in place when DecryptMSG throws, so a row that cannot
        // be decrypted still opens a dialog.
        string _DecryptMSG = res.GetString(Resource.String.page_smspermission31);
        try
        {
            _DecryptMSG = await DecryptMSG(SMSOutputDB[pos].Text.ToString());
        }
        catch { }

        if (MainActivity.SpeachOn == true)
        {
            TextToSpeechImplementation tts = new TextToSpeechImplementation();
            tts.Speak(this, _DecryptMSG.ToString());
        }
        string Info = "ID : " + SMSOutputDB[pos].Id.ToString() + " \n \n" +
                      "Nachricht von : " + SMSOutputDB[pos].Absender + " \n \n" +
                      "Datum : " + SMSOutputDB[pos].PubDate.ToString() + "\n \n" +
                      "Nachricht : \n \n" + _DecryptMSG + "\n \n";
        AlertDialog.Builder dialog = new AlertDialog.Builder(this);
        dialog.SetTitle("Nachrichteninhalt");
        dialog.SetMessage(Info);
        // OK does nothing; the negative button deletes through AVR_DEL and the neutral button
        // replies through AVR_SMS.
        dialog.SetPositiveButton("OK", AVR_True);
        dialog.SetNegativeButton("löschen", AVR_DEL);
        dialog.SetNeutralButton("Antworten", AVR_SMS);
        dialog.Show();
    }

    /// <summary>
    /// Looks up the row by TempID, deletes it inside a transaction and reloads the grid; an Id no
    /// longer present deletes nothing but still reloads.
    /// </summary>
    private void AVR_DEL(object sender, DialogClickEventArgs e)
    {
        string dataBase = "SMSDatabase.db";

        var folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

        var db = new SQLiteConnection(Path.Combine(folder, dataBase));

        SMSDatabaseDBB ReturnDB = db.Query<SMSDatabaseDBB>("select * from SMSDatabaseDBB where Id = ?", TempID).FirstOrDefault();

        if (ReturnDB != null)
        {
            db.RunInTransaction(() =>
            {
                db.Delete(ReturnDB);
            });
        }

        SMSOutputDB = db.Query<SMSDatabaseDBB>("select * from SMSDatabaseDBB ORDER BY Id DESC ");
        db.Close();

        if (SMSOutputDB != null)
        {
            if (SMSOutputDB.Count > 0)
            {
                gridview.Adapter = new GridAdapterOff(this, SMSOutputDB);
            }
            else
            {
                // After deleting the last row the grid is hidden instead of being bound to an
                // empty adapter.
                gridview.Visibility = ViewStates.Gone;
            }
        }
        else
        {
            gridview.Visibility = ViewStates.Gone;
        }
    }

    /// <summary>
    /// Only fills EmpfaengerBox with the stored sender; the user still presses the send button.
    /// </summary>
    private void AVR_SMS(object sender, DialogClickEventArgs e)
    {
        EmpfaengerBox.Text = Temp;
    }

    private void AVR_True(object sender, DialogClickEventArgs e)
    {

    }

    /// <summary>
    /// The activity closes only when SendCryptoSMS returns true.
    /// </summary>
    private async void Button_Click(object sender, System.EventArgs e)
    {
        if (await SendCryptoSMS(MessageBox.Text, EmpfaengerBox.Text))
            Finish();
    }

    /// <summary>
    /// 0 sends through the default SmsManager, 1 through the second-SIM manager; OnCreate and the
    /// radio handlers only ever set these two values.
    /// </summary>
    public int SIM { get; private set; }
    /// <summary>
    /// The radio buttons are made exclusive by hand: checking one unchecks the other and switches
    /// SIM.
    /// </summary>
    private async void SMS1SIM0_Change(object sender, System.EventArgs e)
    {
        utilitys _Utils = new utilitys();

        if (SMS1SIM0.Checked == true)
        {
            SMS1SIM1.Checked = false;
            SIM = 0;
        }

        if (MainActivity.SpeachOn == true)
        {
            TextToSpeechImplementation tts = new TextToSpeechImplementation();
            tts.Speak(this, "Sim 0  aktiv.");
        }
    }

    private async void SMS1SIM1_Change(object sender, System.EventArgs e)
    {
        utilitys _Utils = new utilitys();

        if (SMS1SIM1.Checked == true)
        {
            SMS1SIM0.Checked = false;
            SIM = 1;
        }

        if (MainActivity.SpeachOn == true)
        {
            TextToSpeechImplementation tts = new TextToSpeechImplementation();
            tts.Speak(this, "Sim 1  aktiv.");
        }
    }
    /// <summary>
    /// Crypto SMS
    /// </summary>
    public async Task<bool> SendCryptoSMS(string Message, string Recipient)
    {
        if (ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, Manifest.Permission.SendSms) != Android.Content.PM.Permission.Granted)
            return false;

        // The text is encrypted before the permission-free work, so the ciphertext, not
        // MessageBox's plain text, is what is sent.
        var SMSContent = await Encrypt(Message.ToString());

        try
        {
            if (SIM == 0)
            {
                SmsManager sms = SmsManager.Default;
                // DivideMessage splits the ciphertext into SMS-sized parts that are sent as one
                // multipart message.
                var parts = sms.DivideMessage(SMSContent);
                sms.SendMultipartTextMessage(Recipient, null, parts, null, null);
            }
            if (SIM == 1)
            {
                SmsManager sms = utilitys.SmsManagerForSecondSim();
                var parts = sms.DivideMessage(SMSContent);
                sms.SendMultipartTextMessage(Recipient, null, parts, null, null);
            }
        }
        catch { return false; }

        return true;
    }

    /// <summary>
    /// Encrypt SMS
    /// </summary>
    public async Task<string> Encrypt(string Message)
    {
        var Encrypt_Key = Crypto.Encrypt(CryptoKey, CryptoKey);

        // The current UTC tick count, e.g. "638000000000000000", is encrypted with K and cut to 7
        // characters to form P.
        string key2 = DateTime.UtcNow.Ticks.ToString();

        String encryptionKey2 = Crypto.Encrypt(key2, Encrypt_Key);
        // Substring(0, 7) throws when the encrypted ticks are shorter than 7 characters.
        encryptionKey2 = encryptionKey2.Substring(0, 7);

        String EncryptMSG = Crypto.Encrypt(Message.ToString(), encryptionKey2 + Encrypt_Key);
        // P is stored in the clear at the front of the inner ciphertext so the receiver can
        // rebuild the inner key.
        EncryptMSG = encryptionKey2 + EncryptMSG;

        EncryptMSG = "EUSCrypt:" + Crypto.Encrypt(EncryptMSG.ToString(), Encrypt_Key);

        await Task.Delay(1);

        return EncryptMSG;
    }

    /// <summary>
    /// Decrypt SMS
    /// </summary>
    public async Task<string> DecryptMSG(string Message)
    {
        String Decrypt_Key = VariablenPublic.DeviceHardwareID;

        if (Decrypt_Key != null)
        {
            Decrypt_Key.ToString();
        }

        // Used as the outer-key suffix unless VariablenPublic.DeviceHardwareID is longer than 5
        // characters.
        String Decrypt_Trim = "YOUR_DEFAULT_KEY";

        if (VariablenPublic.DeviceHardwareID != null)
        {
            if (VariablenPublic.DeviceHardwareID.Length > 5)
            {
                Decrypt_Trim = VariablenPublic.DeviceHardwareID.Trim();
            }
        }



        // The stored text is decrypted as is; no "EUSCrypt:" tag is removed here.
        String decrypt_1 = Message.ToString();

        var Encrypt_Key = Crypto.Encrypt(CryptoKey, CryptoKey);
        Encrypt_Key = Encrypt_Key + Decrypt_Trim;
        String DecryptSMS_1 = Crypto.Decrypt(decrypt_1, Encrypt_Key);

        var decryptionKey2 = DecryptSMS_1.Substring(0, 7) + Encrypt_Key;

        // E.g. an outer plaintext "abcdefgXYZ" gives P "abcdefg" and inner ciphertext "XYZ"; fewer
        // than 7 characters makes Substring throw.
        String decrypt_2 = DecryptSMS_1.Substring(7, DecryptSMS_1.Length - 7);

        return Crypto.Decrypt(decrypt_2, decryptionKey2);
    }
}

/// <summary>
/// Grid adapter that shows each SMSDatabaseDBB row with its decrypted text, sender, date and Id.
/// </summary>
public class GridAdapterOff : BaseAdapter
{

    private Context context;
    /// <summary>
    /// Static and created once from the first context used, then shared by every adapter instance.
    /// </summary>
    static LayoutInflater inflater = null;
    static readonly object _syncLock = new object();
    private List<SMSDatabaseDBB> rSSOutput;
    private List<GridAdapterOff> rsscontent = new List<GridAdapterOff>();
    private SendSMS rSSView;
    private bool SpeachOn;

    string CryptoKey = "YOUR_CRYPTO_KEY";

    string Decrypt;

    public GridAdapterOff(Context c, List<SMSDatabaseDBB> rSSOutput)
    {
        this.rSSOutput = rSSOutput;
        context = c;
    }

    /// <summary>
    /// One cell per row in the list passed to the constructor.
    /// </summary>
    public override int Count => rSSOutput.Count;

    /// <summary>
    /// No item objects or ids are provided; gridview_click indexes SMSOutputDB by position instead.
    /// </summary>
    public override Java.Lang.Object GetItem(int position)
    {
        return null;
    }

    public override long GetItemId(int position)
    {
        return 0;
    }

    /// <summary>
    /// Reuses convertView when given and decrypts the row's text again on every bind.
    /// </summary>
    public override View GetView(int position, View convertView, ViewGroup parent)
    {
        if (inflater == null)
        {
            inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        }

        if (convertView == null)
        {
            convertView = inflater.Inflate(Resource.Layout.smsinbox, parent, false);
        }


        var textView1 = convertView.FindViewById<TextView>(Resource.Id.textView1);
        var textView2 = convertView.FindViewById<TextView>(Resource.Id.textView2);
        var textView3 = convertView.FindViewById<TextView>(Resource.Id.textView3);
        var IDText = convertView.FindViewById<TextView>(Resource.Id.textView4);

        string LogRSS = "";
        bool _Crypto = false;

        Android.Content.Res.Resources res = Android.App.Application.Context.Resources;

        try
        {
            // SendSMS.DeviceID is used when longer than 5 characters; a non-null shorter DeviceID
            // keeps the default key without trying DeviceHardwareID, because of the else-if.
            String Decrypt_Key = "YOUR_DEFAULT_KEY";
            if (SendSMS.DeviceID != null)
            {
                if (SendSMS.DeviceID.Length > 5)
                    Decrypt_Key = SendSMS.DeviceID.ToString();
            }
            else if (VariablenPublic.DeviceHardwareID != null)
            {
                if (VariablenPublic.DeviceHardwareID.Length > 5)
                    Decrypt_Key = VariablenPublic.DeviceHardwareID.Trim();
            }
            else
            {
                // Reached only when DeviceID is null; it is set to "0" and the default key is
                // used.
                SendSMS.DeviceID = "0";
            }

            String decrypt_1 = rSSOutput[position].Text.ToString();

            // Same two-layer scheme as SendSMS.DecryptMSG: outer key K plus the chosen key, then
            // the 7-character prefix plus K for the inner layer.
            var Encrypt_Key = Crypto.Encrypt(CryptoKey, CryptoKey);
            Encrypt_Key = Encrypt_Key + Decrypt_Key;
            String DecryptSMS_1 = Crypto.Decrypt(decrypt_1, Encrypt_Key);

            var decryptionKey2 = DecryptSMS_1.Substring(0, 7) + Encrypt_Key;

            String decrypt_2 = DecryptSMS_1.Substring(7, DecryptSMS_1.Length - 7);
            Decrypt = Crypto.Decrypt(decrypt_2, decryptionKey2);

            LogRSS = Decrypt.ToString();
            _Crypto = true;
        }
        catch { }

        // Any exception during decryption leaves _Crypto false, and the row then shows the
        // fallback text in red.
        if (_Crypto == false)
        {
            textView1.SetTextColor(Android.Graphics.Color.Red);
            LogRSS = res.GetString(Resource.String.page_smspermission31);
        }
        else
        {
            // Successful rows are light gray on the dark theme and black otherwise, matching what
            // OnCreate applied.
            if (SendSMS.DisplayDarkMode == true)
            {
                textView1.SetTextColor(Android.Graphics.Color.LightGray);
            }
            else
            {
                textView1.SetTextColor(Android.Graphics.Color.Black);
            }
        }

        textView1.Text = LogRSS;

        textView2.Text = rSSOutput[position].Absender.ToString();
        textView3.Text = (rSSOutput[position].PubDate).ToString();
        IDText.Text = rSSOutput[position].Id.ToString();


        return convertView;
    }

    /// <summary>
    /// Decrypt SMS
    /// </summary>
    public async Task<bool> DecryptMSG(string Message)
    {
        String decrypt_1 = Message;

        var Encrypt_Key = Crypto.Encrypt(CryptoKey, CryptoKey);
        String DecryptSMS_1 = Crypto.Decrypt(decrypt_1, Encrypt_Key);

        var decryptionKey2 = DecryptSMS_1.Substring(0, 7) + Encrypt_Key;

        String decrypt_2 = DecryptSMS_1.Substring(7, DecryptSMS_1.Length - 7);

        String _Decrypt = Crypto.Decrypt(decrypt_2, decryptionKey2);

        await Task.Delay(1);

        return true;
    }
}


/// <summary>
/// sqlite-net maps this class to a table named after it, which is the name the raw queries in
/// SendSMS use.
/// </summary>
public class SMSDatabaseDBB
{
    /// <summary>
    /// Auto-incremented, so sorting by Id descending lists the newest inserted message first.
    /// </summary>
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }

    /// <summary>
    /// Shown in the grid, stored in Temp on tap and copied into EmpfaengerBox by AVR_SMS.
    /// </summary>
    public string Absender { get; set; }
    /// <summary>
    /// Stored encrypted; GetView and DecryptMSG decrypt it for display.
    /// </summary>
    public string Text { get; set; }
    public DateTime PubDate { get; set; }
}
