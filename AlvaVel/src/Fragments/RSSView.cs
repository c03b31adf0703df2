/*
 * Shows a news feed as a grid of article tiles inside an Android fragment, and caches each feed's
 * articles with their images in a per-feed SQLite file so they can be shown offline.
 * OnActivityCreated reads stored settings, finds the views, works out whether the device counts as
 * online, picks a database file from substrings of the shared VariablenPublic.WebURL, creates or
 * rebuilds that file, and then shows cached rows through GridAdapterOff or fetches, stores and
 * shows the feed. Swipe, idle-scroll and auto-update refreshes all run UpdateViewSwipe on a worker
 * thread and then rebind the grid from RSSOutputDB. The spinner points WebURL at another feed and
 * shows its live items through GridAdapter without caching them. UpdateLock, the static flags and
 * the lists RSSOutput and RSSOutputDB are the state these paths share, and a tile click reads
 * whichever list is in use and passes the article on to HTMLContentViewActivity through
 * VariablenPublic.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using SQLite;
using AlvaVel.Common;
using AlvaVel.Helpers;
using Xamarin.Essentials;
using AndroidX.Core.App;
using AndroidX.Fragment.App;
using System.Linq;
using Android.Media;
using Android.Net;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;

namespace AlvaVel.Fragments
{
    public class RSSView : AndroidX.Fragment.App.Fragment
    {
        private GridView gridview;
        private WebPageToastF Xwebpagetoast;
        /// <summary>
        /// Static backing field, so the online flag is shared by every RSSView instance; it is
        /// written by OnActivityCreated and by the connectivity-change handler.
        /// </summary>
        static bool v_isOnline = false;
        private Spinner spinner2;
        private Bitmap myBitmap;
        private ProgressBar progressbar;
        private ImageView imageStatus;
        private SwipeRefreshLayout swipeContainer;
        /// <summary>
        /// Bundle read back from saved state under the key "RSSFragment" and written out again by
        /// OnSaveInstanceState.
        /// </summary>
        private Bundle _saveState;
        private AlertDialog dialog;
        private AlertDialog ProcessD;
        private AlertDialog.Builder dialogBuilder;
        /// <summary>
        /// Counts idle scroll states that arrive without a Scroll event first; it goes from 0 to 1
        /// and is reset to 0 once the refresh branch in gridview_down has run.
        /// </summary>
        private int GridViewSCount = 0;
        /// <summary>
        /// Set by any Scroll event and cleared at every idle state, so gridview_down can tell an
        /// idle state that follows real scrolling from one that does not.
        /// </summary>
        private bool GridViewScroll = false;
        /// <summary>
        /// True while UpdateViewSwipe or UpdateView is rewriting the database; every refresh path
        /// checks it before starting another update.
        /// </summary>
        private bool UpdateLock = false;
        /// <summary>
        /// Stays false until the first OnActivityCreated pass of this instance has finished; the
        /// auto-update condition treats the first pass differently from later ones.
        /// </summary>
        private bool firstload = false;
        /// <summary>
        /// Forces the auto-update branch in OnActivityCreated even when the AutoUpdate setting has
        /// no "1"; it is set by the return-from-broker path and by spinner choices while speech is
        /// on, and cleared after a refresh.
        /// </summary>
        private bool SpinnerUpdate = false;
        /// <summary>
        /// Set when spinner positions 1 to 11 are chosen, so that a later choice of position 0
        /// counts as a real topic change; OnActivityCreated clears it unless it is returning from
        /// the broker.
        /// </summary>
        private bool SpinnerChange = false;
        static bool v_OnBackPressed = false;
        static bool v_SpeachOn = false;
        static bool v_MainSpeachOn = true;
        /// <summary>
        /// OnActivityCreated does nothing unless this is true and clears it on entry, so its setup
        /// runs once for each time the flag is set.
        /// </summary>
        static bool v_UserCall = false;
        /// <summary>
        /// Saved and restored under the key "current_choice" along with the fragment state.
        /// </summary>
        private double _currentCheckPosition;
        public const string TAG = "RSSViewFragmentArtikel";
        /// <summary>
        /// Live items from FeedService for the current WebURL, shown through GridAdapter and read
        /// by the click handler whenever RSSOutputDB is null or empty.
        /// </summary>
        private List<FeedItem> RSSOutput;
        /// <summary>
        /// Rows read from the current cache file; the click handler uses this list whenever it is
        /// non-empty, so its contents must match the adapter bound to the grid.
        /// </summary>
        private List<RSSOfflineDB> RSSOutputDB;

        /// <summary>
        /// Static, so every instance and any other caller see the same online state.
        /// </summary>
        public static bool isOnline
        {
            get
            {
                return v_isOnline;
            }
            set
            {
                v_isOnline = value;
            }
        }
        /// <summary>
        /// When true, UpdateViewSwipe returns false without touching the database and the
        /// auto-update branch neither shows green nor refreshes; OnDetach resets it.
        /// </summary>
        public static bool OnBackPressed
        {
            get
            {
                return v_OnBackPressed;
            }
            set
            {
                v_OnBackPressed = value;
            }
        }
        /// <summary>
        /// Turns the spoken announcements on and off; OnActivityCreated loads it from the
        /// "SpeachOn" setting.
        /// </summary>
        public static bool SpeachOn
        {
            get
            {
                return v_SpeachOn;
            }
            set
            {
                v_SpeachOn = value;
            }
        }
        /// <summary>
        /// Second gate, next to SpeachOn, for reading the newest titles aloud at the end of
        /// OnActivityCreated; it starts as true.
        /// </summary>
        public static bool MainSpeachOn
        {
            get
            {
                return v_MainSpeachOn;
            }
            set
            {
                v_MainSpeachOn = value;
            }
        }
        /// <summary>
        /// Must be set to true before the fragment's activity is created, or OnActivityCreated
        /// returns without setting anything up.
        /// </summary>
        public static bool UserCall
        {
            get
            {
                return v_UserCall;
            }
            set
            {
                v_UserCall = value;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        /// <summary>
        /// Makes the grid visible again after FromClick or OnDestroy hid it; gridview is null until
        /// OnActivityCreated has run, hence the null check.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            try
            {
                if (gridview != null)
                {
                    gridview.Visibility = ViewStates.Visible;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Writes the two values that OnActivityCreated reads back from savedInstanceState.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutDouble("current_choice", _currentCheckPosition);
            outState.PutBundle("RSSFragment", _saveState);
        }
        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
        }

        /// <summary>
        /// Creates the fragment with an empty Arguments bundle; setup is driven by UserCall and
        /// VariablenPublic.WebURL rather than by arguments.
        /// </summary>
        public static RSSView NewInstance()
        {
            var fragment = new RSSView { Arguments = new Bundle() };
            return fragment;
        }
        /// <summary>
        /// Inflating with a null root drops any layout parameters set on the root element in XML;
        /// if inflation throws, the fragment ends up with no view.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                base.OnCreateView(inflater, container, savedInstanceState);
                return inflater.Inflate(Resource.Layout.RSSView, null);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Hides the grid before the fragment goes away; the catch covers a grid that was never
        /// found.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                gridview.Visibility = ViewStates.Invisible;
            }
            catch
            {

            }
        }
        /// <summary>
        /// Resets OnBackPressed so that the next attach can run refreshes again.
        /// </summary>
        public override void OnDetach()
        {
            base.OnDetach();
            OnBackPressed = false;
        }
        /// <summary>
        /// Async void, so the fragment does not wait for it; the order is settings, views,
        /// connectivity, database file, first display, optional auto-update, event handlers and
        /// finally speech.
        /// </summary>
        public async override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            if (!UserCall)
            {
                return;
            }
            UserCall = false;

            // Restores the saved position and bundle when the fragment is being recreated.
            if (savedInstanceState != null)
            {
                _currentCheckPosition = savedInstanceState.GetDouble("current_choice", 0);
                _saveState = savedInstanceState.GetBundle("RSSFragment");
            }

            utilitys _utility = new utilitys();
            var FromBroker = false;
            // Vretrieveset returns the stored string or null; any value containing "1" counts as
            // set.
            string isReturnFromBroker = await _utility.Vretrieveset("FromBroker");
            if (isReturnFromBroker != null)
            {
                if (isReturnFromBroker.Contains("1"))
                {
                    FromBroker = true;
                }
            }

            // Coming back from the broker points the feed at a fixed URL, which maps to
            // KRSSOfflineDB.db below, and sets SpinnerUpdate so the auto-update branch refreshes
            // it; storing "0" makes this happen only once.
            if (FromBroker)
            {
                VariablenPublic.WebURL = "https://feeds.feedburner.com/example-news/VHWB";
                SpinnerUpdate = true;
                FromBroker = false;
                await _utility.Vsaveset("FromBroker", "0");
            }
            else
            {
                SpinnerChange = false;
            }

            // A missing setting turns speech on and stores "1"; a stored value without "1" leaves
            // SpeachOn unchanged instead of setting it to false.
            string isSpeachOn = await _utility.Vretrieveset("SpeachOn");
            if (isSpeachOn != null)
            {
                if (isSpeachOn.Contains("1"))
                {
                    SpeachOn = true;
                }

            }
            else
            {
                await _utility.Vsaveset("SpeachOn", "1");
                SpeachOn = true;
            }

            // All view lookups must succeed before any of them is used below; if one fails, the
            // catch removes, adds, detaches and hides a new RSSView in a single transaction, and
            // execution then carries on with whatever fields were found.
            try
            {
                gridview = View.FindViewById<GridView>(Resource.Id.gridview);
                spinner2 = View.FindViewById<Spinner>(Resource.Id.spinner1625);
                progressbar = View.FindViewById<ProgressBar>(Resource.Id.progressBar1);
                imageStatus = View.FindViewById<ImageView>(Resource.Id.PostDeliverStatus);
                swipeContainer = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeContainer);
                // Red status icon means nothing has been loaded yet; later steps switch it to
                // blue, pink or green.
                imageStatus.SetImageResource(Resource.Drawable.circle_red);
                imageStatus.Visibility = ViewStates.Visible;
            }
            catch
            {
                try
                {
                    var tTransaction2 = FragmentManager.BeginTransaction();
                    var CallRSS2 = new RSSView();
                    tTransaction2.Remove(CallRSS2);
                    tTransaction2.Add(Resource.Id.viewFragment, CallRSS2);
                    tTransaction2.Detach(CallRSS2);
                    tTransaction2.Hide(CallRSS2);
                    tTransaction2.CommitAllowingStateLoss();
                }
                catch
                {

                }
            }
            // Colour setup and the refresh listener are wrapped separately, so a failure in either
            // is only logged and the rest of the setup still runs.
            try
            {
                swipeContainer.SetColorSchemeResources(Android.Resource.Color.HoloBlueLight, Android.Resource.Color.HoloBlueDark);
            }
            catch (Exception w)
            {
                Android.Util.Log.Info("RSSViewFragmentArtikelRSSVies Swipe Container: ", w.ToString());
            }
            try
            {
                swipeContainer.Refresh += SwipeContainer_Refresh;
            }
            catch (Exception w)
            {
                Android.Util.Log.Info("RSSViewFragmentArtikelRSSVies Swipe Container-Listner: ", w.ToString());
            }




            // Online rule: start offline, count as online when NetworkAccess is Internet, drop
            // back to offline when StartPage.GSMStrange is below 3, and count as online in any
            // case when a WiFi profile is present; for example Internet with GSMStrange 2 and no
            // WiFi gives offline, and the same with WiFi gives online.
            isOnline = false;
            var access = Connectivity.NetworkAccess;
            var profiles = Connectivity.ConnectionProfiles;
            if (access == (Xamarin.Essentials.NetworkAccess.Internet))
            {
                isOnline = true;
            }

            // Keeps isOnline current while the fragment is shown; the handler applies the same
            // rule as the lines around it.
            Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            if (isOnline)
            {
                if (StartPage.GSMStrange < 3)
                {
                    isOnline = false;
                }
            }

            if (profiles != null && profiles.Contains(Xamarin.Essentials.ConnectionProfile.WiFi))
            {
                isOnline = true;
            }

            // The offline notice only informs the user; its OK handler does nothing, and the
            // cached rows are still shown below.
            if (!isOnline)
            {
                string title = "Ihr Gerät ist zur Zeit nicht online. Daher werden unter Umständen nicht die aktuellsten Artikel angezeigt.";
                new AndroidX.AppCompat.App.AlertDialog.Builder(Context)
           .SetPositiveButton("OK", OK_True)
           .SetMessage(title)
       .SetTitle("Hinweis !")
       .Show();
                if (SpeachOn)
                {
                    TextToSpeechImplementation Speachonline = new TextToSpeechImplementation();
                    Speachonline.Speak(Context, "Ihr Gerät ist nicht mit dem Internet verbunden und können keine aktuellen Artikel angezeigt werden.");
                }
            }

            utilitys utility = new utilitys();

            // Picks the cache file from substrings of WebURL; the checks run in order and a later
            // match overrides an earlier one, and a URL matching none of them uses
            // RSSOfflineDB.db. UpdateViewSwipe makes the same choice with its own checks and a
            // different default.
            string Filename = "RSSOfflineDB.db";

            if (VariablenPublic.WebURL.Contains("blog.portal.example"))
            {
                Filename = "BRSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("medien.portal.example"))
            {
                Filename = "MRSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("presse.example-news"))
            {
                Filename = "PRSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("help.portal.example"))
            {
                Filename = "HRSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("/example-news/VHWB"))
            {
                Filename = "KRSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("/example-news/vnZt"))
            {
                Filename = "UNBSOfflineDB.db";
            }

            // Feeds from the feed host get the topic spinner; the order of entries in
            // Resource.Array.spinnertag must match the positions handled in spinner2_ItemSelected.
            if (VariablenPublic.WebURL.Contains("feeds.feedburner"))
            {
                spinner2.ItemSelected += spinner2_ItemSelected;
                if (Context != null)
                {
                    var spinnerArrayAdapter = ArrayAdapter.CreateFromResource(
                    Context, Resource.Array.spinnertag, Android.Resource.Layout.SimpleSpinnerItem);
                    spinnerArrayAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                    spinner2.Adapter = spinnerArrayAdapter;
                    spinner2.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                // Other feeds hide the spinner and give the status icon a fixed 70 by 70 pixel box
                // with pixel margins in place of the spinner's space.
                spinner2.ItemSelected -= spinner2_ItemSelected;
                spinner2.Visibility = ViewStates.Invisible;
                LinearLayout.LayoutParams lpStatus = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent,
                LinearLayout.LayoutParams.WrapContent);
                lpStatus.SetMargins(50, 10, 0, 0);
                lpStatus.Height = 70;
                lpStatus.Width = 70;
                imageStatus.LayoutParameters = lpStatus;
            }
            //Initialize Database
            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            // The table is created only for a file that does not exist yet, because opening the
            // connection creates an empty file.
            if (!File.Exists(folder + "/" + Filename))
            {
                var RSSdb = new SQLiteConnection(System.IO.Path.Combine(folder, Filename), true);
                RSSdb.CreateTable<RSSOfflineDB>();
                RSSdb.Close();
            }



            // Probe read of the cache: if counting or querying throws for any reason, the file is
            // deleted and recreated with an empty table, so the count below is 0 and the fetch
            // path fills it again.
            try
            {
                var RSSdbtest = new SQLiteConnection(System.IO.Path.Combine(folder, Filename), true);
                var RSScounttest = RSSdbtest.Table<RSSOfflineDB>().Count();
                RSSOutputDB = RSSdbtest.Query<RSSOfflineDB>("select * from RSSOfflineDB");
                RSSdbtest.Close();
            }
            catch
            {
                File.Delete(folder + "/" + Filename);
                var RSSdb = new SQLiteConnection(System.IO.Path.Combine(folder, Filename), true);
                RSSdb.CreateTable<RSSOfflineDB>();
                RSSdb.Close();
            }

            // This connection is used both for the count and for the inserts in the fetch path
            // below.
            var RSSdb1 = new SQLiteConnection(System.IO.Path.Combine(folder, Filename), true);

            // A non-empty cache is read into RSSOutputDB and bound further down without any
            // network access.
            if (RSSdb1.Table<RSSOfflineDB>().Count() > 0)
            {
                RSSOutputDB = RSSdb1.Query<RSSOfflineDB>("select * from RSSOfflineDB");
            }
            else
            {
                // An empty cache is filled only while online; when offline it stays empty and no
                // adapter is bound below.
                if (isOnline)
                {
                    swipeContainer.Post(() => swipeContainer.Refreshing = true);
                    AlertDialog.Builder alert2 = new AlertDialog.Builder(Context);
                    alert2.SetTitle(GetString(Resource.String.app_name));
                    alert2.SetMessage("lade aktuelle Nachrichten ...");
                    alert2.SetCancelable(false);
                    dialog = alert2.Create();
                    // The loading dialog appears only when MainActivity.PortalAccess is set; the
                    // one-second await lets the UI draw it before the synchronous fetch and image
                    // downloads that follow run on this thread.
                    if (MainActivity.PortalAccess)
                    {
                        dialog.Show();
                        await Task.Delay(1000);
                    }
                    RSSOutput = FeedService.GetFeedItems(VariablenPublic.WebURL);
                    //bilder in Datenbank ablegen
                    foreach (FeedItem item in RSSOutput)
                    {
                        // Image fallback: the article's own picture, then the fixed placeholder
                        // image, and if both downloads fail the row is stored with a null Image,
                        // which GridAdapterOff shows as the NoPicture drawable.
                        Bitmap ImageBitmap = GetImageBitmapFromUrl(item.PictureLink);
                        Bitmap bitmapImage2;
                        if (ImageBitmap == null)
                        {
                            bitmapImage2 = GetImageBitmapFromUrl("https://www.example-news.example/images/NoPicture.png");
                        }
                        else
                        {
                            bitmapImage2 = ImageBitmap;
                        }

                        byte[] bitmapImage = null;

                        if (bitmapImage2 != null)
                        {
                            using (MemoryStream stream = new MemoryStream())
                            {
                                // PNG is lossless, so the quality argument of 0 does not lower the
                                // image quality.
                                bitmapImage2.Compress(Bitmap.CompressFormat.Png, 0, stream);
                                bitmapImage = stream.ToArray();
                            }
                        }

                        // Each feed item becomes one row with the image bytes stored next to its
                        // text fields; Id is assigned by SQLite on insert.
                        var NewItem = new RSSOfflineDB
                        {
                            Title = item.Title,
                            Link = item.Link,
                            PictureLink = item.PictureLink,
                            Image = bitmapImage,
                            PubDate = item.PubDate,
                            Creator = item.Creator,
                            Category = item.Category,
                            Description = item.Description,
                            Content = item.Content,
                        };
                        RSSdb1.Insert(NewItem);
                    }
                    //end
                    RSSOutputDB = RSSdb1.Query<RSSOfflineDB>("select * from RSSOfflineDB");
                    // The rows read back after the inserts are what the grid and the click handler
                    // use from now on.
                    if (RSSOutputDB != null)
                    {
                        if (RSSOutputDB.Count > 0)
                        {
                            gridview.Adapter = new GridAdapterOff(Context, RSSOutputDB);
                        }
                    }

                    RSSdb1.Close();
                    if (MainActivity.PortalAccess)
                    {
                        dialog.Dismiss();
                    }
                    
                    // Stops the refresh indicator and disables the swipe gesture; only the
                    // idle-scroll handler turns the gesture on again.
                    swipeContainer.Refreshing = false;
                    swipeContainer.Enabled = false;
                }
            }

            // Cached rows are preferred; only when RSSOutputDB is empty and the device is online
            // is the live feed bound through GridAdapter, and those items are not cached.
            if (RSSOutputDB != null)
            {
                if (RSSOutputDB.Count > 0)
                {
                    gridview.Adapter = new GridAdapterOff (Context, RSSOutputDB);
                }
                else
                {
                    if (isOnline)
                    {
                        RSSOutput = FeedService.GetFeedItems(VariablenPublic.WebURL);
                        if (RSSOutput != null)
                        {
                            if (RSSOutput.Count > 0)
                            {
                                gridview.Adapter = new GridAdapter(Context, RSSOutput);
                            }
                        }
                    }
                }
            }



            FrameLayout.LayoutParams lpRefresh = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.WrapContent, FrameLayout.LayoutParams.WrapContent, 
            GravityFlags.NoGravity);


            // Auto-update runs on a later pass when no update is running and
            // MainActivity.InitializeApp is true, or on the first pass when the file is the
            // HRSSOffline one; for example a first pass on KRSSOfflineDB.db skips it, and the next
            // pass of the same instance with InitializeApp true runs it.
            if ((UpdateLock == false && MainActivity.InitializeApp == true && firstload == true) || (firstload == false && Filename.Contains("HRSSOffline")))
            {
                string isAutoUpdate = await _utility.Vretrieveset("AutoUpdate");
                // If the AutoUpdate setting has never been stored, the icon is made visible but
                // none of the steps below run.
                imageStatus.Visibility = ViewStates.Visible;

                if (isAutoUpdate != null)
                {
                    // Green means auto-update is active; blue means it is off or the back key was
                    // pressed, and the swipe gesture is then disabled as well.
                    if (isAutoUpdate.ToString().Contains("1") && OnBackPressed == false)
                    {
                        imageStatus.SetImageResource(Resource.Drawable.green_state);
                    }
                    else
                    {
                        imageStatus.SetImageResource(Resource.Drawable.blau_state);
                        swipeContainer.Refreshing = false;
                        swipeContainer.Enabled = false;
                    }

                    // SpinnerUpdate forces a refresh even when the setting is off, but a pressed
                    // back key still stops it.
                    if (isAutoUpdate.ToString().Contains("1") || SpinnerUpdate == true)
                    {
                        if (OnBackPressed == false)
                        {
                                swipeContainer.Post(() => swipeContainer.Refreshing = true);
                                await Task.Delay(500);

                                imageStatus.SetImageResource(Resource.Drawable.pink_state);
                                // UpdateViewSwipe runs on a thread-pool thread, so the feed
                                // download, image downloads and SQLite writes stay off the UI
                                // thread; UpdateLock is checked again inside because another
                                // refresh may have started during the delay.
                                await Task.Run(async () =>
                                {
                                    if (UpdateLock == false)
                                    {
                                        await UpdateViewSwipe();
                                    }
                                });
                                // After the await, execution is back on the UI thread, and the
                                // grid is rebound from the rows that UpdateViewSwipe just
                                // reloaded.
                                if (RSSOutputDB != null)
                                {
                                    if (RSSOutputDB.Count > 0)
                                    {
                                        gridview.Adapter = new GridAdapterOff(Context, RSSOutputDB);
                                    }
                                }
                                imageStatus.SetImageResource(Resource.Drawable.green_state);
                                await Task.Delay(500);
                            SpinnerUpdate = false;
                            swipeContainer.Refreshing = false;
                            swipeContainer.Enabled = false;
                        }
                    }
                }
            }

            // From here on this instance follows the later-pass rule of the auto-update condition.
            firstload = true;
            
            // Handlers are attached only after the first data has been bound.
            gridview.ItemClick += gridview_click;
            gridview.Scroll += gridview_scroll;
            gridview.ScrollStateChanged += gridview_down;

            // Only RSSOutput is read aloud, so nothing is spoken when the grid was filled from the
            // cache alone.
            if (SpeachOn && MainSpeachOn)
            {
                if ( RSSOutput != null || RSSOutputDB != null)
                {
                    TextToSpeechImplementation Speach1 = new TextToSpeechImplementation();

                        if (RSSOutput != null)
                        {
                        if (RSSOutput.Count > 0)
                            {
                                Speach1.Speak(Context, "Unsere neusten Artikel");
                                await Task.Delay(3000);
                                int h = 0;
                                int y = 0;
                                string Ti = "";
                                // Reads at most two titles at five-second spacing: h 0 speaks
                                // "Artikel 1" with the first title and h 1 speaks "Artikel 2" with
                                // the second, and with a single item the loop stops after the
                                // first; the earlier Count check means the do-while never indexes
                                // an empty list.
                                do
                                {
                                    y = h + 1;
                                    Ti = "Artikel " + y + " : ";


                                    Speach1.Speak(Context, Ti + RSSOutput[h].Title);

                                    await Task.Delay(5000);
                                    h++;
                                }
                                while (h < 2 && h < RSSOutput.Count);
                            }
                        }
                }
            }

        }

        /// <summary>
        /// Same refresh sequence as the auto-update branch, without an online check; if UpdateLock
        /// is already set, the update is skipped but the grid is still rebound and the icon set to
        /// green.
        /// </summary>
        private async void SwipeContainer_Refresh(object sender, EventArgs e)
        {
            await Task.Delay(500);

            imageStatus.SetImageResource(Resource.Drawable.pink_state);
            await Task.Run(async () =>
            {
                if (UpdateLock == false)
                {
                    await UpdateViewSwipe();
                }
            });
            if (RSSOutputDB != null)
            {
                if (RSSOutputDB.Count > 0)
                {
                    gridview.Adapter = new GridAdapterOff(Context, RSSOutputDB);
                }
            }
            imageStatus.SetImageResource(Resource.Drawable.green_state);
            await Task.Delay(500);
            (sender as SwipeRefreshLayout).Refreshing = false;
            // The swipe gesture is disabled after every refresh and turned back on only by
            // gridview_down.
            swipeContainer.Enabled = false;
        }

        /// <summary>
        /// Empty handler, so the OK button of the offline notice just closes it.
        /// </summary>
        private async void OK_True(object sender, DialogClickEventArgs e)
        {
        }
        /// <summary>
        /// Any scroll movement, however small, marks the grid as scrolled until the next idle
        /// state.
        /// </summary>
        private void gridview_scroll(object sender, AbsListView.ScrollEventArgs e)
        {
            GridViewScroll = true;
        }
        /// <summary>
        /// Starts a refresh when the grid reports idle with no Scroll event since the previous
        /// idle; the counter goes from 0 to 1, so the check passes on every such idle and is reset
        /// afterwards.
        /// </summary>
        private async void gridview_down(object sender, AbsListView.ScrollStateChangedEventArgs args)
        {
            // The scroll state is compared by its enum name, so any state whose name contains
            // "Idle" matches.
            var StateNow = args.ScrollState.ToString();
            if (StateNow.Contains("Idle") && GridViewScroll == false)
            {
                GridViewSCount = GridViewSCount + 1;
                if (GridViewSCount > 0)
                {
                    if (UpdateLock == false)
                    {
                        if (isOnline)
                        {
                            // This is the one place that turns the swipe layout back on, so the
                            // pull indicator can be shown during the refresh.
                            swipeContainer.Enabled = true;
                            swipeContainer.Post(() => swipeContainer.Refreshing = true);
                            await Task.Delay(500);
                            imageStatus.SetImageResource(Resource.Drawable.pink_state);
                            await Task.Run(async () => {
                                if (UpdateLock == false)
                                {
                                    await UpdateViewSwipe();
                                }
                            });
                            if (RSSOutputDB != null)
                            {
                                if (RSSOutputDB.Count > 0)
                                {
                                    gridview.Adapter = new GridAdapterOff(Context, RSSOutputDB);
                                }
                            }
                            imageStatus.SetImageResource(Resource.Drawable.green_state);
                            await Task.Delay(500);

                            SpinnerUpdate = false;
                            swipeContainer.Refreshing = false;
                            swipeContainer.Enabled = false;
                        }
                    }

                    GridViewSCount = 0;
                }
            }
            // Cleared on every idle state, whether or not a refresh ran, so the next idle is
            // judged afresh.
            if (StateNow.Contains("Idle"))
            {
                GridViewScroll = false;
            }
        }
        /// <summary>
        /// Returns false only when the back key was pressed; otherwise it takes UpdateLock, picks
        /// the cache file, fetches the feed, and for a non-empty feed replaces every row and
        /// reloads RSSOutputDB. It touches no views, which lets the callers run it on a worker
        /// thread.
        /// </summary>
        public async Task<bool> UpdateViewSwipe()
        {
            if (OnBackPressed)
            {
                return false;
            }
            UpdateLock = true;

            // Yields, so the rest of the method runs as a continuation after a one-millisecond
            // timer.
            await Task.Delay(1);

            // A URL matching none of the checks below shares TempRSSOfflineDB.db with every other
            // unmatched topic.
            string Filename = "TempRSSOfflineDB.db";

            // Later matches override earlier ones; RSSOfflineDB.db is chosen only for "/tpxS",
            // which the position-0 spinner feed contains, while any other unmatched URL falls to
            // the temporary file.
            if (VariablenPublic.WebURL.Contains("/tpxS"))
            {
                Filename = "RSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("/example-news/VHWB"))
            {
                Filename = "KRSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("blog.portal.example"))
            {
                Filename = "BRSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("medien.portal.example"))
            {
                Filename = "MRSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("presse.example-news"))
            {
                Filename = "PRSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("help.portal.example"))
            {
                Filename = "HRSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("/example-news/vnZt"))
            {
                Filename = "UNBSOfflineDB.db";
            }


            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            bool CreatedNew = false;
            // Existence is checked before opening, because opening creates the file and the table
            // is then needed.
            if (!File.Exists(folder + "/" + Filename))
            {
                CreatedNew = true;
            }

            var RSSdb = new SQLiteConnection(System.IO.Path.Combine(folder, Filename), true);
            if (CreatedNew == true)
            {
                RSSdb.CreateTable<RSSOfflineDB>();
            }
            // A null or empty feed leaves both the file and RSSOutputDB as they were, so a failed
            // download keeps the old articles.
            var FeedOutput = FeedService.GetFeedItems(VariablenPublic.WebURL);
            if (FeedOutput != null)
            {
                if (FeedOutput.Count > 0)
                {


                    // Old rows are removed only once a non-empty feed has arrived, so the cache is
                    // never left empty by a refresh.
                    RSSdb.DeleteAll<RSSOfflineDB>();

                    //bilder in Datenbank ablegen
                    foreach (FeedItem item in FeedOutput)
                    {
                        // Same image fallback as the first load: own picture, then placeholder,
                        // then a null Image.
                        Bitmap ImageBitmap = GetImageBitmapFromUrl(item.PictureLink);
                        Bitmap bitmapImage2;
                        if (ImageBitmap == null)
                        {
                            string cb = "https://www.example-news.example/images/NoPicture.png";
                            bitmapImage2 = GetImageBitmapFromUrl(cb);
                        }
                        else
                        {
                            bitmapImage2 = ImageBitmap;
                        }
                        byte[] bitmapImage;

                        if (bitmapImage2 != null)
                        {
                            using (MemoryStream stream = new MemoryStream())
                            {
                                bitmapImage2.Compress(Bitmap.CompressFormat.Png, 0, stream);
                                bitmapImage = stream.ToArray();
                            }
                        }
                        else
                        {
                            bitmapImage = null;
                        }

                        var NewItem = new RSSOfflineDB
                        {
                            Title = item.Title,
                            Link = item.Link,
                            PictureLink = item.PictureLink,
                            Image = bitmapImage,
                            PubDate = item.PubDate,
                            Creator = item.Creator,
                            Category = item.Category,
                            Description = item.Description,
                            Content = item.Content,
                        };
                        RSSdb.Insert(NewItem);
                    }
                    //end

                    RSSOutputDB = RSSdb.Query<RSSOfflineDB>("select * from RSSOfflineDB");
                }
            }
            // The lock is released only after the connection is closed, so the next refresh opens
            // the file afresh.
            RSSdb.Close();
            UpdateLock = false;

            return true;
        }
        /// <summary>
        /// Foreground version of the refresh: it sets the icon and the progress bar, so it must run
        /// on the UI thread. It creates no table and has no rule for "/example-news/VHWB", so that
        /// feed resolves to RSSOfflineDB.db here.
        /// </summary>
        public async Task<bool> UpdateView()
        {
            imageStatus.SetImageResource(Resource.Drawable.pink_state);
            UpdateLock = true;
            progressbar.Visibility = ViewStates.Visible;
            await Task.Delay(1);

            string Filename = "RSSOfflineDB.db";

            if (VariablenPublic.WebURL.Contains("blog.portal.example"))
            {
                Filename = "BRSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("medien.portal.example"))
            {
                Filename = "MRSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("presse.example-news"))
            {
                Filename = "PRSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("help.portal.example"))
            {
                Filename = "HRSSOfflineDB.db";
            }

            if (VariablenPublic.WebURL.Contains("/example-news/vnZt"))
            {
                Filename = "UNBSOfflineDB.db";
            }

            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            var RSSdb = new SQLiteConnection(System.IO.Path.Combine(folder, Filename), true);
            var FeedOutput = FeedService.GetFeedItems(VariablenPublic.WebURL);

            if (FeedOutput != null)
            {
                if (FeedOutput.Count > 0)
                {
                    // As in UpdateViewSwipe, old rows are removed only after a non-empty feed has
                    // arrived.
                    RSSdb.DeleteAll<RSSOfflineDB>();


                    //bilder in Datenbank ablegen
                    foreach (FeedItem item in FeedOutput)
                    {
                        Bitmap ImageBitmap = GetImageBitmapFromUrl(item.PictureLink);
                        Bitmap bitmapImage2;
                        if (ImageBitmap == null)
                        {
                            string cb = "https://www.example-news.example/images/NoPicture.png";
                            bitmapImage2 = GetImageBitmapFromUrl(cb);
                        }
                        else
                        {
                            bitmapImage2 = ImageBitmap;
                        }
                        byte[] bitmapImage;
                        if (bitmapImage2 != null)
                        {
                            using (MemoryStream stream = new MemoryStream())
                            {
                                bitmapImage2.Compress(Bitmap.CompressFormat.Png, 0, stream);
                                bitmapImage = stream.ToArray();
                            }
                        }
                        else
                        {
                            bitmapImage = null;
                        }

                        var NewItem = new RSSOfflineDB
                        {
                            Title = item.Title,
                            Link = item.Link,
                            PictureLink = item.PictureLink,
                            Image = bitmapImage,
                            PubDate = item.PubDate,
                            Creator = item.Creator,
                            Category = item.Category,
                            Description = item.Description,
                            Content = item.Content,
                        };
                        RSSdb.Insert(NewItem);

                    }
                    //end


                    RSSOutputDB = RSSdb.Query<RSSOfflineDB>("select * from RSSOfflineDB");
                    // The progress bar is hidden and the grid rebound only when rows were read
                    // back; otherwise the bar stays visible.
                    if (RSSOutputDB.Count > 0)
                    {
                        gridview.Adapter = new GridAdapterOff(Context, RSSOutputDB);
                        progressbar.Visibility = ViewStates.Invisible;
                    }
                }
            }

            RSSdb.Close();

            UpdateLock = false;
            // The icon is set to green at the end whether or not new rows were stored.
            imageStatus.SetImageResource(Resource.Drawable.green_state);
            return true;
        }

        /// <summary>
        /// Each position sets WebURL to one feed; positions 1 to 11 always select and set
        /// SpinnerChange, while position 0 selects only when SpinnerChange was set and then clears
        /// it. SpinnerUpdate and the blue icon are set only inside the speech branches.
        /// </summary>
        private async void spinner2_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            bool selector = false;
            // Example: the first report of position 0 with SpinnerChange false gives no selection
            // and the cached rows are shown; choosing 3 fetches that feed live; going back to 0
            // then selects as well, because SpinnerChange was set by 3.
            switch (e.Position)
            {
                case 0:
                    VariablenPublic.WebURL = "https://feeds.feedburner.com/Example-News/tpxS";
                    if (SpeachOn)
                    {
                        TextToSpeechImplementation Speach0 = new TextToSpeechImplementation();
                        Speach0.Speak(Context, "Themenauswahl: Aktuelles");
                        SpinnerUpdate = true;
                        imageStatus.Visibility = ViewStates.Visible;
                    }
                    if (SpinnerChange)
                    {
                        SpinnerChange = false;
                        selector = true;
                    }
                    break;
                case 1:
                    VariablenPublic.WebURL = "https://feeds.feedburner.com/example-news/zbJq"; //Feed Allgemein
                    SpinnerChange = true;
                    if (SpeachOn)
                    {
                        TextToSpeechImplementation Speach1 = new TextToSpeechImplementation();
                        Speach1.Speak(Context, "Themenauswahl: Allgemeines");
                        SpinnerUpdate = true;
                        imageStatus.SetImageResource(Resource.Drawable.blau_state);
                    }
                    selector = true;
                    break;
                case 2:
                    VariablenPublic.WebURL = "https://feeds.feedburner.com/example-news/Qshd"; // Feed Politik
                    SpinnerChange = true;
                    if (SpeachOn)
                    {
                        TextToSpeechImplementation Speach2 = new TextToSpeechImplementation();
                        Speach2.Speak(Context, "Themenauswahl: Politik");
                        SpinnerUpdate = true;
                        imageStatus.SetImageResource(Resource.Drawable.blau_state);
                    }
                    selector = true;
                    break;
                case 3:
                    VariablenPublic.WebURL = "https://feeds.feedburner.com/example-news/LMQf"; //Feed Recht
                    SpinnerChange = true;
                    if (SpeachOn)
                    {
                        TextToSpeechImplementation Speach3 = new TextToSpeechImplementation();
                        Speach3.Speak(Context, "Themenauswahl: Recht");
                        SpinnerUpdate = true;
                        imageStatus.SetImageResource(Resource.Drawable.blau_state);
                    }
                    selector = true;
                    break;
                case 4:
                    VariablenPublic.WebURL = "https://feeds.feedburner.com/example-news/fYLH"; // Feed Steuern
                    SpinnerChange = true;
                    if (SpeachOn)
                    {
                        TextToSpeechImplementation Speach4 = new TextToSpeechImplementation();
                        Speach4.Speak(Context, "Themenauswahl: Steuern");
                        SpinnerUpdate = true;
                        imageStatus.SetImageResource(Resource.Drawable.blau_state);
                    }
                    selector = true;
                    break;
                case 5:
                    VariablenPublic.WebURL = "https://feeds.feedburner.com/example-news/zdBf"; // Feed Rente
                    SpinnerChange = true;
                    if (SpeachOn)
                    {
                        TextToSpeechImplementation Speach5 = new TextToSpeechImplementation();
                        Speach5.Speak(Context, "Themenauswahl: Rente");
                        SpinnerUpdate = true;
                        imageStatus.SetImageResource(Resource.Drawable.blau_state);
                    }

                    selector = true;
                    break;
                case 6:
                    VariablenPublic.WebURL = "https://feeds.feedburner.com/example-news/Droc"; //Feed Pflege
                    SpinnerChange = true;
                    if (SpeachOn)
                    {
                        TextToSpeechImplementation Speach6 = new TextToSpeechImplementation();
                        Speach6.Speak(Context, "Themenauswahl: Pflege");
                        SpinnerUpdate = true;
                        imageStatus.SetImageResource(Resource.Drawable.blau_state);
                    }

                    selector = true;
                    break;
                case 7:
                    VariablenPublic.WebURL = "https://feeds.feedburner.com/example-news/ocje"; // Feed Pflegesachleistung
                    SpinnerChange = true;
                    if (SpeachOn)
                    {
                        TextToSpeechImplementation Speach7 = new TextToSpeechImplementation();
                        Speach7.Speak(Context, "Themenauswahl: Pflegesachleistung");
                        SpinnerUpdate = true;
                        imageStatus.SetImageResource(Resource.Drawable.blau_state);
                    }

                    selector = true;
                    break;
                case 8:
                    VariablenPublic.WebURL = "https://feeds.feedburner.com/Schwerbehinderung"; //Feed Schwerbehinderung
                    SpinnerChange = true;
                    if (SpeachOn)
                    {
                        TextToSpeechImplementation Speach8 = new TextToSpeechImplementation();
                        Speach8.Speak(Context, "Themenauswahl: Schwerbehinderung");
                        SpinnerUpdate = true;
                        imageStatus.SetImageResource(Resource.Drawable.blau_state);
                    }

                    selector = true;
                    break;
                case 9:
                    VariablenPublic.WebURL = "https://feeds.feedburner.com/example-news/gGig"; // Feed Ihre Geschichte
                    SpinnerChange = true;
                    if (SpeachOn)
                    {
                        TextToSpeechImplementation Speach9 = new TextToSpeechImplementation();
                        Speach9.Speak(Context, "Themenauswahl: Ihre Geschichte");
                        SpinnerUpdate = true;
                        imageStatus.SetImageResource(Resource.Drawable.blau_state);
                    }

                    selector = true;
                    break;
                case 10:
                    VariablenPublic.WebURL = "https://feeds.feedburner.com/example-news/VHWB"; // Feed Kurznachrichten
                    SpinnerChange = true;
                    if (SpeachOn)
                    {
                        TextToSpeechImplementation Speach10 = new TextToSpeechImplementation();
                        Speach10.Speak(Context, "Themenauswahl: Kurznachrichten");
                        SpinnerUpdate = true;
                        imageStatus.SetImageResource(Resource.Drawable.blau_state);
                    }

                    selector = true;
                    break;
                case 11:
                    VariablenPublic.WebURL = "https://feeds.feedburner.com/example-news/vnZt"; // Feed UN-Behindertenrechtkonvention
                    SpinnerChange = true;
                    if (SpeachOn)
                    {
                        TextToSpeechImplementation Speach11 = new TextToSpeechImplementation();
                        Speach11.Speak(Context, "Themenauswahl: UN-Behindertenrechtkonvention");
                        SpinnerUpdate = true;
                        imageStatus.SetImageResource(Resource.Drawable.blau_state);
                    }

                    selector = true;
                    break;
            }

            // A selection fetches the new feed live behind a cancelable dialog and empties
            // RSSOutputDB in place, so the click handler then reads RSSOutput, matching the
            // GridAdapter bound here.
            if (selector)
            {
                imageStatus.SetImageResource(Resource.Drawable.pink_state);
                swipeContainer.Post(() => swipeContainer.Refreshing = true);
                AlertDialog.Builder alert3 = new AlertDialog.Builder(Context);
                alert3.SetTitle(GetString(Resource.String.app_name));
                alert3.SetMessage(GetString(Resource.String.HomeEventLoadNews));
                alert3.SetCancelable(true);
                ProcessD = alert3.Create();
                ProcessD.Show();
                // The one-second await lets the dialog appear before the synchronous fetch runs on
                // this thread.
                await Task.Delay(1000);
                RSSOutput = FeedService.GetFeedItems(VariablenPublic.WebURL);
                if (RSSOutput.Count > 0)
                {
                    gridview.Adapter = new GridAdapter(Context, RSSOutput);
                }
                if (RSSOutputDB != null)
                {
                    RSSOutputDB.Clear();
                }
                ProcessD.Dismiss();
                swipeContainer.Refreshing = false;
                swipeContainer.Enabled = false;
                imageStatus.SetImageResource(Resource.Drawable.green_state);
            }
            else
            {
                SpinnerUpdate = false;
            }
            // Without a selection, cached rows are shown when present, and otherwise the live
            // feed. With a selection the else branch below runs too, fetching WebURL again and
            // binding a new GridAdapter.
            if (RSSOutputDB != null && selector == false)
            {
                if (RSSOutputDB.Count > 0)
                {
                    gridview.Adapter = new GridAdapterOff(Context, RSSOutputDB);
                }
                else
                {
                    RSSOutput = FeedService.GetFeedItems(VariablenPublic.WebURL);
                    if (RSSOutput.Count > 0)
                    {
                        gridview.Adapter = new GridAdapter(Context, RSSOutput);
                    }
                }
            }
            else
            {
                RSSOutput = FeedService.GetFeedItems(VariablenPublic.WebURL);
                if (RSSOutput.Count > 0)
                {
                    gridview.Adapter = new GridAdapter(Context, RSSOutput);
                }
            }
        }

        /// <summary>
        /// The clicked position indexes RSSOutputDB when it has rows and RSSOutput otherwise, so it
        /// relies on the bound adapter having been built from that same list.
        /// </summary>
        private void gridview_click(object sender, AdapterView.ItemClickEventArgs args)
        {



            // The intent carries no extras; the article's link, image URL, title and HTML go to
            // the activity through the static VariablenPublic fields.
            Intent newIntent = new Intent(Context, typeof(HTMLContentViewActivity));
            Joomla j = new Joomla();
            if (RSSOutputDB != null)
            {
                if (RSSOutputDB.Count == 0)
                {
                    var rsscontent = RSSOutput[args.Position].Content;

                    Xwebpagetoast = new WebPageToastF();
                    VariablenPublic.ArtLink = RSSOutput[args.Position].Link;

                    // The article content is passed through RemoveJoomlaExtensions before it is
                    // stored as HttpContent.
                    var htmlContent = j.RemoveJoomlaExtensions(rsscontent);
                    VariablenPublic.ArtImageURL = RSSOutput[args.Position].PictureLink;
                    VariablenPublic.ArtHeader = RSSOutput[args.Position].Title;
                    VariablenPublic.HttpContent = htmlContent;
                }
                else
                {
                    var rsscontent = RSSOutputDB[args.Position].Content;
                    Xwebpagetoast = new WebPageToastF();
                    VariablenPublic.ArtLink = RSSOutputDB[args.Position].Link;
                    var htmlContent = j.RemoveJoomlaExtensions(rsscontent);
                    VariablenPublic.ArtImageURL = RSSOutputDB[args.Position].PictureLink;
                    VariablenPublic.ArtHeader = RSSOutputDB[args.Position].Title;
                    VariablenPublic.HttpContent = htmlContent;
                }
            }
            else
            {
                var rsscontent = RSSOutput[args.Position].Content;
                Xwebpagetoast = new WebPageToastF();
                VariablenPublic.ArtLink = RSSOutput[args.Position].Link;

                var htmlContent = j.RemoveJoomlaExtensions(rsscontent);
                VariablenPublic.ArtImageURL = RSSOutput[args.Position].PictureLink;
                VariablenPublic.ArtHeader = RSSOutput[args.Position].Title;
                VariablenPublic.HttpContent = htmlContent;
            }
            // Marks the article as one that can be shared before the activity starts.
            VariablenPublic.ArtShare = true;
            StartActivity(newIntent);
        }
        /// <summary>
        /// Hides the grid; OnResume makes it visible again.
        /// </summary>
        public void FromClick()
        {
            gridview.Visibility = ViewStates.Invisible;
        }
        /// <summary>
        /// Downloads synchronously on the calling thread; it returns null on any exception, on an
        /// empty body, or when the bytes cannot be decoded into a bitmap, which is what lets the
        /// callers fall back to the placeholder.
        /// </summary>
        private Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;
            try
            {
                using (var webClient = new WebClient())
                {
                    var imageBytes = webClient.DownloadData(url);
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
            }
            catch
            {

            }

            return imageBitmap;
        }
        /// <summary>
        /// Applies the same online rule as OnActivityCreated, but reads access from
        /// Connectivity.NetworkAccess and the profiles from the event; it only updates the flag and
        /// does not reload anything.
        /// </summary>
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            var access = e.NetworkAccess;
            var profiles = e.ConnectionProfiles;
            var access2 = Connectivity.NetworkAccess;
            isOnline = false;
            if (access2 == (Xamarin.Essentials.NetworkAccess.Internet))
            {
                isOnline = true;
            }

            if (isOnline)
            {
                if (StartPage.GSMStrange < 3)
                {
                    isOnline = false;
                }
            }

            if (profiles.Contains(Xamarin.Essentials.ConnectionProfile.WiFi))
            {
                isOnline = true;
            }


        }
        /// <summary>
        /// Decodes the picture on a worker thread into the myBitmap field; the field is not cleared
        /// first, so a failed call returns whatever bitmap an earlier call stored, or null.
        /// </summary>
        public async Task<Bitmap> GetPicandConvert(string ToastPictureURL)
        {
            try
            {
                await Task.Run(() =>
                {
                    myBitmap = BitmapFactory.DecodeStream(new Java.Net.URL(ToastPictureURL).OpenConnection().InputStream);
                });
                await Task.Delay(100);
            }
            catch
            {

            }
            return myBitmap;
        }
        /// <summary>
        /// Binds live feed items; GetItem returns null and GetItemId returns 0, so users of the
        /// grid work from the position, as the click handler does.
        /// </summary>
        public class GridAdapter : BaseAdapter
        {
            Context context;
            /// <summary>
            /// Static, so every adapter instance shares one inflater, taken from the context of the
            /// first adapter that draws a tile.
            /// </summary>
            private static LayoutInflater inflater = null;
            private readonly static object _syncLock = new object();

            List<GridAdapter> rsscontent = new List<GridAdapter>();
            List<FeedItem> rSSOutput;
            RSSView rSSView;
            bool SpeachOn;

            public GridAdapter(Context c, List<FeedItem> rSSOutput)
            {
                this.rSSOutput = rSSOutput;
                context = c;
            }
            public override int Count
            {
                get { return rSSOutput.Count; }
            }
            public override Java.Lang.Object GetItem(int position)
            {
                return null;
            }
            public override long GetItemId(int position)
            {
                return 0;
            }
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                if (inflater == null)
                    inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                // Recycled views are reused as they are; the title and image are set again on
                // every call, so a reused tile never keeps old content.
                if (convertView == null)
                    convertView = inflater.Inflate(Resource.Layout.RSSViewGrid, parent, false);
                TextView v_image_text = (TextView)convertView.FindViewById(Resource.Id.grid_text2);
                ImageView grid_image = (ImageView)convertView.FindViewById(Resource.Id.grid_image);

                v_image_text.Text = rSSOutput[position].Title;
                // Each tile downloads its picture synchronously whenever it is drawn, including on
                // scrolling back; a failed download shows the NoPicture drawable rather than the
                // placeholder URL.
                Bitmap ImageBitmap = GetImageBitmapFromUrl(rSSOutput[position].PictureLink);
                if (ImageBitmap != null)
                {
                    grid_image.SetImageBitmap(ImageBitmap);
                }
                else
                {
                    grid_image.SetImageResource(Resource.Drawable.NoPicture);
                }

                return convertView;
            }
            /// <summary>
            /// Same download-and-decode as the fragment's helper, repeated here because the nested
            /// adapter has no fragment instance to call.
            /// </summary>
            private Bitmap GetImageBitmapFromUrl(string url)
            {
                Bitmap imageBitmap = null;
                try
                {
                    using (var webClient = new WebClient())
                    {
                        var imageBytes = webClient.DownloadData(url);
                        if (imageBytes != null && imageBytes.Length > 0)
                        {
                            imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                        }
                    }
                }catch
                {

                }

                return imageBitmap;
            }
        }
        /// <summary>
        /// Binds cached rows and draws tiles only from the stored bytes, so it needs no network
        /// access.
        /// </summary>
        public class GridAdapterOff : BaseAdapter
        {
            Context context;
            private static LayoutInflater inflater = null;
            private readonly static object _syncLock = new object();

            List<GridAdapterOff> rsscontent = new List<GridAdapterOff>();
            List<RSSOfflineDB> rSSOutput;
            RSSView rSSView;
            bool SpeachOn;

            public GridAdapterOff(Context c, List<RSSOfflineDB> rSSOutput)
            {
                this.rSSOutput = rSSOutput;
                context = c;
            }
            public override int Count
            {
                get { return rSSOutput.Count; }
            }
            public override Java.Lang.Object GetItem(int position)
            {
                return null;
            }
            public override long GetItemId(int position)
            {
                return 0;
            }
            public override View GetView(int position ,View convertView, ViewGroup parent)
            {
                if (inflater == null)
                    inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                if (convertView == null)
                    convertView = inflater.Inflate(Resource.Layout.RSSViewGrid, parent, false);
                TextView v_image_text = (TextView)convertView.FindViewById(Resource.Id.grid_text2);
                ImageView grid_image = (ImageView)convertView.FindViewById(Resource.Id.grid_image);

                v_image_text.Text = rSSOutput[position].Title;
                byte[] ImageBitmap = rSSOutput[position].Image;
                // Both a null Image and bytes that fail to decode show the NoPicture drawable.
                if (ImageBitmap != null)
                {
                    Bitmap bitmap = BitmapFactory.DecodeByteArray(ImageBitmap, 0, ImageBitmap.Length);
                    if (bitmap != null)
                    {
                        grid_image.SetImageBitmap(bitmap);
                    }
                    else
                    {
                        grid_image.SetImageResource(Resource.Drawable.NoPicture);
                    }
                }
                else
                {
                    grid_image.SetImageResource(Resource.Drawable.NoPicture);
                }

                return convertView;
            }
     
        }
        /// <summary>
        /// sqlite-net mapping of one cached article; the table takes the class name, which the raw
        /// "select * from RSSOfflineDB" queries depend on, and Image holds PNG bytes or null.
        /// </summary>
        public class RSSOfflineDB
        {
            /// <summary>
            /// Assigned by SQLite on insert; DeleteAll followed by new inserts gives the rows fresh
            /// Ids.
            /// </summary>
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public string Title { get; set; }
            public string Link { get; set; }
            public string PictureLink { get; set; }
            public byte[] Image { get; set; }
            public DateTime PubDate { get; set; }
            public string Creator { get; set; }
            public string Category { get; set; }
            public string Description { get; set; }
            public string Content { get; set; }
        }
        /// <summary>
        /// Has the same columns as RSSOfflineDB, but as a separate class sqlite-net would map it to
        /// its own table named RSSOfflineDBList.
        /// </summary>
        public class RSSOfflineDBList
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public string Title { get; set; }
            public string Link { get; set; }
            public string PictureLink { get; set; }
            public byte[] Image { get; set; }
            public DateTime PubDate { get; set; }
            public string Creator { get; set; }
            public string Category { get; set; }
            public string Description { get; set; }
            public string Content { get; set; }
        }
    }
}
