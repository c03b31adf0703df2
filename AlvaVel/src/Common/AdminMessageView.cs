/*
 * Shows the messages stored in the local SQLite file MessageDB.db in a grid, newest first, and
 * reloads them when scrolling settles. OnCreate reads the dark-mode and device-ID preferences and
 * picks the theme before it inflates the layout. It then opens or creates the database, fills the
 * grid through GridAdapterOffMSGDB, and attaches the scroll handlers only when rows exist. The two
 * handlers share GridViewScroll: the Scroll event sets it, and gridview_down clears it at each
 * idle state after deciding whether to reload.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android;
using SQLite;
using AndroidX.SwipeRefreshLayout.Widget;
using AlvaVel.Helpers;

namespace AlvaVel.Common
{
    [Activity(Label = "@string/app_name", Theme = "@style/Theme.MyTheme", MainLauncher = false)]
    class AdminMessageView : Activity
    {
        /// <summary>
        /// These are static, so every instance shares them and they outlive the activity; OnCreate
        /// overwrites DeviceID only when the DeviceID preference is present.
        /// </summary>
        public static string Temp { get { return v_Temp; } set { v_Temp = value; } }
        static string v_Temp = "";

        public static string DeviceID { get { return v_DeviceID; } set { v_DeviceID = value; } }
        static string v_DeviceID = "";

        public static string TempID { get { return v_TempID; } set { v_TempID = value; } }
        static string v_TempID = "";

        private GridView gridview;
        private ListView PartnerListView;
        private SwipeRefreshLayout swipeContainer;



        List<string> itemlist;
        List<string> Partnerlist;
        ArrayAdapter<string> adapter;

     

        private Boolean DualSim = false;


        public int SIM { get; private set; }

        /// <summary>
        /// Every Scroll event sets this flag and every idle state clears it, so at idle it tells
        /// whether the list moved since the previous idle state.
        /// </summary>
        private Boolean GridViewScroll = false;
        /// <summary>
        /// Counts idle states reached without scrolling; the reload runs on the first one and then
        /// resets this counter to 0.
        /// </summary>
        private int GridViewSCount = 0;
        private bool gridvis;
        private List<MessageDB> messageDB;


        /// <summary>
        /// The preference awaits run before SetContentView, so the theme chosen here is already in
        /// place when the layout is inflated.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            
            base.OnCreate(savedInstanceState);

          

            Helpers.utilitys _Utils = new Helpers.utilitys();

            // Darkmode
            var DarkModeEnabled = false;
            var retDarkModeEnabled = await _Utils.Vretrieveset("DarkModeEnabled");
            if (retDarkModeEnabled != null)
            {
                // Any stored value containing "1" turns dark mode on; a missing preference leaves
                // it off.
                if (retDarkModeEnabled.Contains("1"))
                {
                    DarkModeEnabled = true;
                }

            }

            //Darkmode
            if (DarkModeEnabled)
            {
                // When dark mode is off or the API level is below 29, SetTheme is never called and
                // the theme from the Activity attribute stays. From level 29 up, only a UiMode
                // equal to exactly night-yes plus normal type selects the dark theme.
                if ((int)Build.VERSION.SdkInt >= 29)
                {
                    if (Resources.Configuration.UiMode == (Android.Content.Res.UiMode.NightYes | Android.Content.Res.UiMode.TypeNormal))
                    {
                        // Night mode is active	
                        // we set our theme to the dark version	
                        SetTheme(Resource.Style.MyTheme_Dark);
                    }
                    else
                    {
                        // Night mode is not active, we're using the default theme	
                        SetTheme(Resource.Style.MyTheme);
                    }
                }
            }

            // End Darkmode


            var retDeviceID = await _Utils.Vretrieveset("DeviceID");
            // A missing preference leaves both the static DeviceID and
            // VariablenPublic.DeviceHardwareID unchanged.
            if (retDeviceID != null)
            {
                VariablenPublic.DeviceHardwareID = retDeviceID.ToString();
                DeviceID = retDeviceID.ToString();
            }

            // This runs after SetTheme, because a theme set after inflation does not restyle views
            // that already exist.
            SetContentView(Resource.Layout.admin_messages_view);


            gridview = FindViewById<GridView>(Resource.Id.gridView);

            swipeContainer = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeContainer);
            PartnerListView = FindViewById<ListView>(Resource.Id.PartnerLisview);


            // The swipe layout stays disabled so that a pull cannot start a refresh; gridview_down
            // enables it only while a reload runs.
            swipeContainer.Refreshing = false;
            swipeContainer.Enabled = false;

            var resources = Resources;
            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            try
            {
                var db = new SQLiteConnection(System.IO.Path.Combine(folder, "MessageDB.db"), true);


                // When the file is absent, the table is created and messageDB stays null, so the
                // grid is hidden below.
                if (File.Exists(folder + "/MessageDB.db") == false)
                {
                    var db2 = new SQLiteConnection(System.IO.Path.Combine(folder, "MessageDB.db"), true);
                    db2.CreateTable<MessageDB>();
                    db2.Close();
                }
                else
                {
                    try
                    {
                        // Count() works as a probe: if the table is missing it throws, the catch
                        // creates the table, and messageDB again stays null. Ordering by Id
                        // descending puts the most recently inserted message first.
                        db.Table<MessageDB>().Count();
                        messageDB = db.Query<MessageDB>("select * from MessageDB ORDER BY Id DESC");

                        db.Close();

                    }
                    catch
                    {
                        var db2 = new SQLiteConnection(System.IO.Path.Combine(folder, "MessageDB.db"), true);
                        db2.CreateTable<MessageDB>();
                        db2.Close();
                    }
                }

            }
            catch { }

            // A null list (missing file, missing table or any swallowed exception) or an empty one
            // hides the grid and attaches no scroll handlers, so no reload can start in that case.
            if (messageDB != null)
            {
                if (messageDB.Count > 0)
                {
                    gridview.Adapter = new GridAdapterOffMSGDB(this, messageDB);
                    gridview.Visibility = ViewStates.Visible;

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


            itemlist = new List<string>();
            Partnerlist = new List<string>();

        }

 



        private void gridview_scroll(object sender, AbsListView.ScrollEventArgs e)
        {
            GridViewScroll = true;
        }


        /// <summary>
        /// Runs on every scroll-state change. A reload happens only at an idle state with
        /// GridViewScroll still false, that is, one reached with no Scroll event since the previous
        /// idle state.
        /// </summary>
        private async void gridview_down(object sender, AbsListView.ScrollStateChangedEventArgs args)
        {

            var StateNow = args.ScrollState.ToString();

            if (StateNow.Contains("Idle")) 
            {
                if (GridViewScroll == false)
                {
                    GridViewSCount = GridViewSCount + 1;
                    if (GridViewSCount > 0)
                    {
                        swipeContainer.Enabled = true;
                        // Refreshing is set through Post so it runs on the view's message queue;
                        // the 500 ms delay keeps the spinner visible before the database is read
                        // again.
                        swipeContainer.Post(() => swipeContainer.Refreshing = true);
                        await Task.Delay(500);

                        try
                        {
                            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                            var db = new SQLiteConnection(System.IO.Path.Combine(folder, "MessageDB.db"), true);
                            db.Table<MessageDB>().Count();
                            // This is the same query as in OnCreate. A new adapter replaces the
                            // old one, and an empty or null result or any exception hides the
                            // grid.
                            messageDB = db.Query<MessageDB>("select * from MessageDB ORDER BY Id DESC");

                            db.Close();

                            if (messageDB != null)
                            {
                                if (messageDB.Count > 0)
                                {
                                    gridview.Adapter = new GridAdapterOffMSGDB(this, messageDB);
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




                        // Returns the swipe layout to its disabled state and resets the counter,
                        // so the next reload needs a new idle state without scrolling.
                        swipeContainer.Refreshing = false;
                        swipeContainer.Enabled = false;
                        GridViewSCount = 0;
                    }
                }
            }

            // The flag is cleared after the reload decision, so from here on it covers only
            // movement since this idle state.
            if (StateNow.Contains("Idle"))
            {
                GridViewScroll = false;
            }

        }

    }
}
