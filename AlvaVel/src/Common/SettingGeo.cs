/*
 * Loads stored settings into one form and saves each change straight back through utilitys under a
 * fixed key. The form holds five SMS recipients with SIM choices, alert and home-zone switches, a
 * home-zone centre with two radii, and a partner device as message recipient. OnCreate finds the
 * views, starts SetToggle without awaiting it, attaches the handlers, and then checks SMS and
 * location permissions; it may close the activity after a background-location wait. SetToggle
 * applies licence locks and fills every control, and the DualSim flag it sets decides whether the
 * text handlers show SIM buttons. The partner picker reads LocationDB.db into the parallel
 * itemlist/Partnerlist pair, and OnDestroy blanks short numbers and raises update flags before a
 * consistency check.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AlvaVel.Helpers;
using Android;
using Android.Gms.Location;
using System;
using System.Threading.Tasks;
using ZXing.Aztec.Internal;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Text;
using static Android.Provider.ContactsContract;
using SQLite;
using System.Collections.Generic;
using AlvaVel;
using AlvaVel.BackHelpers;
using static Android.Gms.Common.Apis.Api;

namespace AlvaVel.Common
{
    /// <summary>
    /// Settings screen. Every control writes its key through utilitys as soon as it changes, so
    /// there is no separate save step. Flags are stored as "1"/"0" strings and read back with
    /// Contains("1").
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/Theme.MyTheme", MainLauncher = false)]
    internal class SettingGeo : Activity
    {
        /// <summary>
        /// Store accessor shared by SetToggle and most handlers. OnCreate, KeyPress, OnBackPressed
        /// and the SIM handlers create their own utilitys instances and use the same key names.
        /// </summary>
        utilitys _util = new utilitys();

        /// <summary>
        /// Recipient n is stored under AlertSMSn. SenderTextSpeach tells these fields apart only by
        /// looking for "SMS1" to "SMS5" in sender.ToString().
        /// </summary>
        EditText SMS1, SMS2, SMS3, SMS4, SMS5;
        /// <summary>
        /// One pair per recipient. SIM0 stores "0" and SIM1 stores "1" under SMSnSIM, and the click
        /// handlers keep each pair exclusive by unchecking the partner button.
        /// </summary>
        RadioButton SMS1SIM0, SMS1SIM1, SMS2SIM0, SMS2SIM1;
        RadioButton SMS3SIM0, SMS3SIM1, SMS4SIM0, SMS4SIM1, SMS5SIM0, SMS5SIM1;

        /// <summary>
        /// Free SMS text, written in full to AlertSMSText on every text change and reloaded from
        /// that key in SetToggle.
        /// </summary>
        MultiAutoCompleteTextView Kurznachricht;

        /// <summary>
        /// Home-zone centre as raw text. It is saved to GeoFenceLali1/GeoFenceLong1 on each change
        /// and reloaded from those keys, with no check that the text is a number.
        /// </summary>
        EditText Lalitude, Longitude;



        /// <summary>
        /// Two radius fields saved as raw text under GeoFenceR1 and GeoFenceR2. Like the
        /// coordinates, they are locked without the geo licence.
        /// </summary>
        EditText Radius1, Radius2;

        /// <summary>
        /// Shows the chosen partner's name. The matching DeviceID is what goes into GeoMSGID.
        /// </summary>
        EditText ToastEmpf;

        /// <summary>
        /// Each switch has one "1"/"0" key: AlertActive, AlertSendPos, AlertSendID, GeoSearchMe,
        /// GeoFenceAktiv and GeoFenceSMS, in declaration order.
        /// </summary>
        Switch AlarmSenden, PositionSenden, DeviceIDsenden, SearchMe, HomeZoneAktiv, HomeZoneSMSsenden;

        /// <summary>
        /// Stored under GeoAutoRestart and ButtonGUI. These are the only switches that SetToggle
        /// gives a stored default when the key is missing.
        /// </summary>
        Switch ARestart, ButtonGUI;

        /// <summary>
        /// Shown by OpenPartnerList when partners exist, and hidden again as soon as an item is
        /// picked.
        /// </summary>
        ListView PartnerListView;

        /// <summary>
        /// itemlist holds partner names and Partnerlist the DeviceIDs at the same positions.
        /// </summary>
        List<string> itemlist;
        List<string> Partnerlist;
        /// <summary>
        /// Rebuilt on each OpenPartnerList call over the itemlist object itself, so the list shows
        /// whatever itemlist holds at that moment.
        /// </summary>
        ArrayAdapter<string> adapter;

        /// <summary>
        /// Tapping this label opens the partner list. SetToggle hides it when no partner is
        /// registered.
        /// </summary>
        TextView textToastE;
        /// <summary>
        /// Fills the coordinate fields from stored or current location. It is disabled along with
        /// the other home-zone controls when the geo licence is missing.
        /// </summary>
        Button posbtn;

        /// <summary>
        /// Set only by SetToggle. Until then, the text handlers keep the SIM buttons hidden.
        /// </summary>
        bool DualSim = false;

        /// <summary>
        /// Static, so the value is shared by every instance of this activity and outlives it.
        /// </summary>
        public static bool SpeachOn { get; set; }


        /// <summary>
        /// The order matters. Theme before layout, layout before FindViewById, views before
        /// SetToggle, which writes to all of them. After the first await the activity is already on
        /// screen, so the SpeachOn read, the permission checks and the polling loop run while the
        /// user can interact.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
            {
                // DefaultNightMode is process-wide, so this applies to AppCompat activities
                // started later too, whatever DarkModeEnabled says. It is set before
                // base.OnCreate.
                AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightYes;
            }
            base.OnCreate(savedInstanceState);

            // A separate utilitys instance for the reads and writes in OnCreate. It uses the same
            // keys as _util.
            var prog = new utilitys();

            bool DarkModeEnabled = false;
            // This is awaited after base.OnCreate but before SetContentView, so SetTheme below
            // still takes effect for the inflated layout.
            var DarkNode = await prog.Vretrieveset("DarkModeEnabled");
            if (DarkNode != null)
            {
                if (DarkNode.Contains("1"))
                {
                    DarkModeEnabled = true;
                }
            }

            // With DarkModeEnabled false, SetTheme is not called at all, and the theme from the
            // Activity attribute stays in force.
            if (DarkModeEnabled)
            {
                if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
                {
                    var nightModeFlags = Resources.Configuration.UiMode;
                    // Compares the whole UiMode value, not single flags. Any other type bit
                    // alongside NightYes falls to Theme_MyTheme.
                    if (nightModeFlags == (Android.Content.Res.UiMode.NightYes | Android.Content.Res.UiMode.TypeNormal))
                    {
                        // The theme must be set before SetContentView for the inflated views to
                        // use it. Below API 29, DarkModeEnabled has no effect here.
                        SetTheme(Resource.Style.Theme_Dark);
                    }
                    else
                    {
                        SetTheme(Resource.Style.Theme_MyTheme);
                    }
                }
            }

            // Any SetTheme call has to come before this line; after inflation a theme change no
            // longer restyles these views.
            SetContentView(Resource.Layout.SettingsGeo);

            // Each id has to exist in the SettingsGeo layout. FindViewById returns null for a
            // missing id, and the handler attachments below would then throw a
            // NullReferenceException.
            SMS1 = FindViewById<EditText>(Resource.Id.sms1);
            SMS2 = FindViewById<EditText>(Resource.Id.sms2);
            SMS3 = FindViewById<EditText>(Resource.Id.sms3);
            SMS4 = FindViewById<EditText>(Resource.Id.sms4);
            SMS5 = FindViewById<EditText>(Resource.Id.sms5);

            SMS1SIM0 = FindViewById<RadioButton>(Resource.Id.sms1sim0);
            SMS1SIM1 = FindViewById<RadioButton>(Resource.Id.sms1sim1);
            SMS2SIM0 = FindViewById<RadioButton>(Resource.Id.sms2sim0);
            SMS2SIM1 = FindViewById<RadioButton>(Resource.Id.sms2sim1);
            SMS3SIM0 = FindViewById<RadioButton>(Resource.Id.sms3sim0);
            SMS3SIM1 = FindViewById<RadioButton>(Resource.Id.sms3sim1);
            SMS4SIM0 = FindViewById<RadioButton>(Resource.Id.sms4sim0);
            SMS4SIM1 = FindViewById<RadioButton>(Resource.Id.sms4sim1);
            SMS5SIM0 = FindViewById<RadioButton>(Resource.Id.sms5sim0);
            SMS5SIM1 = FindViewById<RadioButton>(Resource.Id.sms5sim1);

            Kurznachricht = FindViewById<MultiAutoCompleteTextView>(Resource.Id.kurznachricht);

            Lalitude = FindViewById<EditText>(Resource.Id.Lalitude);
            Longitude = FindViewById<EditText>(Resource.Id.Longitude);

            Radius1 = FindViewById<EditText>(Resource.Id.Radius1);
            Radius2 = FindViewById<EditText>(Resource.Id.Radius2);

            ToastEmpf = FindViewById<EditText>(Resource.Id.ToastEmpf);
            posbtn = FindViewById<Button>(Resource.Id.Posbtn);

            // The six behaviour switches. SetToggle may disable HomeZoneAktiv and
            // HomeZoneSMSsenden according to licence.
            AlarmSenden = FindViewById<Switch>(Resource.Id.tglAlarm);
            PositionSenden = FindViewById<Switch>(Resource.Id.tglPossenden);
            DeviceIDsenden = FindViewById<Switch>(Resource.Id.tglDeviceID);
            SearchMe = FindViewById<Switch>(Resource.Id.tglSearchMe);
            HomeZoneAktiv = FindViewById<Switch>(Resource.Id.tglHomeZoneA);
            HomeZoneSMSsenden = FindViewById<Switch>(Resource.Id.tglHomeZSMS);

            // Auto-restart and on-screen button switches. Both also copy AlarmSenden.Checked into
            // VariablenPublic.AlertActive when clicked.
            ARestart = FindViewById<Switch>(Resource.Id.tglARestart);
            ButtonGUI = FindViewById<Switch>(Resource.Id.tglGui);

            PartnerListView = FindViewById<ListView>(Resource.Id.PartnerListView);

            textToastE = FindViewById<TextView>(Resource.Id.textToastE);

            // SetToggle runs without being awaited. Whatever it sets after its first real await
            // happens with the handlers below already attached, so loaded texts pass through the
            // TextChanged handlers and are written back to the same keys.
            SetToggle();

            // Switches and SIM buttons use Click, not CheckedChange. Setting Checked from code, as
            // SetToggle does, raises no Click, so loading values neither saves nor speaks them
            // again.
            AlarmSenden.Click += tglAlarm;
            PositionSenden.Click += tglPossenden;
            DeviceIDsenden.Click += tglDeviceID;
            SearchMe.Click += tglSearchMe;
            HomeZoneAktiv.Click += tglHomeZoneA;
            HomeZoneSMSsenden.Click += tglHomeZSMS;

            // The position button reads stored or live coordinates into the two fields, and their
            // TextChanged handlers then save them.
            posbtn.Click += Posbtn_Click;

            ARestart.Click += tglARestart;
            ButtonGUI.Click += tglGui_Click;

            // TextChanged fires on each edit, so every keystroke writes the whole current text to
            // its key. Clearing a field saves "".
            Kurznachricht.TextChanged += SMSMSG_Change;
            Lalitude.TextChanged += Lali_Change;
            Longitude.TextChanged += Longi_Change;

            Radius1.TextChanged += Radius1_Change;
            Radius2.TextChanged += Radius2_Change;

            // Each SIM button has its own handler, which unchecks its partner and saves that
            // recipient's SMSnSIM key.
            SMS1SIM0.Click += SMS1SIM0_Change;
            SMS1SIM1.Click += SMS1SIM1_Change;
            SMS2SIM0.Click += SMS2SIM0_Change;
            SMS2SIM1.Click += SMS2SIM1_Change;
            SMS3SIM0.Click += SMS3SIM0_Change;
            SMS3SIM1.Click += SMS3SIM1_Change;
            SMS4SIM0.Click += SMS4SIM0_Change;
            SMS4SIM1.Click += SMS4SIM1_Change;
            SMS5SIM0.Click += SMS5SIM0_Change;
            SMS5SIM1.Click += SMS5SIM1_Change;

            // The number handlers save only texts containing "+", and they toggle the SIM pair's
            // visibility from the text length and DualSim.
            SMS1.TextChanged += SMS1_Changed;
            SMS2.TextChanged += SMS2_Changed;
            SMS3.TextChanged += SMS3_Changed;
            SMS4.TextChanged += SMS4_Changed;
            SMS5.TextChanged += SMS5_Changed;

            // The six text fields share one KeyPress and one FocusChange handler. SenderTextSpeach
            // works out the field from sender.ToString() text.
            SMS1.KeyPress += KeyPress;
            SMS1.FocusChange += FocusChange;
            SMS2.KeyPress += KeyPress;
            SMS2.FocusChange += FocusChange;
            SMS3.KeyPress += KeyPress;
            SMS3.FocusChange += FocusChange;
            SMS4.KeyPress += KeyPress;
            SMS4.FocusChange += FocusChange;
            SMS5.KeyPress += KeyPress;
            SMS5.FocusChange += FocusChange;

            // The message field is matched in SenderTextSpeach by the lower-case substring
            // "nachricht".
            Kurznachricht.KeyPress += KeyPress;
            Kurznachricht.FocusChange += FocusChange;

            // The label opens the picker, and the item click stores the choice. Both depend on
            // itemlist and Partnerlist having the same order.
            textToastE.Click += OpenPartnerList;
            PartnerListView.ItemClick += PartnerListView_ItemClick;

            // Both lists start empty. ReadDataByName fills them in step, and OpenPartnerList or
            // SetToggle appends one extra empty-ID pair at the end.
            itemlist = new List<string>();
            Partnerlist = new List<string>();

            // A missing key turns speech on and stores "1". A stored value without "1" never sets
            // SpeachOn to false here, so the static keeps its earlier value.
            var spch = await prog.Vretrieveset("SpeachOn");
            if (spch != null)
            {
                if (spch.Contains("1"))
                {
                    SpeachOn = true;
                }
            }
            else
            {
                await prog.Vsaveset("SpeachOn", "1");
                SpeachOn = true;
            }


            // The recipient field is never edited by hand. It is filled only from the partner list
            // opened through textToastE.
            ToastEmpf.Enabled = false;

            // Request code 1. RequestPermissions returns at once without waiting for the user's
            // answer, so the location checks below run straight away.
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.SendSms) != Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this, new String[] { Manifest.Permission.SendSms }, 1);
            }

            bool Ploc = false;
            // Without fine location the notice is shown, and the background-location check and
            // wait below are skipped.
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessFineLocation) != Permission.Granted)
            {
                UserNotice DataUse = new UserNotice();
                DataUse.DialogMessageLocation(this);
            }
            else 
            {
                Ploc = true;
            }

            if (Ploc)
            {
                // Background location is a separate permission only from API 29, so older versions
                // skip this notice.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
                {
                    if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessBackgroundLocation) != Permission.Granted)
                    {
                        UserNotice UserNotice = new UserNotice();
                        UserNotice.DialogMessageBackgroundLocation(this);
                    }
                }
            }

            // These are used only on API 29 and later, with fine location granted and background
            // location still missing. Permissionfail starts true, so the failure dialog appears
            // unless one of the polls saw a grant.
            int CounterW = 0;
            bool SleepWait = false;
            bool Permissionfail = true;

            // Checked again instead of reusing Ploc, so a fine-location grant made after the first
            // check also leads into the wait below.
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessFineLocation) == Permission.Granted)
            {
                if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
                {
                    if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessBackgroundLocation) != Permission.Granted)
                    {
                        // Polls once a second and always runs 11 rounds (about 11 s), even if the
                        // permission arrives sooner. A grant in any round clears Permissionfail.
                        do
                        {
                            // Example: a grant in round 3 sets Permissionfail to false, but the
                            // loop still waits until CounterW reaches 11, about 11 s after it
                            // started.
                            await Task.Delay(1000);
                            CounterW++;
                            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessBackgroundLocation) == Permission.Granted)
                            {
                                Permissionfail = false;
                            }
                            if (CounterW == 11)
                            {
                                SleepWait = true;
                            }
                        }
                        while (SleepWait == false);

                        // Reached only after the full polling loop. A grant in any round skips the
                        // dialog and the forced close.
                        if (Permissionfail)
                        {
                            try
                            {
                                // SetCancelable(true) lets the user dismiss the dialog without OK.
                                // The activity is then closed only by the delayed Finish below.
                                new AndroidX.AppCompat.App.AlertDialog.Builder(this)
                                .SetCancelable(true)
                                .SetPositiveButton(Resource.String.btnOk, Press_OK_BS)
                                .SetMessage(Resource.String.TXTBackFail)
                                .SetTitle(Resource.String.TXTPERM3)
                                .Show();

                                // The activity closes 10 s after the dialog appears whether or not
                                // OK was pressed. OK only closes it sooner.
                                await Task.Delay(10000);
                                // The empty catch swallows any exception from building the dialog
                                // or from Finish, and OnCreate simply ends.
                                Finish();
                            }
                            catch { }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// OK closes the activity at once. The Finish in OnCreate still runs when its 10 s delay
        /// ends.
        /// </summary>
        private void Press_OK_BS(object sender, DialogClickEventArgs e)
        {
            try
            {
                Finish();
            }
            catch { }
        }

        /// <summary>
        /// itemlist and Partnerlist are parallel: the label goes into ToastEmpf, and the DeviceID
        /// at the same position is stored as GeoMSGID.
        /// </summary>
        private async void PartnerListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var dB = new DB_Partner();
            var CharConverter = new CharConverters();
            // The list is hidden before the awaits below, so the picked item cannot be tapped a
            // second time while the keys are being saved.
            PartnerListView.Visibility = ViewStates.Invisible;
            // e.Position picks the same index in both lists. Example: partners A (ID x) and B (ID
            // y) give itemlist [A, B, "kein Eintrag"] and Partnerlist [x, y, ""]. Tapping position
            // 2 stores GeoMSGID "" and GeoFenceToast "0".
            var ClickLabel = itemlist[e.Position];
            var PosValue = Partnerlist[e.Position];

            // Only the label is shown here. The ID is saved separately just below.
            ToastEmpf.Text = ClickLabel;

            // GeoMSGID is written before GeoFenceToast, so both keys are set even when the empty
            // placeholder entry is chosen.
            await _util.Vsaveset("GeoMSGID", PosValue);
            // Tested on the ID, not on the label text. Any entry with a non-empty ID stores
            // GeoFenceToast "1".
            if (PosValue.Length > 0)
            {
                await _util.Vsaveset("GeoFenceToast", "1");
                try
                {
                    Toast.MakeText(this, "Partner " + ClickLabel + " erfolgreich eingetragen", ToastLength.Long).Show();
                }
                catch { }
            }
            else
            {
                await _util.Vsaveset("GeoFenceToast", "0");
                try
                {
                    Toast.MakeText(this, "Kein Partnergerät eingetragen.", ToastLength.Long).Show();
                }
                catch { }
            }

            // The spoken text follows the same ID test as the toast: the name for a real entry, a
            // short notice for the empty one.
            if (SpeachOn)
            {
                if (PosValue.Length > 0)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        "Das Partnergerät "
                        + ClickLabel
                        + " wurde als Empfänger eingetragen");
                }
                else
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        "Kein Eintrag erfolgt");
                }
            }
        }

        /// <summary>
        /// itemlist is cleared first because ReadDataByName only appends to it. Without the
        /// database file, itemlist stays empty and the no-partner branch runs.
        /// </summary>
        private async void OpenPartnerList(object sender, EventArgs e)
        {
            if (itemlist != null)
            {
                itemlist.Clear();
            }
            // Awaited so that itemlist and Partnerlist are filled before the count check below.
            await ReadDataByName();
            var res = Resources;

            if (itemlist != null)
            {
                // A count of zero means either no database file or an empty table. In both cases
                // the user is sent to Partneredit.
                if (itemlist.Count > 0)
                {
                    // Label and ID are appended together so that e.Position in
                    // PartnerListView_ItemClick picks matching entries from both lists.
                    itemlist.Add("kein Eintrag");
                    Partnerlist.Add("");
                    // The adapter is built over itemlist itself, so the extra "kein Eintrag" row
                    // appended above is shown as the last item.
                    adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, itemlist);

                    // NotifyDataSetChanged runs on the new adapter before it is attached, and the
                    // adapter is then set as the list's source.
                    RunOnUiThread(() => { adapter.NotifyDataSetChanged(); });
                    RunOnUiThread(() => { PartnerListView.Adapter = adapter; });
                    // Showing the list here is undone in PartnerListView_ItemClick, which hides it
                    // again after a pick.
                    PartnerListView.Visibility = ViewStates.Visible;
                }
                else
                {
                    try
                    {
                        Toast.MakeText(this, "Keinen Partnergeräte Registriert.", ToastLength.Long).Show();
                    }
                    catch { }
                    // With no partners registered, the partner editor is opened so the user can
                    // add one. This activity stays underneath.
                    StartActivity(new Intent(this, typeof(Partneredit)));
                    if (SpeachOn)
                    {
                        var newSpeach = new TextToSpeechImplementation();
                        newSpeach.Speak(this, res.GetString(Resource.String.txt_noPartner0) + res.GetString(Resource.String.txt_noPartner1));
                    }
                }
            }
            else
            {
                // Reached only when itemlist is null. It reports the missing partners without
                // opening the editor.
                try
                {
                    Toast.MakeText(this, res.GetString(Resource.String.txt_noPartner0) + res.GetString(Resource.String.txt_noPartner2), ToastLength.Long).Show();
                }
                catch { }

                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this, res.GetString(Resource.String.txt_noPartner0) + res.GetString(Resource.String.txt_noPartner1));
                }
            }
        }

        /// <summary>
        /// Appends to itemlist without clearing it, so callers must clear itemlist first.
        /// Partnerlist is cleared here, but only when the database file exists. Returns false only
        /// when the file is missing, and true for an empty table.
        /// </summary>
        async Task<bool> ReadDataByName()
        {
            // Only the file name. The folder comes from SpecialFolder.Personal below.
            string dpath = "LocationDB.db";
            // The database is looked up as "LocationDB.db" directly in the Personal folder.
            string dpath1 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // The existence check builds the path with "/", while the connection uses
            // Path.Combine. Both give the same file under the Personal folder.
            var path2 = dpath1 + "/" + dpath;

            // Without the file, nothing is cleared or added, so Partnerlist keeps whatever it held
            // from an earlier call.
            if (System.IO.File.Exists(path2))
            {
                if (Partnerlist != null)
                {
                    Partnerlist.Clear();
                }
                // The second argument is sqlite-net's storeDateTimeAsTicks flag.
                // Table<LocationDB>() reads the table that sqlite-net maps from the LocationDB
                // type.
                var db = new SQLiteConnection(System.IO.Path.Combine(dpath1, dpath), true);
                // The only await in the method. Everything after it runs synchronously, including
                // the table count and the full scan.
                await Task.Delay(1);

                // The count and the loop are two separate queries on the same connection. An empty
                // table skips the loop and still returns true.
                if (db.Table<LocationDB>().Count() != 0)
                {
                    // Each row adds its Name to itemlist and its DeviceID to Partnerlist, so row
                    // order sets the shared index used by both pickers.
                    foreach (var item in db.Table<LocationDB>())
                    {
                        itemlist.Add(item.Name);
                        Partnerlist.Add(item.DeviceID);
                    }
                    db.Close();
                    return true;
                }
                else
                {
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
        /// Focus gain is ignored. Only losing focus leads to speech, passed on as the "LOST_FOCUS"
        /// marker.
        /// </summary>
        private void FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus == false)
            {
                // "LOST_FOCUS" is a made-up event name that SenderTextSpeach accepts alongside
                // "KEYCODE_ENTER".
                SenderTextSpeach(sender.ToString(), "LOST_FOCUS");
            }
        }

        private async void KeyPress(object sender, View.KeyEventArgs e)
        {
            // Handled stays false, so every key still reaches the field and typing works normally.
            e.Handled = false;
            // Matches any key code whose name contains "Back". It stores GeoFenceSet "1" before
            // closing.
            if (e.KeyCode.ToString().Contains("Back"))
            {
                var util = new utilitys();
                await util.Vsaveset("GeoFenceSet", "1");
                // Finish does not stop this method. SenderTextSpeach below still runs for the same
                // key.
                Finish();
            }
            // The key code's enum name is passed as the event text. SenderTextSpeach compares it
            // by substring.
            SenderTextSpeach(sender.ToString(), e.KeyCode.ToString());
        }

        /// <summary>
        /// Public, and it reads the current field texts at call time, so the spoken number or
        /// message is whatever the field holds when the key or focus event fires.
        /// </summary>
        public void SenderTextSpeach(string Esender, string Eevent)
        {
            var res = Resources;
            // Sender and event are matched by substring. Speech is given only for "KEYCODE_ENTER"
            // or "LOST_FOCUS", with one Speak call per field name found in the sender text.
            if (Eevent.Contains("KEYCODE_ENTER") == true || Eevent.Contains("LOST_FOCUS"))
            {
                if (SpeachOn)
                {
                    // One speech object serves every match below. The checks are separate ifs, not
                    // else-ifs, so each matching name adds a Speak call.
                    var newSpeach = new TextToSpeechImplementation();
                    if (Esender.Contains("SMS1"))
                    {
                        newSpeach.Speak(this,
                            res.GetString(Resource.String.txt_noPartner2)
                            + SMS1.Text);
                    }
                    if (Esender.Contains("SMS2"))
                    {
                        newSpeach.Speak(this,
                            res.GetString(Resource.String.txt_noPartner2)
                            + SMS2.Text);
                    }
                    if (Esender.Contains("SMS3"))
                    {
                        newSpeach.Speak(this,
                            res.GetString(Resource.String.txt_noPartner2)
                            + SMS3.Text);
                    }
                    if (Esender.Contains("SMS4"))
                    {
                        newSpeach.Speak(this,
                            res.GetString(Resource.String.txt_noPartner2)
                            + SMS4.Text);
                    }
                    if (Esender.Contains("SMS5"))
                    {
                        newSpeach.Speak(this,
                            res.GetString(Resource.String.txt_noPartner2)
                            + SMS5.Text);
                    }

                    // string.Contains is case-sensitive here, so only the lower-case "nachricht"
                    // in the sender text triggers the message readout.
                    if (Esender.Contains("nachricht"))
                    {
                        newSpeach.Speak(this,
                            res.GetString(Resource.String.stmain0011)
                            + Kurznachricht.Text);
                    }
                }
            }
        }

        /// <summary>
        /// The SIM pair is kept exclusive by hand: checking one unchecks the other. The choice is
        /// stored only when the clicked button ends up checked, but the spoken feedback runs either
        /// way.
        /// </summary>
        private async void SMS1SIM0_Change(object sender, EventArgs e)
        {
            var util = new utilitys();
            var res = Resources;
            // Clicking an already checked radio button leaves it checked, so the same "0" is saved
            // again without harm.
            if (SMS1SIM0.Checked == true)
            {
                // Setting Checked from code raises no Click, so SMS1SIM1_Change does not run and
                // does not overwrite the value saved here.
                SMS1SIM1.Checked = false;
                await util.Vsaveset("SMS1SIM", "0");
            }

            if (SpeachOn)
            {
                var newSpeach = new TextToSpeechImplementation();
                // txt_noPartner4 is used for the SIM0 buttons and txt_noPartner5 for SIM1, each
                // followed by the recipient's number.
                newSpeach.Speak(this,
                    res.GetString(Resource.String.txt_noPartner4)
                    + SMS1.Text
                    + " aktiv.");
            }
        }
        /// <summary>
        /// The mirror of SMS1SIM0_Change: it unchecks SIM0 and saves "1" under SMS1SIM.
        /// </summary>
        private async void SMS1SIM1_Change(object sender, EventArgs e)
        {
            var util = new utilitys();
            var res = Resources;
            if (SMS1SIM1.Checked == true)
            {
                SMS1SIM0.Checked = false;
                await util.Vsaveset("SMS1SIM", "1");
            }

            if (SpeachOn)
            {
                var newSpeach = new TextToSpeechImplementation();
                newSpeach.Speak(this,
                    res.GetString(Resource.String.txt_noPartner5)
                    + SMS1.Text
                    + " aktiv.");
            }
        }
        /// <summary>
        /// The same pattern for recipient 2. SIM0 saves "0" under SMS2SIM and clears SMS2SIM1.
        /// </summary>
        private async void SMS2SIM0_Change(object sender, EventArgs e)
        {
            var util = new utilitys();
            var res = Resources;
            if (SMS2SIM0.Checked == true)
            {
                SMS2SIM1.Checked = false;
                await util.Vsaveset("SMS2SIM", "0");
            }

            if (SpeachOn)
            {
                var newSpeach = new TextToSpeechImplementation();
                newSpeach.Speak(this,
                    res.GetString(Resource.String.txt_noPartner4)
                    + SMS2.Text
                    + " aktiv.");
            }
        }
        /// <summary>
        /// Recipient 2, second SIM. Saves "1" under SMS2SIM and clears SMS2SIM0.
        /// </summary>
        private async void SMS2SIM1_Change(object sender, EventArgs e)
        {
            var util = new utilitys();
            var res = Resources;
            if (SMS2SIM1.Checked == true)
            {
                SMS2SIM0.Checked = false;
                await util.Vsaveset("SMS2SIM", "1");
            }

            if (SpeachOn)
            {
                var newSpeach = new TextToSpeechImplementation();
                newSpeach.Speak(this,
                    res.GetString(Resource.String.txt_noPartner5)
                    + SMS2.Text
                    + " aktiv.");
            }
        }
        /// <summary>
        /// Recipient 3, first SIM. Saves "0" under SMS3SIM.
        /// </summary>
        private async void SMS3SIM0_Change(object sender, EventArgs e)
        {
            var util = new utilitys();
            var res = Resources;
            if (SMS3SIM0.Checked == true)
            {
                SMS3SIM1.Checked = false;
                await util.Vsaveset("SMS3SIM", "0");
            }

            if (SpeachOn)
            {
                var newSpeach = new TextToSpeechImplementation();
                newSpeach.Speak(this,
                    res.GetString(Resource.String.txt_noPartner4)
                    + SMS3.Text
                    + " aktiv.");
            }
        }
        /// <summary>
        /// Recipient 3, second SIM. Saves "1" under SMS3SIM.
        /// </summary>
        private async void SMS3SIM1_Change(object sender, EventArgs e)
        {
            var util = new utilitys();
            var res = Resources;
            if (SMS3SIM1.Checked == true)
            {
                SMS3SIM0.Checked = false;
                await util.Vsaveset("SMS3SIM", "1");
            }

            if (SpeachOn)
            {
                var newSpeach = new TextToSpeechImplementation();
                newSpeach.Speak(this,
                    res.GetString(Resource.String.txt_noPartner5)
                    + SMS3.Text
                    + " aktiv.");
            }
        }
        /// <summary>
        /// Recipient 4, first SIM. Saves "0" under SMS4SIM.
        /// </summary>
        private async void SMS4SIM0_Change(object sender, EventArgs e)
        {
            var util = new utilitys();
            var res = Resources;
            if (SMS4SIM0.Checked == true)
            {
                SMS4SIM1.Checked = false;
                await util.Vsaveset("SMS4SIM", "0");
            }

            if (SpeachOn)
            {
                var newSpeach = new TextToSpeechImplementation();
                newSpeach.Speak(this,
                    res.GetString(Resource.String.txt_noPartner4)
                    + SMS4.Text
                    + " aktiv.");
            }
        }
        /// <summary>
        /// Recipient 4, second SIM. Saves "1" under SMS4SIM.
        /// </summary>
        private async void SMS4SIM1_Change(object sender, EventArgs e)
        {
            var util = new utilitys();
            var res = Resources;
            if (SMS4SIM1.Checked == true)
            {
                SMS4SIM0.Checked = false;
                await util.Vsaveset("SMS4SIM", "1");
            }

            if (SpeachOn)
            {
                var newSpeach = new TextToSpeechImplementation();
                newSpeach.Speak(this,
                    res.GetString(Resource.String.txt_noPartner5)
                    + SMS4.Text
                    + " aktiv.");
            }
        }
        /// <summary>
        /// Recipient 5, first SIM. Saves "0" under SMS5SIM.
        /// </summary>
        private async void SMS5SIM0_Change(object sender, EventArgs e)
        {
            var util = new utilitys();
            var res = Resources;
            if (SMS5SIM0.Checked == true)
            {
                SMS5SIM1.Checked = false;
                await util.Vsaveset("SMS5SIM", "0");
            }

            if (SpeachOn)
            {
                var newSpeach = new TextToSpeechImplementation();
                newSpeach.Speak(this,
                    res.GetString(Resource.String.txt_noPartner4)
                    + SMS5.Text
                    + " aktiv.");
            }
        }
        /// <summary>
        /// Recipient 5, second SIM. Saves "1" under SMS5SIM.
        /// </summary>
        private async void SMS5SIM1_Change(object sender, EventArgs e)
        {
            var util = new utilitys();
            var res = Resources;
            if (SMS5SIM1.Checked == true)
            {
                SMS5SIM0.Checked = false;
                await util.Vsaveset("SMS5SIM", "1");
            }

            if (SpeachOn)
            {
                var newSpeach = new TextToSpeechImplementation();
                newSpeach.Speak(this,
                    res.GetString(Resource.String.txt_noPartner5)
                    + SMS5.Text
                    + " aktiv.");
            }
        }

        /// <summary>
        /// Fills the two coordinate fields. Their TextChanged handlers do the saving, so this
        /// method writes no key itself.
        /// </summary>
        private async void Posbtn_Click(object sender, EventArgs e)
        {
            // Stored GeoLalitude/GeoLongitude take priority. The device's last location is used
            // only if either key is missing.
            var ILali = await _util.Vretrieveset("GeoLalitude");
            var ILongi = await _util.Vretrieveset("GeoLongitude");

            var res = Resources;

            bool ReadPos = false;

            if(ILali != null)
            {
                // Writing a stored value raises Lali_Change, which copies it into GeoFenceLali1.
                // The same happens for longitude below.
                Lalitude.Text = ILali.ToString();
            }
            else
            {
                // Example: GeoLalitude present but GeoLongitude missing. Latitude is filled from
                // the store, and then both fields are overwritten from the device location below.
                ReadPos = true;
            }
            if (ILongi != null)
            {
                Longitude.Text = ILongi.ToString();
            }
            else
            {
                ReadPos = true;
            }

            // A live location is read only when at least one stored key is missing.
            if (ReadPos)
            {
                // Without fine location, only the warning toast and the location notice are shown,
                // and the fields keep their previous text.
                if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessFineLocation) != Permission.Granted)
                {
                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.txt_noLocationWarning), ToastLength.Long).Show();
                    }
                    catch { }

                    UserNotice DataUse = new UserNotice();
                    DataUse.DialogMessageLocation(this);
                }
                else
                {
                    try
                    {
                        // The fused provider's last known location is a cached fix and does not
                        // trigger a new position request.
                        var locationClient = LocationServices.GetFusedLocationProviderClient(this);
                        // The last known location can be null. Then the property access throws
                        // inside the try and the fields keep their text.
                        var location = await locationClient.GetLastLocationAsync();
                        // Writing the fields raises Lali_Change/Longi_Change, which store the
                        // values under GeoFenceLali1/GeoFenceLong1, not under the keys read above.
                        // double.ToString() follows the current culture, so under a German locale
                        // 48.137 becomes "48,137".
                        Lalitude.Text = location.Latitude.ToString();
                        Longitude.Text = location.Longitude.ToString();
                    }
                    catch { }
                }
            }
            else if (SpeachOn)
            {
                var newSpeach = new TextToSpeechImplementation();
                newSpeach.Speak(this,
                    res.GetString(Resource.String.HE00065));
            }

            if (SpeachOn)
            {
                var newSpeach = new TextToSpeechImplementation();
                newSpeach.Speak(this,
                    res.GetString(Resource.String.HE00065));
            }
        }

        /// <summary>
        /// Runs on every edit of recipient 1 and also when SetToggle loads the stored number, so
        /// saving, the toast and SIM visibility all follow the current text.
        /// </summary>
        private async void SMS1_Changed(object sender, TextChangedEventArgs e)
        {
            var res = Resources;

            // A number is stored only while it contains "+". Without one, nothing is saved and the
            // hint toast shows on every change once the text is longer than 1 character. Removing
            // the "+" leaves the last saved value in the store.
            if (SMS1.Text.Contains("+"))
            {
                // Example: typing "+4917" saves "+", "+4", "+49", "+491" and "+4917" in turn. A
                // single "+" is saved as well.
                await _util.Vsaveset("AlertSMS1", SMS1.Text);
            }
            else
            {
                // Example: "0" (1 character) shows no toast, while "01" shows the hint on this
                // change and on every later one.
                if (SMS1.Text.Length > 1)
                {
                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.txt_missingPhoneTag), ToastLength.Long).Show();
                    }
                    catch { }
                }
            }
            // SIM choice is shown only on dual-SIM devices and only when the number has at least 2
            // characters. This matches the < 2 check in SetToggle.
            if (SMS1.Text.Length > 1 && DualSim)
            {
                SMS1SIM0.Visibility = ViewStates.Visible;
                SMS1SIM1.Visibility = ViewStates.Visible;
            }
            else
            {
                SMS1SIM0.Visibility = ViewStates.Invisible;
                SMS1SIM1.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Recipient 2, with the same rules as SMS1_Changed under key AlertSMS2. SMS2 is disabled
        /// without the SMS licence.
        /// </summary>
        private async void SMS2_Changed(object sender, TextChangedEventArgs e)
        {
            var res = Resources;

            if (SMS2.Text.Contains("+"))
            {
                await _util.Vsaveset("AlertSMS2", SMS2.Text);
            }
            else
            {
                if (SMS2.Text.Length > 1)
                {
                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.txt_missingPhoneTag), ToastLength.Long).Show();
                    }
                    catch { }
                }
            }
            // DualSim is false until SetToggle has read the DualSIM key, so changes before then
            // keep the pair hidden.
            if (SMS2.Text.Length > 1 && DualSim)
            {
                SMS2SIM0.Visibility = ViewStates.Visible;
                SMS2SIM1.Visibility = ViewStates.Visible;
            }
            else
            {
                SMS2SIM0.Visibility = ViewStates.Invisible;
                SMS2SIM1.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Recipient 3 under AlertSMS3, with the same "+" and length rules.
        /// </summary>
        private async void SMS3_Changed(object sender, TextChangedEventArgs e)
        {
            var res = Resources;

            if (SMS3.Text.Contains("+"))
            {
                await _util.Vsaveset("AlertSMS3", SMS3.Text);
            }
            else
            {
                if (SMS3.Text.Length > 1)
                {
                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.txt_missingPhoneTag), ToastLength.Long).Show();
                    }
                    catch { }
                }
            }
            if (SMS3.Text.Length > 1 && DualSim)
            {
                SMS3SIM0.Visibility = ViewStates.Visible;
                SMS3SIM1.Visibility = ViewStates.Visible;
            }
            else
            {
                SMS3SIM0.Visibility = ViewStates.Invisible;
                SMS3SIM1.Visibility = ViewStates.Invisible;
            }
        }
        /// <summary>
        /// Recipient 4 under AlertSMS4, with the same "+" and length rules.
        /// </summary>
        private async void SMS4_Changed(object sender, TextChangedEventArgs e)
        {
            var res = Resources;

            if (SMS4.Text.Contains("+"))
            {
                await _util.Vsaveset("AlertSMS4", SMS4.Text);
            }
            else
            {
                if (SMS4.Text.Length > 1)
                {
                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.txt_missingPhoneTag), ToastLength.Long).Show();
                    }
                    catch { }
                }
            }
            if (SMS4.Text.Length > 1 && DualSim)
            {
                SMS4SIM0.Visibility = ViewStates.Visible;
                SMS4SIM1.Visibility = ViewStates.Visible;
            }
            else
            {
                SMS4SIM0.Visibility = ViewStates.Invisible;
                SMS4SIM1.Visibility = ViewStates.Invisible;
            }
        }
        /// <summary>
        /// Recipient 5 under AlertSMS5, with the same "+" and length rules.
        /// </summary>
        private async void SMS5_Changed(object sender, TextChangedEventArgs e)
        {
            var res = Resources;

            if (SMS5.Text.Contains("+"))
            {
                await _util.Vsaveset("AlertSMS5", SMS5.Text);
            }
            else
            {
                if (SMS5.Text.Length > 1)
                {
                    try
                    {
                        Toast.MakeText(this, res.GetString(Resource.String.txt_missingPhoneTag), ToastLength.Long).Show();
                    }
                    catch { }
                }
            }
            if (SMS5.Text.Length > 1 && DualSim)
            {
                SMS5SIM0.Visibility = ViewStates.Visible;
                SMS5SIM1.Visibility = ViewStates.Visible;
            }
            else
            {
                SMS5SIM0.Visibility = ViewStates.Invisible;
                SMS5SIM1.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// No check on content: an empty field saves "" under AlertSMSText.
        /// </summary>
        private async void SMSMSG_Change(object sender, TextChangedEventArgs e)
        {
            await _util.Vsaveset("AlertSMSText", Kurznachricht.Text);
        }

        /// <summary>
        /// Saves the raw text, including partial input such as "48." while the user is typing.
        /// </summary>
        private async void Lali_Change(object sender, TextChangedEventArgs e)
        {
            await _util.Vsaveset("GeoFenceLali1", Lalitude.Text);
        }

        /// <summary>
        /// Saves the raw text under GeoFenceLong1. A cleared field stores "".
        /// </summary>
        private async void Longi_Change(object sender, TextChangedEventArgs e)
        {
            await _util.Vsaveset("GeoFenceLong1", Longitude.Text);
        }

        /// <summary>
        /// The radius is kept as text with no numeric check. Any parsing happens wherever
        /// GeoFenceR1 is read.
        /// </summary>
        private async void Radius1_Change(object sender, TextChangedEventArgs e)
        {
            await _util.Vsaveset("GeoFenceR1", Radius1.Text);
        }

        /// <summary>
        /// The same as Radius1_Change for the second radius, under GeoFenceR2.
        /// </summary>
        private async void Radius2_Change(object sender, TextChangedEventArgs e)
        {
            await _util.Vsaveset("GeoFenceR2", Radius2.Text);
        }

        /// <summary>
        /// Stores the field's own text as GeoMSGID, and sets GeoFenceToast to "1" for non-empty
        /// text and "0" for empty text.
        /// </summary>
        private async void ToastEmpf_Change(object sender, TextChangedEventArgs e)
        {
            await _util.Vsaveset("GeoMSGID", ToastEmpf.Text);

            if (ToastEmpf.Text.Length > 0)
            {
                await _util.Vsaveset("GeoFenceToast", "1");
            }
            else
            {
                await _util.Vsaveset("GeoFenceToast", "0");
            }
        }

        /// <summary>
        /// Both branches copy AlarmSenden.Checked into VariablenPublic.AlertActive, so that shared
        /// flag follows the alert switch whenever this switch is clicked.
        /// </summary>
        private async void tglARestart(object sender, EventArgs e)
        {
            if (ARestart.Checked == true)
            {
                await _util.Vsaveset("GeoAutoRestart", "1");
                // The value comes from the alert switch's current state, not from this switch.
                VariablenPublic.AlertActive = AlarmSenden.Checked;
                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        "App Autostartoption aktiv.");
                }
            }
            else
            {
                await _util.Vsaveset("GeoAutoRestart", "0");
                VariablenPublic.AlertActive = AlarmSenden.Checked;
                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        "App Autostartoption deaktivert.");
                }
            }
        }

        /// <summary>
        /// As in tglARestart, VariablenPublic.AlertActive is re-synced from AlarmSenden in both
        /// branches.
        /// </summary>
        private async void tglGui_Click(object sender, EventArgs e)
        {
            var res = Resources;
            if (ButtonGUI.Checked == true)
            {
                await _util.Vsaveset("ButtonGUI", "1");
                VariablenPublic.AlertActive = AlarmSenden.Checked;
                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        res.GetString(Resource.String.stmain0045)
                        + res.GetString(Resource.String.status1));
                }
            }
            else
            {
                // Turning the GUI button off also clears AlertButtonOnScreen.
                await _util.Vsaveset("ButtonGUI", "0");
                await _util.Vsaveset("AlertButtonOnScreen", "0");
                VariablenPublic.AlertActive = AlarmSenden.Checked;
                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        res.GetString(Resource.String.stmain0045)
                        + res.GetString(Resource.String.status0));
                }
            }
        }

        /// <summary>
        /// The only switch that drives VariablenPublic.AlertActive directly from its own state,
        /// true on and false off.
        /// </summary>
        private async void tglAlarm(object sender, EventArgs e)
        {
            var res = Resources;
            if (AlarmSenden.Checked == true)
            {
                await _util.Vsaveset("AlertActive", "1");
                // VariablenPublic is shared static state, so other code that reads AlertActive
                // sees the change at once, before any key is read again.
                VariablenPublic.AlertActive = true;

                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        res.GetString(Resource.String.stmain0010)
                        + res.GetString(Resource.String.status1));
                }
            }
            else
            {
                // Turning alerts off also resets SensorState and SensorServiceStarted and stops
                // SensorService. Turning them on does not start the service here.
                await _util.Vsaveset("AlertActive", "0");
                await _util.Vsaveset("SensorState", "0");
                VariablenPublic.AlertActive = false;
                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        res.GetString(Resource.String.stmain0010)
                        + res.GetString(Resource.String.status0));
                }
                await _util.Vsaveset("SensorServiceStarted", "0");
                // StopService on a service that is not running simply returns false, so turning
                // alerts off is harmless when SensorService was never started.
                Intent sensorIntent = new Intent(this, typeof(SensorService));
                StopService(sensorIntent);
            }
        }

        /// <summary>
        /// Saves AlertSendPos and speaks HE00061 when on and HE00062 when off.
        /// </summary>
        private async void tglPossenden(object sender, EventArgs e)
        {
            var res = Resources;
            if (PositionSenden.Checked == true)
            {
                await _util.Vsaveset("AlertSendPos", "1");

                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        res.GetString(Resource.String.HE00061));
                }
            }
            else
            {
                await _util.Vsaveset("AlertSendPos", "0");

                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        res.GetString(Resource.String.HE00062));
                }
            }

        }

        /// <summary>
        /// The only switch handler with no spoken feedback. It saves AlertSendID alone.
        /// </summary>
        private async void tglDeviceID(object sender, EventArgs e)
        {
            if (DeviceIDsenden.Checked == true)
            {
                await _util.Vsaveset("AlertSendID", "1");
            }
            else
            {
                await _util.Vsaveset("AlertSendID", "0");
            }
        }

        private async void tglSearchMe(object sender, EventArgs e)
        {
            var res = Resources;
            if (SearchMe.Checked == true)
            {
                // The stored key and VariablenPublic.GeoSearchMe are kept in step, both as
                // "1"/"0".
                await _util.Vsaveset("GeoSearchMe", "1");
                VariablenPublic.GeoSearchMe = "1";

                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        res.GetString(Resource.String.HE00063));
                }
            }
            else
            {
                await _util.Vsaveset("GeoSearchMe", "0");
                VariablenPublic.GeoSearchMe = "0";

                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        res.GetString(Resource.String.HE00064));
                }
            }
        }

        /// <summary>
        /// Clickable only with the geo licence, because SetToggle disables this switch and stores
        /// GeoFenceAktiv "0" otherwise.
        /// </summary>
        private async void tglHomeZoneA(object sender, EventArgs e)
        {
            var res = Resources;
            if (HomeZoneAktiv.Checked == true)
            {
                await _util.Vsaveset("GeoFenceAktiv", "1");

                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        res.GetString(Resource.String.HE00067)
                        + res.GetString(Resource.String.HE00072)
                        + res.GetString(Resource.String.HE00073));
                }
            }
            else
            {
                await _util.Vsaveset("GeoFenceAktiv", "0");

                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        res.GetString(Resource.String.HE00067)
                        + res.GetString(Resource.String.HE00072)
                        + res.GetString(Resource.String.HE00074));
                }
            }
        }

        /// <summary>
        /// Enabled only when the SMS or ADM licence contains "1". The "off" message adds the
        /// HE00067 prefix, and the "on" message has none.
        /// </summary>
        private async void tglHomeZSMS(object sender, EventArgs e)
        {
            var res = Resources;

            if (HomeZoneSMSsenden.Checked == true)
            {
                await _util.Vsaveset("GeoFenceSMS", "1");

                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        res.GetString(Resource.String.HE00075));
                }
            }
            else
            {
                await _util.Vsaveset("GeoFenceSMS", "0");
                if (SpeachOn)
                {
                    var newSpeach = new TextToSpeechImplementation();
                    newSpeach.Speak(this,
                        res.GetString(Resource.String.HE00067)
                        + res.GetString(Resource.String.HE00076));
                }
            }
        }

        //laden die Einstellungen aus der Datenbank

        public async void SetToggle()
        {
            // SetToggle runs in a fixed order: wait for DualSIM, read the licences, lock controls,
            // load switches, set up the SIM buttons, load texts and resolve the partner name.
            // Later steps rely on earlier ones, such as DualSim and the GeoFenceAktiv "0" written
            // before TG5 is read.
            var res = Resources;

            bool CheckInit = false;

            // Repeats the read until the DualSIM key exists, so the code below can use DualS
            // without a null check. There is no delay and no limit: this only ends once that key
            // has been written.
            do
            {
                // The value found here is discarded. DualSIM is read again below into DualS, which
                // the branch uses.
                var DS = await _util.Vretrieveset("DualSIM");
                if (DS != null)
                {
                    CheckInit = true;
                }
            }
            while (CheckInit == false);

            //Licenses

            string SMSAllertLicAktive = "0";
            // Licence strings default to "0", so a missing key counts as no licence in both checks
            // that follow.
            string ADMLicense = "0";
            bool GeoLicenseAktiv = false;

            var SMSAllertLic = await _util.Vretrieveset("SMSAllertLicAktive");
            if (SMSAllertLic != null)
            {
                // The licence values are tested by substring: any value containing "0" triggers
                // the lock below, and any value containing "1" enables home-zone SMS further down.
                SMSAllertLicAktive = SMSAllertLic.ToString();
            }
            else
            {
                SMSAllertLicAktive = "0";
            }

            // GeoLicenseAktiv is true only when the stored value contains "1". A missing key
            // leaves it false.
            var GeoLicenseN = await _util.Vretrieveset("GeoLicenseAktiv");
            if (GeoLicenseN != null)
            {
                if (GeoLicenseN.Contains("1"))
                {
                    GeoLicenseAktiv = true;
                }
            }

            var ADMLic = await _util.Vretrieveset("ADMLicense");
            if (ADMLic != null)
            {
                ADMLicense = ADMLic.ToString();
            }
            else
            {
                ADMLicense = "0";
            }

            // Without the SMS licence, only the first recipient stays editable. Recipients 2 to 5,
            // their SIM choices and the partner field are disabled.
            if (SMSAllertLicAktive.Contains("0"))
            {
                // Disabled fields still load their stored text below. The user just cannot edit
                // them.
                SMS2.Enabled = false;
                SMS3.Enabled = false;
                SMS4.Enabled = false;
                SMS5.Enabled = false;
                SMS2SIM0.Enabled = false;
                SMS2SIM1.Enabled = false;
                SMS3SIM0.Enabled = false;
                SMS3SIM1.Enabled = false;
                SMS4SIM0.Enabled = false;
                SMS4SIM1.Enabled = false;
                SMS5SIM0.Enabled = false;
                SMS5SIM1.Enabled = false;
                ToastEmpf.Enabled = false;
               
            }

            // This must stay before TG5 is read. The "0" saved here is what makes HomeZoneAktiv
            // load unchecked when there is no geo licence, even if it was on before.
            if (!GeoLicenseAktiv)
            {
                // Setting Checked from code raises no Click, so tglHomeZoneA does not run. The
                // store is updated by the explicit save two lines later.
                HomeZoneAktiv.Checked = false;
                HomeZoneAktiv.Enabled = false;
                await _util.Vsaveset("GeoFenceAktiv", "0");
                posbtn.Enabled = false;
                Radius1.Enabled = false;
                Radius2.Enabled = false;
                Lalitude.Enabled = false;
                Longitude.Enabled = false;
            }

            // All switch keys are read before any switch is set. A missing key gives null.
            var TG1 = await _util.Vretrieveset("AlertActive");

            var TG2 = await _util.Vretrieveset("AlertSendPos");

            var TG3 = await _util.Vretrieveset("AlertSendID");

            var TG4 = await _util.Vretrieveset("GeoSearchMe");

            var TG5 = await _util.Vretrieveset("GeoFenceAktiv");

            var TG6 = await _util.Vretrieveset("GeoFenceSMS");

            var TG7 = await _util.Vretrieveset("GeoAutoRestart");

            var TG8 = await _util.Vretrieveset("ButtonGUI");

            var DualS = await _util.Vretrieveset("DualSIM");

            // With DualSIM containing "1", all five SMSnSIM keys are read without a null check, so
            // they must already exist. A value without "0" selects SIM 1.
            if (DualS.Contains("1"))
            {
                // From here on, the number handlers may show SIM pairs for texts of 2 or more
                // characters.
                DualSim = true;
                var Sim1 = await _util.Vretrieveset("SMS1SIM");
                if (Sim1.Contains("0"))
                {
                    // Example: SMS1SIM "0" checks SIM0. Both "1" and any other value without "0"
                    // check SIM1.
                    SMS1SIM0.Checked = true;
                    SMS1SIM1.Checked = false;
                }
                else
                {
                    SMS1SIM0.Checked = false;
                    SMS1SIM1.Checked = true;
                }
                var Sim2 = await _util.Vretrieveset("SMS2SIM");
                if (Sim2.Contains("0"))
                {
                    SMS2SIM0.Checked = true;
                    SMS2SIM1.Checked = false;
                }
                else
                {
                    SMS2SIM0.Checked = false;
                    SMS2SIM1.Checked = true;
                }
                var Sim3 = await _util.Vretrieveset("SMS3SIM");
                if (Sim3.Contains("0"))
                {
                    SMS3SIM0.Checked = true;
                    SMS3SIM1.Checked = false;
                }
                else
                {
                    SMS3SIM0.Checked = false;
                    SMS3SIM1.Checked = true;
                }
                var Sim4 = await _util.Vretrieveset("SMS4SIM");
                if (Sim4.Contains("0"))
                {
                    SMS4SIM0.Checked = true;
                    SMS4SIM1.Checked = false;
                }
                else
                {
                    SMS4SIM0.Checked = false;
                    SMS4SIM1.Checked = true;
                }
                var Sim5 = await _util.Vretrieveset("SMS5SIM");
                if (Sim5.Contains("0"))
                {
                    SMS5SIM0.Checked = true;
                    SMS5SIM1.Checked = false;
                }
                else
                {
                    SMS5SIM0.Checked = false;
                    SMS5SIM1.Checked = true;
                }
            }
            else
            {
                // Without dual SIM, all five pairs are hidden. DualSim stays false, so the text
                // handlers keep them hidden too.
                SMS1SIM0.Visibility = ViewStates.Invisible;
                SMS1SIM1.Visibility = ViewStates.Invisible;
                SMS2SIM0.Visibility = ViewStates.Invisible;
                SMS2SIM1.Visibility = ViewStates.Invisible;
                SMS3SIM0.Visibility = ViewStates.Invisible;
                SMS3SIM1.Visibility = ViewStates.Invisible;
                SMS4SIM0.Visibility = ViewStates.Invisible;
                SMS4SIM1.Visibility = ViewStates.Invisible;
                SMS5SIM0.Visibility = ViewStates.Invisible;
                SMS5SIM1.Visibility = ViewStates.Invisible;
            }

            // A missing key leaves the switch as the layout set it. Only GeoAutoRestart and
            // ButtonGUI get a stored default.
            if (TG1 != null)
            {
                // Example: "1" checks the switch, and "0" or any other value without "1" unchecks
                // it. No Click is raised, so nothing is saved or spoken.
                if (TG1.ToString().Contains("1"))
                {
                    AlarmSenden.Checked = true;
                }
                else
                {
                    AlarmSenden.Checked = false;
                }
            }

            if (TG2 != null)
            {
                if (TG2.ToString().Contains("1"))
                {
                    PositionSenden.Checked = true;
                }
                else
                {
                    PositionSenden.Checked = false;
                }
            }

            if (TG3 != null)
            {
                if (TG3.ToString().Contains("1"))
                {
                    DeviceIDsenden.Checked = true;
                }
                else
                {
                    DeviceIDsenden.Checked = false;
                }
            }

            if (TG4 != null)
            {
                if (TG4.ToString().Contains("1"))
                {
                    SearchMe.Checked = true;
                }
                else
                {
                    SearchMe.Checked = false;
                }
            }

            if (TG5 != null)
            {
                if (TG5.ToString().Contains("1"))
                {
                    HomeZoneAktiv.Checked = true;
                }
                else
                {
                    HomeZoneAktiv.Checked = false;
                }
            }

            // HomeZoneSMSsenden is loaded whatever the licence says. Its Enabled state is set
            // further down.
            if (TG6 != null)
            {
                if (TG6.ToString().Contains("1"))
                {
                    HomeZoneSMSsenden.Checked = true;
                }
                else
                {
                    HomeZoneSMSsenden.Checked = false;
                }
            }

            if (TG7 != null)
            {
                if (TG7.ToString().Contains("1"))
                {
                    ARestart.Checked = true;
                }
                else
                {
                    ARestart.Checked = false;
                }
            }
            else
            {
                // A missing key defaults to off and is written, so the next read finds "0".
                ARestart.Checked = false;
                await _util.Vsaveset("GeoAutoRestart", "0");
            }

            if (TG8 != null)
            {
                if (TG8.ToString().Contains("1"))
                {
                    ButtonGUI.Checked = true;
                }
                else
                {
                    ButtonGUI.Checked = false;
                }
            }
            else
            {
                // A missing key defaults to off and is written as "0".
                ButtonGUI.Checked = false;
                await _util.Vsaveset("ButtonGUI", "0");
            }

            // Home-zone SMS needs either the SMS licence or the ADM licence.
            if (SMSAllertLicAktive.Contains("1") || ADMLicense.Contains("1"))
            {
                // The switch keeps its loaded Checked state even when it is disabled here.
                HomeZoneSMSsenden.Enabled = true;
            }
            else
            {
                HomeZoneSMSsenden.Enabled = false;
            }

            // All text keys are read first, and the fields are filled after that, each of which
            // raises its TextChanged handler.
            var ET1 = await _util.Vretrieveset("AlertSMS1");

            var ET2 = await _util.Vretrieveset("AlertSMS2");

            var ET3 = await _util.Vretrieveset("AlertSMS3");

            var ET4 = await _util.Vretrieveset("AlertSMS4");

            var ET5 = await _util.Vretrieveset("AlertSMS5");

            var ET6 = await _util.Vretrieveset("AlertSMSText");

            var ET7 = await _util.Vretrieveset("GeoFenceLali1");

            var ET8 = await _util.Vretrieveset("GeoFenceLong1");

            var ET9 = await _util.Vretrieveset("GeoFenceR1");

            var ET10 = await _util.Vretrieveset("GeoFenceR2");
            var ET11 = await _util.Vretrieveset("GeoMSGID");

            if (ET1 != null)
            {
                // Setting Text raises SMS1_Changed. A stored number with "+" is saved again
                // unchanged, and a stored value without "+" but longer than 1 character shows the
                // hint toast as the screen opens.
                SMS1.Text = ET1.ToString();
            }
            else
            {
                // A missing key gives "", which SMS1_Changed ignores: no "+" and a length of 0, so
                // no save and no toast.
                SMS1.Text = "";
            }
            if (ET2 != null)
            {
                SMS2.Text = ET2.ToString();
            }
            else
            {
                SMS2.Text = "";
            }
            if (ET3 != null)
            {
                SMS3.Text = ET3.ToString();
            }
            else
            {
                SMS3.Text = "";
            }
            if (ET4 != null)
            {
                SMS4.Text = ET4.ToString();
            }
            else
            {
                SMS4.Text = "";
            }
            if (ET5 != null)
            {
                SMS5.Text = ET5.ToString();
            }
            else
            {
                SMS5.Text = "";
            }

            if (DualSim)
            {
                // Example: "+4" (2 characters) shows the pair and "+" hides it, the same rule as
                // in SMS1_Changed.
                if (SMS1.Text.Length < 2)
                {
                    SMS1SIM0.Visibility = ViewStates.Invisible;
                    SMS1SIM1.Visibility = ViewStates.Invisible;
                }
                else
                {
                    SMS1SIM0.Visibility = ViewStates.Visible;
                    SMS1SIM1.Visibility = ViewStates.Visible;
                }
            }

            if (DualSim)
            {
                if (SMS2.Text.Length < 2)
                {
                    SMS2SIM0.Visibility = ViewStates.Invisible;
                    SMS2SIM1.Visibility = ViewStates.Invisible;
                }
                else
                {
                    SMS2SIM0.Visibility = ViewStates.Visible;
                    SMS2SIM1.Visibility = ViewStates.Visible;
                }
            }

            if (DualSim)
            {
                if (SMS3.Text.Length < 2)
                {
                    SMS3SIM0.Visibility = ViewStates.Invisible;
                    SMS3SIM1.Visibility = ViewStates.Invisible;
                }
                else
                {
                    SMS3SIM0.Visibility = ViewStates.Visible;
                    SMS3SIM1.Visibility = ViewStates.Visible;
                }
            }

            if (DualSim)
            {
                if (SMS4.Text.Length < 2)
                {
                    SMS4SIM0.Visibility = ViewStates.Invisible;
                    SMS4SIM1.Visibility = ViewStates.Invisible;
                }
                else
                {
                    SMS4SIM0.Visibility = ViewStates.Visible;
                    SMS4SIM1.Visibility = ViewStates.Visible;
                }
            }

            if (DualSim)
            {
                if (SMS5.Text.Length < 2)
                {
                    SMS5SIM0.Visibility = ViewStates.Invisible;
                    SMS5SIM1.Visibility = ViewStates.Invisible;
                }
                else
                {
                    SMS5SIM0.Visibility = ViewStates.Visible;
                    SMS5SIM1.Visibility = ViewStates.Visible;
                }
            }

            // A missing AlertSMSText gives "", and SMSMSG_Change then writes "" under that key.
            if (ET6 != null)
            {
                Kurznachricht.Text = ET6.ToString();
            }
            else
            {
                Kurznachricht.Text = "";
            }
            if (ET7 != null)
            {
                // Lali_Change copies the loaded text back to GeoFenceLali1. A missing key is
                // written as "" this way.
                Lalitude.Text = ET7.ToString();
            }
            else
            {
                Lalitude.Text = "";
            }
            if (ET8 != null)
            {
                Longitude.Text = ET8.ToString();
            }
            else
            {
                Longitude.Text = "";
            }
            // As with the coordinates, loading raises Radius1_Change, so a missing GeoFenceR1 ends
            // up stored as "".
            if (ET9 != null)
            {
                Radius1.Text = ET9.ToString();
            }
            else
            {
                Radius1.Text = "";
            }
            if (ET10 != null)
            {
                Radius2.Text = ET10.ToString();
            }
            else
            {
                Radius2.Text = "";
            }

            // Only the placeholder is shown here. The name replaces it below when a Partnerlist
            // entry contains the stored ID.
            if (ET11 != null)
            {
                ToastEmpf.Text = "suche ...";
                
            }
            else
            {
                ToastEmpf.Text = "";
                // ET11 is used in Contains below and must not be null.
                ET11 = "";
            }
            // Cleared because ReadDataByName only appends, and the picker may already have filled
            // itemlist.
            if (itemlist != null)
            {
                itemlist.Clear();
            }

            // Reloads both lists from the database file before the stored ID is matched against
            // them.
            await ReadDataByName();

            // c indexes itemlist and Partnerlist together, so both lists must stay the same length
            // and order. A later match overwrites an earlier one, so the last matching entry is
            // shown.
            int c = 0;
            if (itemlist != null)
            {
                if (itemlist.Count > 0)
                {
                    // Appended as a pair so the "no recipient" label keeps the same index as its
                    // empty ID.
                    Partnerlist.Add("");
                    itemlist.Add("kein Empfänger");
                    foreach (var item in Partnerlist)
                    {
                        // Example: Partnerlist [x1, y2, ""] with ET11 "y2" shows the second name.
                        // If ET11 is "", every entry matches, so the last label, "kein Empfänger",
                        // is shown.
                        if (item.Contains(ET11.ToString()))
                        {
                            ToastEmpf.Text = itemlist[c];
                        }
                        c++;
                    }
                }
                else
                {
                    // With no partners, the recipient row is hidden and the field shows the
                    // no-partner text instead.
                    ToastEmpf.Text = res.GetString(Resource.String.HE60173);
                    // The label and the field are both hidden, so the picker cannot be opened from
                    // this screen.
                    textToastE.Visibility = ViewStates.Invisible;
                    ToastEmpf.Visibility = ViewStates.Invisible;
                }
            }
            else
            {
                // Reached only when itemlist is null. It hides the recipient row in the same way
                // as the empty case.
                ToastEmpf.Text = res.GetString(Resource.String.HE60173);
                textToastE.Visibility = ViewStates.Invisible;
                ToastEmpf.Visibility = ViewStates.Invisible;
            }
        }

        protected override async void OnDestroy()
        {
            // base.OnDestroy runs first. The awaits below read field texts and write keys after
            // that call.
            base.OnDestroy();

            // A field shorter than 6 characters clears its stored number. For example, "+491" (4
            // characters) saves "", which also removes anything saved while the text was longer.
            if (SMS1.Text.Length < (6))
            {
                await _util.Vsaveset("AlertSMS1", "");
            }
            if (SMS2.Text.Length < (6))
            {
                await _util.Vsaveset("AlertSMS2", "");
            }
            if (SMS3.Text.Length < (6))
            {
                await _util.Vsaveset("AlertSMS3", "");
            }
            if (SMS4.Text.Length < (6))
            {
                await _util.Vsaveset("AlertSMS4", "");
            }
            if (SMS5.Text.Length < (6))
            {
                await _util.Vsaveset("AlertSMS5", "");
            }

            // All six update flags are raised on every close, whether or not anything changed.
            await _util.Vsaveset("SJUpdate", "1");

            await _util.Vsaveset("GFUpdate", "1");

            await _util.Vsaveset("RSUpdate", "1");

            await _util.Vsaveset("SSUpdate", "1");

            await _util.Vsaveset("SBUpdate", "1");

            await _util.Vsaveset("LSUpdate", "1");

            // Runs last, after every blanked number and update flag has been written.
            await _util.VcheckConsistency(true);
        }

        public override async void OnBackPressed()
        {
            try
            {
                // If the consistency check throws, base.OnBackPressed is skipped and the activity
                // stays open.
                utilitys utilitys = new utilitys();
                // Awaited before base.OnBackPressed, so the check finishes before the back
                // navigation starts. OnDestroy runs the same check again.
                await utilitys.VcheckConsistency(true);
                base.OnBackPressed();
            }
            catch { }
        }
    }
}
