/*
 * Builds text commands from two input boxes and sends each one as a raw push notification through
 * BW0AzureServices, after showing it in a toast. OnCreate first reads the dark-mode flag and
 * DeviceID from settings. It then binds the layout, disables most buttons, wires the handlers and
 * fills the partner list from the LocationDB table of a local SQLite file. The two text-change
 * handlers decide which buttons are enabled, and the recipient box feeds the Recipient field that
 * most commands embed. Searching swaps the buttons for the partner list, and tapping a name fills
 * the recipient box with that partner's device ID and brings the buttons back.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Widget;
using System.Collections.Generic;
using AlvaVel.Helpers;
using System.IO;
using SQLite;
using AndroidX.AppCompat.App;
using Android.Content.Res;

namespace AlvaVel.Common
{
    [Activity(Label = "@string/app_name", Theme = "@style/Theme.MyTheme", MainLauncher = false)]


    class RAWPush : Activity

    {
        /// <summary>
        /// Set to ON or OFF by the radio buttons and appended as the last field of the DEBUG,
        /// LTMODE and CTMODE commands. It starts as OFF to match the OFF radio button checked in
        /// OnCreate.
        /// </summary>
        String StateText = "OFF";
        EditText MessageBox;
        EditText EmpfaengerBox;
        Button button1;
        Button button2;
        Button button3;
        Button button4;
        Button button5;
        Button button6;
        Button button7;
        Button button8;
        Button button9;
        Button button10;
        Button button11;
        Button button12;
        Button button13;
        Button button14;
        RadioButton radioButton1;
        RadioButton radioButton2;
        ListView PartnerListView;
        /// <summary>
        /// itemlist holds the partner names in table order, and Partnerlist holds the matching
        /// device IDs at the same positions; ReadDataByName appends to both.
        /// </summary>
        List<string> itemlist;
        List<string> Partnerlist;
        ArrayAdapter<string> adapter;
        /// <summary>
        /// Static, so it applies to every instance; when true, the empty-search error is also
        /// spoken aloud.
        /// </summary>
        public static bool SpeachOn { get; set; } = false;
        string RAWMessage;
        /// <summary>
        /// The device's own ID from settings, or "0" when none is stored. It is the sender field in
        /// DIRECTMSG, GEOPUSH and ADDPARTNER and the first field in DELPARTNER.
        /// </summary>
        string DeviceID;
        public bool SMSPermission;
        /// <summary>
        /// Mirrors the recipient box and is updated on every change to it; the buttons whose
        /// commands use it start disabled.
        /// </summary>
        string Recipient;
        bool HZMessage;
        bool DualSIM;
        bool AllowFineLocation;

        /// <summary>
        /// Runs as async void. The layout, view bindings and handlers are set only after the
        /// awaited dark-mode and DeviceID reads complete, and the partner list is filled only after
        /// the database steps.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightYes;
            base.OnCreate(savedInstanceState);


            Helpers.utilitys myHelper = new Helpers.utilitys();
            bool DarkModeEnabled = false;
            // Any stored value containing "1" turns dark mode on; a missing key or any other value
            // leaves it off.
            var v3 = await myHelper.Vretrieveset("DarkModeEnabled");
            if (v3 != null)
            {
                if (v3.ToString().Contains("1"))
                {
                    DarkModeEnabled = true;
                }
            }

            var thisActivity = this;

            if (DarkModeEnabled)
            {
                // A theme is chosen only on Android 10 and later with dark mode on; otherwise no
                // theme is set here and the one from the Activity attribute stays.
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Q)
                {
                    // The whole UiMode value is compared with 33, so any other combination of mode
                    // bits selects the main theme instead of the dark one.
                    if ((int)thisActivity.Resources.Configuration.UiMode == 33)
                    {
                        thisActivity.SetTheme(Resource.Style.MineTheme_Dark);
                    }
                    else
                    {
                        thisActivity.SetTheme(Resource.Style.MineTheme_Main);
                    }
                }
            }


            var v2 = await myHelper.Vretrieveset("DeviceID");
            if (v2 != null)
            {
                DeviceID = v2.ToString();
            }
            else
            {
                DeviceID = "0";
            }

         

            SetContentView(Resource.Layout.activity_RAW);
            MessageBox = FindViewById<EditText>(Resource.Id.MessageBox);
            EmpfaengerBox = FindViewById<EditText>(Resource.Id.EmpfBox);
            button1 = FindViewById<Button>(Resource.Id.Register);
            button2 = FindViewById<Button>(Resource.Id.Debug);
            button3 = FindViewById<Button>(Resource.Id.DirectMSG);
            button4 = FindViewById<Button>(Resource.Id.GeoPush);
            button5 = FindViewById<Button>(Resource.Id.DELPARTNER);
            button6 = FindViewById<Button>(Resource.Id.ADDPARTNER);
            button7 = FindViewById<Button>(Resource.Id.LTMODE);
            button8 = FindViewById<Button>(Resource.Id.CTMODE);
            button9 = FindViewById<Button>(Resource.Id.NewAGB);
            button10 = FindViewById<Button>(Resource.Id.SMSGEO);
            button11 = FindViewById<Button>(Resource.Id.Info);
            button12 = FindViewById<Button>(Resource.Id.RAW);
            button13 = FindViewById<Button>(Resource.Id.SearchEveryone);
            button14 = FindViewById<Button>(Resource.Id.TOASTBROKER);
            radioButton1 = FindViewById<RadioButton>(Resource.Id.radioButtonON);
            radioButton2 = FindViewById<RadioButton>(Resource.Id.radioButtonOFF);
            PartnerListView = FindViewById<ListView>(Resource.Id.PartnerList);
            radioButton1.Checked = false;
            radioButton2.Checked = true;
            // Every button except button9 and button13 starts disabled; the text-change handlers
            // enable them once the boxes hold text.
            button1.Enabled = false;
            button2.Enabled = false;
            button3.Enabled = false;
            button4.Enabled = false;
            button5.Enabled = false;
            button6.Enabled = false;
            button7.Enabled = false;
            button8.Enabled = false;
            button10.Enabled = false;
            button11.Enabled = false;
            button12.Enabled = false;
            button14.Enabled = false;


            MessageBox.TextChanged += MessageBox_TextChange;
            EmpfaengerBox.TextChanged += EmpfaengerBox_TextChange;
            button1.Click += Register_Click;
            button2.Click += Debug_Click;
            button3.Click += DirectMSG_Click;
            button4.Click += GeoPush_Click;
            button5.Click += DELPARTNER_Click;
            button6.Click += ADDPARTNER_Click;
            button7.Click += LTMODE_Click;
            button8.Click += CTMODE_Click;
            button9.Click += NewAGB_Click;
            button10.Click += SMSGEO_Click;
            button11.Click += Info_Click;
            button12.Click += RAW_Click;
            button13.Click += SearceEveryone;
            button14.Click += TOASTBROKER_Click;
            // Click is used, so these handlers run only on user taps and keep the pair exclusive
            // by hand.
            radioButton1.Click += radioButton1_Change;
            radioButton2.Click += radioButton2_Change;


            itemlist = new List<string>();
            Partnerlist = new List<string>();
            AlvaVel.Helpers.DB_Partner myDB1 = new AlvaVel.Helpers.DB_Partner();
            // The database step is awaited before ReadDataByName looks for the LocationDB.db file.
            await myDB1.CreateDB();


            // When the file is missing, nothing is bound here. The item-click handler is
            // subscribed only here and only once, so later searches that replace the adapter do
            // not add more handlers.
            if (await ReadDataByName())
            {
                adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, itemlist);
                PartnerListView.Adapter = adapter;
                PartnerListView.ItemClick += PartnerListView_ItemClick;
            }


        }

        /// <summary>
        /// Shows the command in a long toast and ignores any toast error, so the push is still
        /// attempted. It then awaits the raw notification send; errors from the send are not caught
        /// here, and true is returned once it completes.
        /// </summary>
        public async Task<bool> SendRAW(String toastMessage)
        {
            try
            {
                Toast.MakeText(this, toastMessage, ToastLength.Long).Show();
            }
            catch
            {
            }
            BW0AzureServices myAzure = new BW0AzureServices();
            await myAzure.SendRawNotificationAsync(toastMessage);
            return true;
        }

        /// <summary>
        /// Commands are colon-separated fields after a keyword; for Recipient abc this sends
        /// TOASTBROKER:abc.
        /// </summary>
        async void TOASTBROKER_Click(object sender, EventArgs e)
        {
            await SendRAW("TOASTBROKER:" + Recipient);
        }

      
        /// <summary>
        /// Clears itemlist before reloading because ReadDataByName only appends to it. When the
        /// database file is missing or the table is empty, the list stays empty and the error is
        /// shown instead.
        /// </summary>
        async void SearceEveryone(object sender, EventArgs e)
        {

            var res = Resources;
            if (itemlist != null)
            {
                itemlist.Clear();
            }
            await ReadDataByName();
            if (itemlist.Count > 0)
            {
                adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, itemlist);
                RunOnUiThread(() => { adapter.NotifyDataSetChanged(); });
                RunOnUiThread(() => { PartnerListView.Adapter = adapter; });

                // Buttons 1 to 13 are hidden while the list is shown; button14 stays visible.
                PartnerListView.Visibility = Android.Views.ViewStates.Visible;
                button1.Visibility = Android.Views.ViewStates.Invisible;
                button2.Visibility = Android.Views.ViewStates.Invisible;
                button3.Visibility = Android.Views.ViewStates.Invisible;
                button4.Visibility = Android.Views.ViewStates.Invisible;
                button5.Visibility = Android.Views.ViewStates.Invisible;
                button6.Visibility = Android.Views.ViewStates.Invisible;
                button7.Visibility = Android.Views.ViewStates.Invisible;
                button8.Visibility = Android.Views.ViewStates.Invisible;
                button9.Visibility = Android.Views.ViewStates.Invisible;
                button10.Visibility = Android.Views.ViewStates.Invisible;
                button11.Visibility = Android.Views.ViewStates.Invisible;
                button12.Visibility = Android.Views.ViewStates.Invisible;
                button13.Visibility = Android.Views.ViewStates.Invisible;
            }
            else
            {
                try
                {
                    Toast.MakeText(this, res.GetString(Resource.String.ERROR064), ToastLength.Long).Show();
                }
                catch
                {
                }

                // The same error text is spoken only when the static SpeachOn flag is on.
                if (SpeachOn)
                {
                    TextToSpeechImplementation TChelper = new TextToSpeechImplementation();
                    TChelper.Speak(this, res.GetString(Resource.String.ERROR064));
                }
            }
        }
      

        /// <summary>
        /// Hides the list and shows buttons 1 to 13 again, then looks up the device ID by the
        /// tapped name.
        /// </summary>
        async void PartnerListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            DB_Partner myDB = new DB_Partner();
            CharConverters DeCode = new CharConverters();

            PartnerListView.Visibility = Android.Views.ViewStates.Invisible;
            button1.Visibility = Android.Views.ViewStates.Visible;
            button2.Visibility = Android.Views.ViewStates.Visible;
            button3.Visibility = Android.Views.ViewStates.Visible;
            button4.Visibility = Android.Views.ViewStates.Visible;
            button5.Visibility = Android.Views.ViewStates.Visible;
            button6.Visibility = Android.Views.ViewStates.Visible;
            button7.Visibility = Android.Views.ViewStates.Visible;
            button8.Visibility = Android.Views.ViewStates.Visible;
            button9.Visibility = Android.Views.ViewStates.Visible;
            button10.Visibility = Android.Views.ViewStates.Visible;
            button11.Visibility = Android.Views.ViewStates.Visible;
            button12.Visibility = Android.Views.ViewStates.Visible;
            button13.Visibility = Android.Views.ViewStates.Visible;

            string ItemsTest = itemlist[e.Position];
            string DeviceIDSearched = await myDB.SearchDeviceByName(ItemsTest);

            // An empty result leaves the recipient box unchanged. Otherwise, setting its text
            // fires EmpfaengerBox_TextChange, which updates Recipient and the button states.
            if (DeviceIDSearched.Length > 0)
            {
                EmpfaengerBox.Text = DeviceIDSearched;
            }

        }
        /// <summary>
        /// Returns false without touching either list when LocationDB.db is absent from the
        /// personal folder, and true whenever the file exists, even with an empty table.
        /// Partnerlist is cleared here but itemlist is not, so callers clear itemlist first. For
        /// example, two rows give two names in itemlist and two device IDs in Partnerlist at
        /// matching positions.
        /// </summary>
        async Task<bool> ReadDataByName()
        {
            string Spath = "LocationDB.db";
            var folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            if (System.IO.File.Exists(folder + "/" + Spath))
            {
                if (Partnerlist != null)
                {
                    Partnerlist.Clear();
                }
                // The second argument asks sqlite-net to store DateTime values as ticks; the
                // connection is closed on both result branches.
                var DBase = new SQLiteConnection(Path.Combine(folder, Spath), true);
                await Task.Delay(1);
                if (DBase.Table<LocationDB>().Count() != 0)
                {
                    foreach (LocationDB item in DBase.Table<LocationDB>())
                    {
                        itemlist.Add(item.Name);
                        Partnerlist.Add(item.DeviceID);
                    }
                    DBase.Close();
                    return true;
                }
                else
                {
                    DBase.Close();
                    return true;
                }

            }

            else
            {
                return false;
            }
        }
        async void Register_Click(object sender, EventArgs e)
        {
            await SendRAW("REGISTER:" + MessageBox.Text);

        }

        async void Debug_Click(object sender, EventArgs e)
        {
            await SendRAW("DEBUG:" + Recipient + ":" + StateText);


        }

        async void DirectMSG_Click(object sender, EventArgs e)
        {
            await SendRAW("DIRECTMSG:" + Recipient + ":" + DeviceID + ":" + MessageBox.Text);

        }

        async void GeoPush_Click(object sender, EventArgs e)
        {
            await SendRAW("GEOPUSH:" + Recipient + ":" + DeviceID);

        }

        /// <summary>
        /// Unlike the other partner commands, the own DeviceID comes first and the recipient
        /// second.
        /// </summary>
        async void DELPARTNER_Click(object sender, EventArgs e)
        {
            await SendRAW("DELPARTNER:" + DeviceID + ":" + Recipient);

        }

        async void ADDPARTNER_Click(object sender, EventArgs e)
        {
            await SendRAW("ADDPARTNER:" + Recipient + ":" + DeviceID + ":" + MessageBox.Text);

        }

        async void LTMODE_Click(object sender, EventArgs e)
        {
            await SendRAW("LTMODE:" + Recipient + ":" + StateText);

        }

        async void CTMODE_Click(object sender, EventArgs e)
        {
            await SendRAW("CTMODE:" + Recipient + ":" + StateText);

        }

        async void NewAGB_Click(object sender, EventArgs e)
        {
            await SendRAW("NEWAGB:" + MessageBox.Text);

        }

        async void SMSGEO_Click(object sender, EventArgs e)
        {
            await SendRAW("SMSGEO:" + Recipient);

        }

        async void Info_Click(object sender, EventArgs e)
        {
            await SendRAW("INFO:" + MessageBox.Text);

        }

        /// <summary>
        /// Sends the message text alone, with no keyword prefix.
        /// </summary>
        async void RAW_Click(object sender, EventArgs e)
        {
            await SendRAW(MessageBox.Text);

        }
        /// <summary>
        /// Enables the six buttons whose commands need a recipient as soon as the box holds text,
        /// regardless of the message box. Recipient is set first so those commands pick up the new
        /// value.
        /// </summary>
        void EmpfaengerBox_TextChange(object sender, Android.Text.TextChangedEventArgs e)
        {
            Recipient = EmpfaengerBox.Text;
            if (EmpfaengerBox.Text.Length > 0)
            {
                button10.Enabled = true;
                button4.Enabled = true;
                button2.Enabled = true;
                button7.Enabled = true;
                button8.Enabled = true;
                button14.Enabled = true;
            }
            else
            {
                button10.Enabled = false;
                button4.Enabled = false;
                button2.Enabled = false;
                button7.Enabled = false;
                button8.Enabled = false;
                button14.Enabled = false;
            }
        }

        /// <summary>
        /// Button states depend on which box changed last. With a recipient already typed, clearing
        /// the message disables buttons 2 to 8 even though a recipient is present, and editing the
        /// recipient again re-enables 2, 4, 7, 8, 10 and 14. Button10 is set only when both boxes
        /// hold text and is otherwise left as it was; button14 is never touched here.
        /// </summary>
        void MessageBox_TextChange(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (MessageBox.Text.Length > 0)
            {
                button1.Enabled = true;
                button11.Enabled = true;
                button12.Enabled = true;
                if (EmpfaengerBox.Text.Length > 0)
                {
                    button2.Enabled = true;
                    button3.Enabled = true;
                    button4.Enabled = true;
                    button5.Enabled = true;
                    button6.Enabled = true;
                    button7.Enabled = true;
                    button8.Enabled = true;
                    button10.Enabled = true;
                }
                else
                {
                    button2.Enabled = false;
                    button3.Enabled = false;
                    button4.Enabled = false;
                    button5.Enabled = false;
                    button6.Enabled = false;
                    button7.Enabled = false;
                    button8.Enabled = false;
                }
            }
            else
            {
                button1.Enabled = false;
                button11.Enabled = false;
                button12.Enabled = false;
                button2.Enabled = false;
                button3.Enabled = false;
                button4.Enabled = false;
                button5.Enabled = false;
                button6.Enabled = false;
                button7.Enabled = false;
                button8.Enabled = false;

            }
        }

        /// <summary>
        /// A tap on one radio button unchecks the other and sets StateText, which is read only by
        /// commands sent afterwards.
        /// </summary>
        void radioButton1_Change(object sender, EventArgs e)
        {
            if (radioButton1.Checked)
            {
                radioButton2.Checked = false;
                StateText = "ON";
            }
        }

        void radioButton2_Change(object sender, EventArgs e)
        {
            if (radioButton2.Checked)
            {
                radioButton1.Checked = false;
                StateText = "OFF";
            }
        }

    

    }
}
