/*
 * An Android start-screen fragment that shows an HTML panel loaded from app assets, a news and
 * status ticker, an SMS button and an alarm button, and that sends emergency alerts.
 * OnActivityCreated does the full setup only when UserCall was set: it picks the HTML asset by
 * license and language, works out a shared online flag from network access, signal strength and
 * Wi-Fi, and may start two VariablenPublic timers that both fire every 10 seconds. ReaderStatus
 * loads a stored distance and two radii into fields, and CheckStatus turns them into a Y, R or G
 * status that recolours the alarm button and rebuilds the view. OnPause, OnDestroyView, OnDestroy
 * and OnDetach each unsubscribe the connectivity handler and stop both timers, while OnResume
 * restarts them along one of three paths chosen by flags those methods set. SendAlert runs a
 * cancellable countdown, then sends SMS to up to five stored numbers and three retried network
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Gms.Ads;
using Android.Gms.Location;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Telephony;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AlvaVel.Common;
using AlvaVel.Helpers;
using Xamarin.Essentials;
using Application = Android.App.Application;
using Location = Android.Locations.Location;
using Debug = System.Diagnostics.Debug;

namespace AlvaVel
{
    /// <summary>
    /// Most state is held in static properties, so every StartPage instance and any other class
    /// share the same webView, mywidget, online flags and HTML text; whichever view was set up last
    /// overwrites them.
    /// </summary>
    public class StartPage : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Read by OnActivityCreated, which does the full setup only while this is true and resets
        /// it to false straight away.
        /// </summary>
        private static bool v_UserCall = false;

        public static bool UserCall
        {
            get => v_UserCall;
            set => v_UserCall = value;
        }

        /// <summary>
        /// Signal level checked against 3 in every online test. Its starting value of 2 is below
        /// that threshold, so an Internet connection without Wi-Fi counts as offline until
        /// OnActivityCreated raises it to 5, which happens on a signal reading of 3 or more or when
        /// the signal read throws.
        /// </summary>
        private static int v_GSMStrange = 2;

        public static int GSMStrange
        {
            get => v_GSMStrange;
            set => v_GSMStrange = value;
        }

        private ImageButton imageButton;
        private ImageView imageRTMG;

        private static bool v_isOnline = false;
        /// <summary>
        /// Recomputed by OnActivityCreated and by the connectivity handler. It decides whether the
        /// web panel and the ad are shown, whether news is fetched at setup, and whether the
        /// no-connection notice appears.
        /// </summary>
        public static bool isOnline
        {
            get => v_isOnline;
            set => v_isOnline = value;
        }
        private static bool v_isWifi = false;
        public static bool isWifi
        {
            get => v_isWifi;
            set => v_isWifi = value;
        }

        private StartPage Xstartpage;
        private TextView Text2;
        ImageView btnSMS;

        private List<FeedItem> RSSOutput;

        private static TextView v_mywidget;
        /// <summary>
        /// Ticker text view shared by the no-connection notice and the news headlines. Being
        /// static, the connectivity handler and CheckExpressNews write to whichever view assigned
        /// it last.
        /// </summary>
        public static TextView mywidget
        {
            get => v_mywidget;
            set => v_mywidget = value;
        }

        private static TelephonyManager v_tm;
        public static TelephonyManager tm
        {
            get => v_tm;
            set => v_tm = value;
        }

        /// <summary>
        /// Meter, R1 and R2 are written by ReaderStatus from stored strings and read by
        /// CheckStatus, both on timer threads. While any of them is still 0, CheckStatus shows the
        /// green button and does not compare distances.
        /// </summary>
        double Meter;
        double R1;
        double R2;
        /// <summary>
        /// Status holds the most recently computed letter and _Status the letter last stored and
        /// applied to the button; CheckStatus updates the UI only when the two differ.
        /// </summary>
        string Status;
        string _Status;
        /// <summary>
        /// Content of the first feed item. It is kept so that tapping the ticker can read it aloud
        /// after the extension markup has been removed.
        /// </summary>
        string TextSpeach;

        private static WebView v_webView;
        public static WebView webView
        {
            get => v_webView;
            set => v_webView = value;
        }

        public const string TAG = "StartPage";

        /// <summary>
        /// _OnPause is set by OnPause and _OnDestroyView by OnDestroyView. OnResume reads both to
        /// choose how to restart and clears them at the end.
        /// </summary>
        bool _OnPause;
        bool _OnDestroyView;

        public static Context GetContext;

        bool DualSIM;

        bool AllowFinelocation;

        private static string v_HTMLLoadText = "";
        /// <summary>
        /// Built once in OnActivityCreated from an asset, with the dark style prepended when
        /// needed. OnResume reloads this stored text after a view rebuild without reading the
        /// assets again.
        /// </summary>
        public static string HTMLLoadText
        {
            get => v_HTMLLoadText;
            set => v_HTMLLoadText = value;
        }

        private static bool v_DarkModeEnabled = false;
        /// <summary>
        /// This class only ever sets it to true, when MainActivity has both dark mode and the black
        /// theme on. While it is true, the white-text style block is prepended to the HTML before
        /// loading.
        /// </summary>
        public static bool DarkModeEnabled
        {
            get => v_DarkModeEnabled;
            set => v_DarkModeEnabled = value;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Saves _currentCheckPosition under "current_choice"; OnActivityCreated reads the same key
        /// back and falls back to 0 when the key is missing.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutDouble("current_choice", _currentCheckPosition);
        }

        /// <summary>
        /// Runs the same teardown as OnPause, OnDestroyView and OnDestroy. Each step sits in its
        /// own try, so a failure such as a null tm does not stop the later steps from running.
        /// </summary>
        public override void OnDetach()
        {
            base.OnDetach();

            try
            {
                Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            }
            catch
            {
            }

            try
            {
              
                    tm.Listen(new MyPhoneStateListener(GSMStrange), PhoneStateListenerFlags.None);
                
            }
            catch
            {
            }

            try
            {
                if (VariablenPublic.Timer != null)
                {
                    // Under System.Threading.Timer rules, a zero due time with a zero period
                    // queues one more immediate run of the callback. Dispose then stops all later
                    // runs. The references are left set after disposal.
                    VariablenPublic.Timer.Change(0, 0);
                    VariablenPublic.Timer.Dispose();
                }
                if (VariablenPublic.Rtimer != null)
                {
                    VariablenPublic.Rtimer.Change(0, 0);
                    VariablenPublic.Rtimer.Dispose();
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes one of three paths. After a view rebuild it re-subscribes, relays out and restarts
        /// the timers. After OnDestroy it re-attaches the fragment. After a plain pause it restarts
        /// the timers only when an alert is active and the page has focus.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            // A rebuilt view has a fresh webView and image, so the handler, the signal listener,
            // the sizes and the HTML must all be applied again here; OnActivityCreated returns
            // early when UserCall is false and does none of this itself.
            if (_OnDestroyView)
            {
                //Texte erneut laden wenn die View zerstört wurde.

                try
                {
                    Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
                }
                catch
                {
                }

                try
                {
                    
                        tm.Listen(new MyPhoneStateListener(GSMStrange), PhoneStateListenerFlags.SignalStrength);
                    
                }
                catch
                {
                }

                try
                {
                    if (webView != null)
                    {
                        // The final size is the same in both orientations. For example, a 1080 by
                        // 2340 portrait screen gives a web panel 830 wide (1080 - 250) and 920
                        // tall (2340 / 2 - 250). In landscape the image and the web panel scale
                        // are also halved.
                        var displayMetrics = Resources.DisplayMetrics;
                        var width = displayMetrics.WidthPixels;
                        var height = displayMetrics.HeightPixels;
                        if (width > height)
                        {
                            imageRTMG = View.FindViewById<ImageView>(Resource.Id.imageView3);
                            imageRTMG.LayoutParameters.Height = imageRTMG.LayoutParameters.Height / 2;
                            imageRTMG.LayoutParameters.Width = imageRTMG.LayoutParameters.Width / 2;

                            webView.ScaleX = webView.ScaleX / 2;
                            webView.ScaleY = webView.ScaleY / 2;
                            webView.LayoutParameters.Height = (height / 2) - 250;
                            webView.LayoutParameters.Width = width - 250;
                        }
                        else
                        {
                            webView.LayoutParameters.Height = (height / 2) - 150;
                            webView.LayoutParameters.Width = width - 250;
                        }
                        webView.LayoutParameters.Height = (height / 2) - 250;
                        webView.LayoutParameters.Width = width - 250;
                        webView.SetBackgroundColor(Color.Transparent);
                        // Reloads the stored HTML, including any dark style prefix, so no asset
                        // read or license check is needed on this path.
                        webView.LoadData(HTMLLoadText, "text/html", "utf-8");
                    }
                }
                catch
                {
                }

                // The timers first run after 2 seconds and then every 10 seconds. Setting
                // StartPageFocus lets CheckStatus apply status changes instead of pushing the
                // timers far out.
                if (VariablenPublic.AlertActive)
                {
                    try
                    {
                        imageButton.Visibility = ViewStates.Visible;
                        // If creating the timers throws, the catch below hides the alarm button,
                        // so a visible button always comes with running timers on this path.
                        VariablenPublic.Timer = new Timer(new TimerCallback(CheckStatus), this, 2000, 10000);
                        VariablenPublic.Rtimer = new Timer(new TimerCallback(ReaderStatus), this, 2000, 10000);
                        VariablenPublic.StartPageFocus = true;
                    }
                    catch
                    {
                        imageButton.Visibility = ViewStates.Invisible;
                    }
                }
                else
                if (!VariablenPublic.AlertActive)
                {
                    imageButton.Visibility = ViewStates.Invisible;
                }
            }
            else
            {
                //Eilmeldungen aktualisieren
                CheckExpressNews();

                // OnDestroy sets this flag. Attaching again brings the fragment's view back, and
                // the flag is cleared so that later resumes skip this branch.
                if (VariablenPublic.StartPageDestroy)
                {
                    //Briefe Color Handling - eigentlich nur zusätzlich nötig, wenn Home Button gedrückt wird
                    try
                    {
                        VariablenPublic.StartPageFocus = true;
                        FragmentManager.BeginTransaction().Attach(this).Commit();
                        VariablenPublic.StartPageDestroy = false;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Only runs when returning from OnPause. OnPause disposes the timers but
                    // leaves the references set, so these null checks pass whenever timers were
                    // created before, and new timers then start after 4 seconds. If no timer was
                    // ever created, nothing starts here.
                    if (VariablenPublic.AlertActive && VariablenPublic.StartPageFocus && _OnPause)
                    {
                        try
                        {
                            imageButton.Visibility = ViewStates.Visible;
                            if (VariablenPublic.Timer != null)
                            {
                                VariablenPublic.Timer = new Timer(new TimerCallback(CheckStatus), this, 4000, 10000);
                            }
                            if (VariablenPublic.Rtimer != null)
                            {
                                VariablenPublic.Rtimer = new Timer(new TimerCallback(ReaderStatus), this, 4000, 10000);
                            }
                        }
                        catch (NullReferenceException)
                        {
                            Debug.WriteLine("Timer missing");
                        }
                        catch
                        {
                        }
                    }
                }
            }
            // Both flags are cleared last, so the next OnResume sees only the pause or destroy
            // events that come after this one.
            _OnDestroyView = false;
            _OnPause = false;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Set before the teardown, so the next OnResume takes the rebuild path even if one of
            // the steps below throws.
            _OnDestroyView = true;

            try
            {
                Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            }
            catch
            {
            }

            try
            {
                
                    tm.Listen(new MyPhoneStateListener(GSMStrange), PhoneStateListenerFlags.None);
                
            }
            catch
            {
            }

            try
            {
                if (VariablenPublic.Timer != null)
                {
                    VariablenPublic.Timer.Change(0, 0);
                    VariablenPublic.Timer.Dispose();
                }
                if (VariablenPublic.Rtimer != null)
                {
                    VariablenPublic.Rtimer.Change(0, 0);
                    VariablenPublic.Rtimer.Dispose();
                }
            }
            catch
            {
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            try
            {
                Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            }
            catch
            {
            }

            try
            {
                
                    tm.Listen(new MyPhoneStateListener(GSMStrange), PhoneStateListenerFlags.None);
                
            }
            catch
            {
            }

            //Briefe Color Handling
            VariablenPublic.StartPageDestroy = true;

            try
            {
                if (VariablenPublic.Timer != null)
                {
                    VariablenPublic.Timer.Change(0, 0);
                    VariablenPublic.Timer.Dispose();
                }
                if (VariablenPublic.Rtimer != null)
                {
                    VariablenPublic.Rtimer.Change(0, 0);
                    VariablenPublic.Rtimer.Dispose();
                }
            }
            catch
            {
            }
        }

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
        }


        //Timer hart stoppen im Hintergrund
        public override void OnPause()
        {
            base.OnPause();

            try
            {
                Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            }
            catch
            {
            }

            try
            {
                
                    tm.Listen(new MyPhoneStateListener(GSMStrange), PhoneStateListenerFlags.None);
                
            }
            catch
            {
            }

            try
            {
                if (VariablenPublic.Timer != null)
                {
                    VariablenPublic.Timer.Change(0, 0);
                    VariablenPublic.Timer.Dispose();
                }
                if (VariablenPublic.Rtimer != null)
                {
                    VariablenPublic.Rtimer.Change(0, 0);
                    VariablenPublic.Rtimer.Dispose();
                }
            }
            catch (NullReferenceException)
            {
                Debug.WriteLine("Timer missing");
            }
            catch
            {
            }

            // Set only after the timers have stopped. OnResume uses it to tell a return from pause
            // apart from a first start, and the first update block in CheckStatus is skipped while
            // it is true.
            _OnPause = true;
        }

        public static StartPage NewInstance()
        {
            // Gives the fragment an empty argument bundle; nothing in this class reads from it.
            var frag1 = new StartPage { Arguments = new Bundle() };
            return frag1;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.startpage, null);
            return view;
        }

        private FusedLocationProviderClient fusedLocationProviderClient;

        double _currentCheckPosition;

#pragma warning disable 1998
        /// <summary>
        /// This is async void, so the framework does not wait for it. The view can appear before
        /// the awaited settings reads finish, and each step after an await continues on the UI
        /// thread.
        /// </summary>
        public override async void OnActivityCreated(Bundle savedInstanceState)
#pragma warning restore 1998
        {
            //Status Recover
            if (savedInstanceState != null)
            {
                try
                {
                    // Restores the value saved by OnSaveInstanceState; a missing key yields 0.
                    _currentCheckPosition = savedInstanceState.GetDouble("current_choice", 0);
                }
                catch
                {
                }
            }

            base.OnActivityCreated(savedInstanceState);
            // These lookups run on every view creation, including the early-return path, so the
            // static webView and mywidget always point at the current view.
            imageButton = View.FindViewById<ImageButton>(Resource.Id.imageButton);

            webView = View.FindViewById<WebView>(Resource.Id.webViewStart);
            Text2 = View.FindViewById<TextView>(Resource.Id.textView2);
            btnSMS = View.FindViewById<ImageView>(Resource.Id.imageViewTB3);
            mywidget = View.FindViewById<TextView>(Resource.Id.rTextStop);
            mywidget.Selected = true;

            // The setup below runs only when UserCall was set beforehand. It is reset here, so the
            // next view creation stops at this point. The widgets above are then found and the
            // alarm button gets its click handler, but no other handlers are attached.
            if (UserCall == false)
            {
                imageButton.Click += SendAlert;
                return;
            }
            else
            {
                UserCall = false;
            }
            //Block kommt möglichst nach allen Variablen, die gesetzt werden sollen...

            var _Utility = new utilitys();
            webView.SetBackgroundColor(Color.Transparent);
            var displayMetrics = Resources.DisplayMetrics;
            var width = displayMetrics.WidthPixels;
            var height = displayMetrics.HeightPixels;
            // Landscape halves the image size and the web panel scale. The two lines after this
            // branch then give the same panel size in either orientation; see the example in
            // OnResume.
            if (width > height)
            {
                imageRTMG = View.FindViewById<ImageView>(Resource.Id.imageView3);
                imageRTMG.LayoutParameters.Height = imageRTMG.LayoutParameters.Height / 2;
                imageRTMG.LayoutParameters.Width = imageRTMG.LayoutParameters.Width / 2;

                webView.ScaleX = webView.ScaleX / 2;
                webView.ScaleY = webView.ScaleY / 2;
                webView.LayoutParameters.Height = (height / 2) - 250;
                webView.LayoutParameters.Width = width - 250;
            }
            else
            {
                webView.LayoutParameters.Height = (height / 2) - 150;
                webView.LayoutParameters.Width = width - 250;
            }
            webView.LayoutParameters.Height = (height / 2) - 250;
            webView.LayoutParameters.Width = width - 250;

            // The online flag is built in stages: network access first, then the cellular signal
            // level, then the GSMStrange threshold, and finally a Wi-Fi profile, which forces it
            // to true.
            isOnline = false;
            
     
            var current = Connectivity.NetworkAccess;
            if (current == NetworkAccess.Internet)
                isOnline = true;


            // The permission state is stored as "1" or "0" so that the offline loop below can read
            // it back with Vretrieveset.
            if (ContextCompat.CheckSelfPermission(Application.Context, Manifest.Permission.ReadPhoneState) != Permission.Granted)
            {
                await _Utility.Vsaveset("ReadPhoneState", "0");
            }
            else
            {
                await _Utility.Vsaveset("ReadPhoneState", "1");
            }

            // Stays at 2 when the permission is missing or the SDK is below 28. In that case
            // GSMStrange also keeps its current value, and the online result rests on network
            // access, GSMStrange and Wi-Fi.
            int SignalStrength = 2;

            try
            {
                if (ContextCompat.CheckSelfPermission(Application.Context, Manifest.Permission.ReadPhoneState) == Permission.Granted && (int)global::Android.OS.Build.VERSION.SdkInt >= 28)
                {
                    TelephonyManager tmc = (TelephonyManager)Application.Context.GetSystemService(Context.TelephonyService);
                    // On SDK 28 to 29 GsmSignalStrength is used, which Android reports on a 0 to
                    // 31 scale with 99 for unknown. On 30 and above Level is used, on a 0 to 4
                    // scale. On SDK 30 both branches run and Level wins. So a GSM reading of 12
                    // counts as online, while a Level of 2 counts as offline.
                    if ((int)global::Android.OS.Build.VERSION.SdkInt >= 28 && (int)global::Android.OS.Build.VERSION.SdkInt <= 30)
                    {
                        SignalStrength = tmc.SignalStrength.GsmSignalStrength;
                    };
                    if ((int)global::Android.OS.Build.VERSION.SdkInt >= 30)
                    {
                        SignalStrength = tmc.SignalStrength.Level;
                    };
                    if ((int)global::Android.OS.Build.VERSION.SdkInt >= 30)
                    {
                        tmc.Listen(new MyPhoneStateListener(GSMStrange), PhoneStateListenerFlags.SignalStrengths);
                    }
                    // A reading of 3 or more also raises GSMStrange to 5, which lets the later
                    // GSMStrange check and the connectivity handler pass.
                    if (SignalStrength < 3)
                    {
                        isOnline = false;
                    }
                    else
                    {
                        isOnline = true;
                        GSMStrange = 5;
                    };
                }
            }
            catch
            {
                // Any failure in the signal read, such as a missing service, is treated as a good
                // connection.
                isOnline = true;
                GSMStrange = 5;
            }

            //Sollte der Scan Mode an sein und ein WLAN nicht angeschlossen sein..
            var profiles = Connectivity.ConnectionProfiles;
            // Even with Internet access, the flag is cleared when the shared signal level is below
            // 3. A Wi-Fi profile then sets it back to true.
            if (isOnline == true && GSMStrange < 3)
            {
                isOnline = false;
            }
            if (profiles != null)
            {
                if (profiles.Contains(ConnectionProfile.WiFi))
                {
                    isOnline = true;
                }
            }

            // Subscribed here and removed in every teardown method. On resume it is added back
            // only on the rebuild path.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            // While offline, the notice is shown and the network is checked again on the UI
            // thread.
            if (!isOnline)
            {
                // Taken from the stored "ReadPhoneState" value written above. It enables the two
                // signal checks inside the loop.
                var PhoneStateSet = false;
                string PStateReaded = await _Utility.Vretrieveset("ReadPhoneState");
                if (PStateReaded != null)
                {
                    if (PStateReaded.Contains("1"))
                    {
                        PhoneStateSet = true;
                    }
                }
                try
                {
                    // Posted to the main looper because the loop changes mywidget. Post returns at
                    // once, so the rest of OnActivityCreated goes on while the loop is running.
                    new Handler(Looper.MainLooper).Post(async () =>
                    {
                        
                            Resources res2 = Resources;
                            mywidget.Text = res2.GetString(Resource.String.nocon);
                            mywidget.Visibility = ViewStates.Visible;
                            // The loop runs at most 6 passes (DoCount 1 to 6) with a 2-second
                            // delay after each, about 12 seconds in total. It stops early after a
                            // pass that finds the device online.
                            bool DoLoop = true;
                        int DoCount = 0;
                        do
                        {
                            
                                current = Connectivity.NetworkAccess;
                                if (current == NetworkAccess.Internet)
                                    isOnline = true;
                                // On SDK 30 and above the shared GSMStrange level is checked
                                // again. It can change while the loop runs, because the
                                // connectivity handler and this class write it.
                                if (PhoneStateSet == true)
                                {
                                    if (isOnline == true && (int)global::Android.OS.Build.VERSION.SdkInt >= 30)
                                    {
                                        if (GSMStrange < 3)
                                        {
                                            isOnline = false;
                                        }
                                    }
                                }
                                if (PhoneStateSet == true)
                                {
                                    // On SDK 28 to 29 the raw GSM reading taken earlier is used,
                                    // with a lower threshold of 2. That reading is never refreshed
                                    // inside the loop.
                                    if (isOnline == true && (int)global::Android.OS.Build.VERSION.SdkInt >= 28 && (int)global::Android.OS.Build.VERSION.SdkInt <= 29)
                                    {
                                        if (SignalStrength < 2)
                                        {
                                            isOnline = false;
                                        }
                                    }
                                }
                            // profiles is the list captured before the loop and is never refreshed
                            // here, so Wi-Fi that connects during the loop is not seen by this
                            // check.
                            if (profiles.Contains(ConnectionProfile.WiFi))
                                {
                                    isOnline = true;
                            }

                            if (!isOnline)
                            {
                                mywidget.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                DoLoop = false;
                            }
                            DoCount = DoCount + 1;
                            if (DoCount > 5)
                            {
                                DoLoop = false;
                            }
                            await Task.Delay(2000);

                        } while (DoLoop);
                        // The notice is hidden only when the last pass found the device online.
                        // After 6 failed passes it stays visible until the connectivity handler
                        // changes it.
                        if (isOnline == true)
                        {
                            mywidget.Visibility = ViewStates.Gone;
                        }

                    });
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Info("StartPageStartPage - OnlineHandler: ", ex.ToString());
                }
            }
            else
            {
                webView.Visibility = ViewStates.Visible;
            }
            // An ad request is made only when ads are switched on and the device counts as online
            // at this point in setup; the offline loop does not load one later.
            if (MainActivity.AdMobOn == true && isOnline == true)
            {
                var mAdView = View.FindViewById<AdView>(Resource.Id.adView);
                mAdView.Visibility = ViewStates.Visible;
                var adRequest = new AdRequest.Builder().Build();
                mAdView.LoadAd(adRequest);
            }

            bool Lizenz = false;
            string _LizenzStatus = await _Utility.Vretrieveset("LizenzStatus");
            if (_LizenzStatus != null)
            {
                // Any stored value containing "1" selects the premium content; a missing value
                // means no license.
                if (_LizenzStatus.ToString().Contains("1"))
                {
                    //Premium Lizenz
                    Lizenz = true;
                }
            }

            //Try block for Load WebContent - ClassicSetup
            try
            {
                webView.SetWebViewClient(new WebViewClient());

                // Prepended in front of the asset HTML, so it must stay a complete style element.
                string DarkModeCSSP2 = "<style> div { color: white; } </style>";

                var assets = Android.App.Application.Context.Assets;

                // Asset choice by precedence: a license or portal access selects the premium file.
                // Otherwise the first IMUI match among DE, ES and FR, in either case, selects a
                // language file, and anything else falls back to the EN file. For example, an IMUI
                // value containing "fr" and no "DE" or "ES" loads the FR file.
                if (Lizenz == false)
                {
                    //Content für verlinkte Artikel in der App bzw. von der Webseite.
                    if (MainActivity.PortalAccess == true)
                    {
                        using (var reader = new System.IO.StreamReader(assets.Open("AppInboxPremium.html"))) HTMLLoadText = reader.ReadToEnd();
                    }
                    else
                    if (MainActivity.IMUI.Contains("DE") || MainActivity.IMUI.Contains("de"))
                    {
                        using (var reader = new System.IO.StreamReader(assets.Open("AppInboxSAR.html"))) HTMLLoadText = reader.ReadToEnd();
                    }
                    else
                    if (MainActivity.IMUI.Contains("ES") || MainActivity.IMUI.Contains("es"))
                    {
                        using (var reader = new System.IO.StreamReader(assets.Open("AppInboxSAR-ES.html"))) HTMLLoadText = reader.ReadToEnd();
                    }
                    else
                    if (MainActivity.IMUI.Contains("FR") || MainActivity.IMUI.Contains("fr"))
                    {
                        using (var reader = new System.IO.StreamReader(assets.Open("AppInboxSAR-FR.html"))) HTMLLoadText = reader.ReadToEnd();
                    }
                    else
                    {
                        using (var reader = new System.IO.StreamReader(assets.Open("AppInboxSAR-EN.html"))) HTMLLoadText = reader.ReadToEnd();
                    }
                }
                else
                {
                    //Für unsere Lizenznehmer..//
                    using (var reader = new System.IO.StreamReader(assets.Open("AppInboxPremium.html"))) HTMLLoadText = reader.ReadToEnd();

                }
                if (MainActivity.DarkModeEnabled == true && MainActivity.ThemeModeBlack == true)
                {
                    DarkModeEnabled = true;
                }

                if (DarkModeEnabled == true)
                {
                    HTMLLoadText = DarkModeCSSP2 + HTMLLoadText;
                }
                // LoadData is given the HTML as inline content; the default WebViewClient set
                // above keeps link navigation inside this WebView.
                webView.LoadData(HTMLLoadText, "text/html", "utf-8");
                BW0AzureServices _Azure = new BW0AzureServices();
                // This debug message is awaited inside the try, so if the send throws, the catch
                // below hides the web panel even though the HTML has already loaded.
                await _Azure.CreateServiceBusMSG("Startseite initialisiert", "debug");
                if (isOnline == true)
                {
                    webView.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception)
            {
                webView.Visibility = ViewStates.Invisible;
            }

            // On this full-setup path the alarm click is attached here. The early-return path
            // attaches it separately, so each view creation adds exactly one handler.
            imageButton.Click += SendAlert;


            string input_AlertActive = await _Utility.Vretrieveset("AlertActive");
            if (input_AlertActive != null)
            {
                // A stored value containing "1" turns alerts on, and a missing value turns them
                // off. A stored value without "1" leaves the shared flag as it was.
                if (((string)input_AlertActive).Contains("1"))
                {
                    VariablenPublic.AlertActive = true;
                }
            }
            else
            {
                VariablenPublic.AlertActive = false;
            }

            bool showText = false;
            string Warnung = await _Utility.Vretrieveset("FLWarnung");
            if (Warnung != null)
            {
                if (Warnung.ToString().Contains("1"))
                {
                    showText = true;
                }
            }

            // The red warning line appears only when the stored "FLWarnung" value contains "1".
            if (showText == true)
            {
                Text2.Text = "NUTZUNG DER APP NUR EINGESCHRÄNKT MÖGLICH";
                Text2.SetTextColor(Android.Graphics.Color.Red);
                Text2.Visibility = ViewStates.Visible;

            }

            string smsActive = await _Utility.Vretrieveset("SMSAllertLicAktive");
            // A missing value sets "0". A stored value without "1" leaves the shared value
            // unchanged, and the checks below read it with Contains.
            if (smsActive != null)
            {
                if (smsActive.ToString().Contains("1"))
                {
                    VariablenPublic.SMSAllertLicAktive = "1";
                }
            }
            else
            {
                VariablenPublic.SMSAllertLicAktive = "0";
            }

            try
            {
                // The stored status letters are checked in the order Y, R, G, so a value holding
                // several letters ends with the last match; for example, "YG" shows the green
                // button.
                if (VariablenPublic.StartPageFocus == true)
                {
                    string GStatus = await _Utility.Vretrieveset("GeoFStatus");
                    if (GStatus != null){
                        try{Status = ((string)GStatus).ToString();

                            if (GStatus.Contains("Y"))
                            {
                                imageButton.SetImageResource(Resource.Drawable.alarm_button_yellow);
                            }
                            if (GStatus.Contains("R"))
                            {
                                imageButton.SetImageResource(Resource.Drawable.alarm_button_red);
                            }
                            if (GStatus.Contains("G"))
                            {
                                imageButton.SetImageResource(Resource.Drawable.alarm_button_nf);
                            }
                        }
                        catch{}
                    }
                    else
                    {
                        // With no stored status, green is written, so later runs and CheckStatus
                        // start from G.
                        await _Utility.Vsaveset("GeoFStatus", "G");
                    }
                }
            }
            catch
            {
            }

            //Smoke - nur über Store nutzbar
            btnSMS.Visibility = ViewStates.Visible;
            // This handler is attached only on the full-setup path; after an early return the SMS
            // button has no click handler.
            btnSMS.Click += btnSMS_Click;

            // Timers start only for a licensed, active, focused page that is not paused, running
            // after 2 seconds and then every 10 seconds. Otherwise the alarm button is hidden,
            // unless the check below shows it again.
            if (VariablenPublic.SMSAllertLicAktive.Contains("1") && VariablenPublic.AlertActive && VariablenPublic.StartPageFocus && !_OnPause)
            {
                try
                {
                    imageButton.Visibility = ViewStates.Visible;
                    VariablenPublic.Timer = new Timer(new TimerCallback(CheckStatus), this, 2000, 10000);
                    VariablenPublic.Rtimer = new Timer(new TimerCallback(ReaderStatus), this, 2000, 10000);
                }
                catch
                {
                    imageButton.Visibility = ViewStates.Invisible;
                }
            }
            else
            {
                imageButton.Visibility = ViewStates.Invisible;
            }

            // Active but unlicensed alerting shows the plain alarm image with no timers, so no
            // status colours appear.
            if (VariablenPublic.SMSAllertLicAktive.Contains("0") && VariablenPublic.AlertActive)
            {
                imageButton.Visibility = ViewStates.Visible;
                imageButton.SetImageResource(Resource.Drawable.alarm_button);
            }

            // News is fetched only when the device counts as online at the end of setup.
            if (isOnline == true)
            {
                CheckExpressNews();
            }
        }


        /// <summary>
        /// Rebuilds both flags from scratch on every change. Internet access counts only while
        /// GSMStrange is at least 3, and a Wi-Fi profile always counts. For example, mobile data
        /// with GSMStrange at 2 shows the no-connection notice, while the same data plus Wi-Fi
        /// hides it.
        /// </summary>
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            var access = e.NetworkAccess;
            var profiles = e.ConnectionProfiles;

            var current = Connectivity.NetworkAccess;

            isOnline = false;
            isWifi = false;

            if (current == NetworkAccess.Internet)
            {
                isOnline = true;
            }

            if (isOnline == true && GSMStrange < 3)
            {
                isOnline = false;
            }


            if (profiles.Contains(ConnectionProfile.WiFi))
            {
                isOnline = true;
            }

            // Uses the fragment's Resources, so the call needs the fragment to be attached; the
            // handler is removed in each teardown method.
            if (!isOnline)
            {
                Resources res2 = Resources;
                mywidget.Text = res2.GetString(Resource.String.nocon);
                mywidget.Visibility = ViewStates.Visible;
            }
            else
            {
                mywidget.Visibility = ViewStates.Gone;
            }
        }


        /// <summary>
        /// Does nothing unless MainActivity.Lizenz is true. The method is async void, so callers go
        /// on at once and errors after an await are not seen by them.
        /// </summary>
        public async void CheckExpressNews()
        {
            string txtfeed = "https://www.news-portal.example/index.php/allgemeines/29-eilnachricht?format=feed&type=rss";
            if (MainActivity.Lizenz == true)
            {
                utilitys _Utility = new utilitys();
                bool ExpressNews = false;
                // A stored "1" selects the express feed once: the flag is written back to "0"
                // after the fetch below.
                string _ExpressNews = await _Utility.Vretrieveset("ExpressNews");
                if (_ExpressNews != null)
                {
                    if (_ExpressNews.Contains("1"))
                    {
                        ExpressNews = true;
                    }
                }

                //Block für Eilmeldungen, oder festen Meldungen, die bei Lizenzinhabern angezeigt wird
                if (ExpressNews == true)
                {
                    txtfeed = "https://www.news-portal.example/index.php/allgemeines/29-eilnachricht?format=feed&type=rss";
                }
                else
                {
                    txtfeed = "https://feeds.feedburner.com/news-portal/rlNf";
                }

                try
                {
                    // FeedService.GetFeedItems is called directly, without await. Any error leaves
                    // RSSOutput as it was, either null or the result of an earlier call.
                    RSSOutput = FeedService.GetFeedItems(txtfeed);
                    // Without the express flag, the alternate feed is read first, and only if it
                    // returns items is RSSOutput replaced with a read of the express feed address.
                    if (ExpressNews == false)
                    {
                        if (RSSOutput.Count > 0)
                        {
                            RSSOutput = FeedService.GetFeedItems("https://www.news-portal.example/index.php/allgemeines/29-eilnachricht?format=feed&type=rss");
                        }
                    }
                }
                catch
                {
                }


                if (ExpressNews == true)
                {
                    await _Utility.Vsaveset("ExpressNews", "0");
                    ExpressNews = false;
                }


                string ShowautoString = "";

                // A null or empty result leaves the ticker alone; an empty list also makes the SMS
                // button visible again.
                if (RSSOutput != null)
                {
                    if (RSSOutput.Count > 0)
                    {
                        ShowautoString = RSSOutput[0].Title.ToString();
                        TextSpeach = RSSOutput[0].Content.ToString();

                        string showtext = "EILMELDUNG : ";


                        // The ticker text is the prefix followed by all titles in order, and the
                        // whole list repeats until the text reaches 100 characters. For example,
                        // one title "Storm" adds 12 characters per pass to the 13-character
                        // prefix, so 8 passes give 109 characters.
                        int counter = 0;
                        do
                        {
                            showtext = showtext + " " + RSSOutput[counter].Title.ToString() + " .... ";
                            if (RSSOutput.Count > 1)
                            {
                                do
                                {
                                    counter++;
                                    showtext = showtext + " " + RSSOutput[counter].Title.ToString() + " .... ";
                                } while ((RSSOutput.Count - 1) != counter);
                            }
                            counter = 0;
                        } while (showtext.Length < 100);

                        mywidget.Text = showtext;
                        mywidget.Visibility = ViewStates.Visible;
                        // The SMS button is hidden while headlines are shown and is shown again
                        // only when a later fetch returns an empty list.
                        btnSMS.Visibility = ViewStates.Gone;

                        if (MainActivity.SpeachOn == true)
                        {
                            var textToSpeech = new TextToSpeechImplementation();
                            // Only the first title is spoken, after a fixed lead-in sentence.
                            textToSpeech.Speak(Android.App.Application.Context, "Es liegt eine Eilmeldung vor. Diese lautet wie folgt: " + ShowautoString);
                        }

                        // Tapping the ticker opens WebPageToastExpress in a new task and, if
                        // speech is on, reads TextSpeach after the extension markup has been
                        // removed.
                        mywidget.Click += (object sender, System.EventArgs e) =>
                        {
                            Intent i = new Intent(Application.Context, typeof(WebPageToastExpress));
                            i.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                            Application.Context.StartActivity(i);

                            if (MainActivity.SpeachOn == true)
                            {
                                Joomla _Joomla1 = new Joomla();
                                string TextSpeachM1 = _Joomla1.RemoveJoomlaExtensionsVoice(TextSpeach);
                                TextToSpeechImplementation textToSpeech = new TextToSpeechImplementation();
                                textToSpeech.Speak(Android.App.Application.Context, TextSpeachM1);
                            }
                        };
                    }
                    else
                    {
                        btnSMS.Visibility = ViewStates.Visible;
                    }
                }
            }
        }



        private void btnSMS_Click(object sender, EventArgs e)
        {
            // The flag is set before the SendSMS activity starts, so that activity can see it was
            // opened by the user from here.
            MainActivity.SenderSMSUser = true;
            Intent i = new Intent(Application.Context, typeof(SendSMS));
            i.AddFlags(ActivityFlags.SingleTop | ActivityFlags.FromBackground);
            StartActivity(i);
        }

        /// <summary>
        /// Timer callback that runs every 10 seconds on a pool thread. It refreshes Meter, R1 and
        /// R2 from storage. A null value keeps the previous field, which starts at 0. A parse
        /// failure falls back to 1, 100 or 500 and writes a fallback value back to storage.
        /// </summary>
        public async void ReaderStatus(Object state)
        {
            utilitys Reader = new utilitys();
            CharConverters Converter = new CharConverters();

            string _Meters = await Reader.Vretrieveset("Entfernung");
            string IR1 = await Reader.Vretrieveset("GeoFenceR1");
            string IR2 = await Reader.Vretrieveset("GeoFenceR2");

            if (_Meters != null)
            {
                try
                {
                    Meter = Converter.ConvertToDouble(_Meters.ToString());
                }
                catch
                {
                    Meter = 1;
                    await Reader.Vsaveset("Entferungn", "0");
                }
            }
            if (IR1 != null)
            {
                try
                {
                    R1 = Converter.ConvertToDouble(IR1.ToString());
                }
                catch
                {
                    R1 = 100;
                    await Reader.Vsaveset("GeoFenceR1", "100");
                }
            }
            if (IR2 != null)
            {
                try
                {
                    R2 = Converter.ConvertToDouble(IR2.ToString());
                }
                catch
                {
                    R2 = 500;
                    await Reader.Vsaveset("GeoFenceR2", "500");
                }
            }

        }

        private void DEl_Cancel(object sender, DialogClickEventArgs e)
        {
        }

        /// <summary>
        /// Timer callback, running on a pool thread like ReaderStatus, that turns the distance
        /// fields into a status letter. The UI changes go through RunOnUiThread, and a status
        /// change rebuilds the fragment's view.
        /// </summary>
        public async void CheckStatus(Object state)
        {
            
                try
                {
                    // With R1 = 100 and R2 = 500, a Meter of 250 gives "Y", 600 gives "R" and 50
                    // gives "G". A Meter exactly equal to R1 or R2 matches no branch, so Status
                    // keeps its previous letter.
                    if (R1 != 0 && R2 != 0 && Meter != 0)
                    {
                        if (Meter > R1 && Meter < R2)
                        {
                            Status = "Y";
                        }
                        if (Meter > R2)
                        {
                            Status = "R";
                        }
                        if (Meter < R1)
                        {
                            Status = "G";
                        }
                        // Applies the change only while the page is focused and not paused, then
                        // stores the letter so that OnActivityCreated shows the same colour on the
                        // next setup.
                        if(VariablenPublic.StartPageFocus == true && _Status != Status && _OnPause == false)
                        {
                            utilitys Reader = new utilitys();
                            await Reader.Vsaveset("GeoFStatus", Status);
                            if (Status.Contains("Y"))
                            {
                                Activity.RunOnUiThread(() => { imageButton.SetImageResource(Resource.Drawable.alarm_button_yellow); });
                            }
                            if (Status.Contains("R"))
                            {
                                Activity.RunOnUiThread(() => { imageButton.SetImageResource(Resource.Drawable.alarm_button_red); });
                            }
                            if (Status.Contains("G"))
                            {
                                Activity.RunOnUiThread(() => { imageButton.SetImageResource(Resource.Drawable.alarm_button_nf); });
                            }

                            // Detaching and re-attaching rebuilds the view. OnDestroyView then
                            // sets the rebuild flag and stops both timers, and setup runs again
                            // for the new view.
                            FragmentManager.BeginTransaction().Detach(this).Attach(this).Commit();
                            _Status = Status;
                        
                        }
                    }
                    else
                    {
                        // When any of the three values is 0, the button turns green. Status is
                        // also set to "G" only when Meter itself is 0.
                        if(Meter == 0)
                        {
                            Status = "G";
                        }
                        Activity.RunOnUiThread(() => { imageButton.SetImageResource(Resource.Drawable.alarm_button_nf); });
                    }
                }
                catch
                {
                }

            
            // Without focus, both timers are pushed to a next run and period of 10,080,000 ms,
            // which is 168 minutes, instead of being stopped.
            if(VariablenPublic.StartPageFocus == false)
            {
                try
                {
                    VariablenPublic.Timer.Change(10080000, 10080000);
                    VariablenPublic.Rtimer.Change(10080000, 10080000);
                }
                catch
                {
                }
            }
            try
            {
                // Second update pass, run even while paused, for a letter that the block above did
                // not apply. _Status is updated here too, so each change is applied at most once.
                if (_Status != Status && VariablenPublic.StartPageFocus == true)
                {
                    utilitys Reader = new utilitys();
                    await Reader.Vsaveset("GeoFStatus", Status);
                    if (Status.Contains("Y"))
                    {
                        Activity.RunOnUiThread(() => { imageButton.SetImageResource(Resource.Drawable.alarm_button_yellow); });
                    }
                    if (Status.Contains("R"))
                    {
                        Activity.RunOnUiThread(() => { imageButton.SetImageResource(Resource.Drawable.alarm_button_red); });
                    }
                    if (Status.Contains("G"))
                    {
                        Activity.RunOnUiThread(() => { imageButton.SetImageResource(Resource.Drawable.alarm_button_nf); });
                    }
                    FragmentManager.BeginTransaction().Detach(this).Attach(this).Commit();
                    _Status = Status;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Places the call and switches the audio to in-call mode with the speaker on and the
        /// microphone unmuted. The speaker is checked again after 1 second. All of this runs on a
        /// pool thread, and any error, such as a missing call permission, is swallowed.
        /// </summary>
        public async void PhoneCall(string VoiceNumber)
        {
            try
            {
                await Task.Run(async () =>
                {
                    //Start the call 
                    Intent callIntent = new Intent(Intent.ActionCall);
                    callIntent.SetData(global::Android.Net.Uri.Parse("tel:" + VoiceNumber));
                    StartActivity(callIntent);


                    AudioManager audioManager = (AudioManager)Application.Context.GetSystemService(Context.AudioService);
                    audioManager.Mode = Mode.InCall;
                    audioManager.SpeakerphoneOn = true;
                    audioManager.MicrophoneMute = false;
                    await Task.Delay(1000);

                    if (audioManager.SpeakerphoneOn == false)
                    {
                        audioManager.SpeakerphoneOn = true;
                    }
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Alarm button handler and the main alert sequence. It shows notices, checks SMS
        /// permissions, and runs a countdown that can be cancelled. It then optionally places a
        /// voice call, gathers the position, sends SMS, and posts three network messages with
        /// retries. The button stays hidden during the sequence and is shown again 5 seconds after
        /// it ends.
        /// </summary>
        public async void SendAlert(object sender, System.EventArgs e)
        {
            Resources res = Application.Context.Resources;

            // Without SMS hardware support, a notice dialog is shown, and in German or English
            // only, but the method does not return; the permission checks and the alert sequence
            // still follow.
            if (MainActivity.HardwareSMSS == false)
            {
                string Header = "";
                string Message = "";
                string MessageSpeach = "";
                TextToSpeechImplementation textToSpeechS = new TextToSpeechImplementation();

                if (MainActivity.IMUI.Contains("DE") || MainActivity.IMUI.Contains("de"))
                {
                    Header = "Hinweis zur Funktionseinschränkung";
                    Message = "\n \nDiese Funktion steht in dieser Version nicht zur Verfügung. Ein Alarm kann über nicht gesendet werden.";
                    MessageSpeach = "Die Sprachausgabe können sie jederzeit unter 'Einstellungen' deaktivieren. Hinweis: Die in dieser App bereitgestellten Notfall- Funktionen können nur mit Hilfe von SMS- Funktionen bereitgestellt werden. Google hat zum 9.März 2019, neue Richtlinien erlassen, die das Nutzen von SMS nicht mehr zulassen. Aus diesem Grunde können wir diese Funktionen nicht mehr bereitstellen. Über unsere Webseite können sie aber eine entsprechende Version herunterladen, die diese Funktionen beinhalten. Das erweiterte Nachrichtenportal, kann weiterhin über eine Freischaltung im Menü 'Store' freigeschaltet werden, so dass ihnen die Funktionen für das Vorlesen und die Favoritenverwaltung freigeschaltet werden. Sollten sie diese Version als Update erhalten haben, bleibt ihnen das Nachrichtenportal erhalten. Wir arbeiten an einer Lösung um ihnen zukünftig die App mit vollem Funktionsumpfang wieder anbieten zu können.";
                }
                else
                {
                    Header = "Note on the function restriction";
                    Message = "\n \nThis feature is not available in this release. An alarm can not be sent via SMS.";
                    MessageSpeach = "This feature is not available in this release. An alarm can not be sent via SMS.";
                }

                new AlertDialog.Builder(Activity).
               SetPositiveButton("OK", OK_True).
               SetMessage(Message).
               SetTitle(Header).
               Show();
                if (MainActivity.SpeachOn == true)
                {
                    textToSpeechS.Speak(Activity, MessageSpeach);
                }
            }


            bool MustPermission = false;
            bool missing_RECEIVE_SMS = false;
            bool missing_SEND_SMS = false;

            // The receive permission is checked only when HardwareSMSR is true. If it is false,
            // neither permission dialog can appear, even when send permission is missing.
            if (MainActivity.HardwareSMSR == true)
            {
                if (ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.ReceiveSms) != Permission.Granted)
                {
                    missing_RECEIVE_SMS = true;
                }
            }
            if (ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.SendSms) != Permission.Granted)
            {
                missing_SEND_SMS = true;
            }

            // The blocking dialog appears only when both permissions are missing. SUW_True then
            // stores AssistRun as "0", and the alert is not sent.
            if (missing_RECEIVE_SMS && missing_SEND_SMS)
            {
                MustPermission = true;
            }

            if (MustPermission == true)
            {
                TextToSpeechImplementation textToSpeech = new TextToSpeechImplementation();
                string Head = ""; string Mess = ""; string MessSpeach = "";

                Head = res.GetString(Resource.String.UnfortuPermission);
                Mess = res.GetString(Resource.String.UnfortuPermission3);
                MessSpeach = res.GetString(Resource.String.UnfortuPermission4);

                new AlertDialog.Builder(Activity).
               SetPositiveButton(res.GetString(Resource.String.alOK), SUW_True).
                
               SetNegativeButton(res.GetString(Resource.String.alCancel), SUW_False).
               SetMessage(Mess).
               SetTitle(Head).
               Show();
                if (MainActivity.SpeachOn == true)
                {
                    textToSpeech.Speak(Activity, MessSpeach);
                }
                return;
            }
            else
            {
                // When only the receive permission is missing, a dialog is shown but the sequence
                // goes on and SMS sending is still attempted.
                if ((missing_RECEIVE_SMS == true) && (missing_SEND_SMS == false))
                {
                    TextToSpeechImplementation textToSpeech = new TextToSpeechImplementation();
                    string Head = ""; string Mess = ""; string MessSpeach = "";

                    Head = res.GetString(Resource.String.UnfortuPermission2);
                    Mess = res.GetString(Resource.String.UnfortuPermission5);
                    MessSpeach = res.GetString(Resource.String.UnfortuPermission6);

                    new AlertDialog.Builder(Activity).
                   SetPositiveButton(res.GetString(Resource.String.alOK), SUW_True).

                   SetNegativeButton(res.GetString(Resource.String.alCancel), SUW_False).
                   SetMessage(Mess).
                   SetTitle(Head).
                   Show();
                    if (MainActivity.SpeachOn == true)
                    {
                        textToSpeech.Speak(Activity, MessSpeach);
                    }
                }
            }

            BW0AzureServices _Azure = new BW0AzureServices();


            utilitys _utilitys = new utilitys();
            // "0" is written before the waiting activity starts. If anything stores a value
            // containing "1" during the countdown, the alert is cancelled at the check after the
            // loop.
            await _utilitys.Vsaveset("StoppResult", "0");
            string AppSec = await _utilitys.Vretrieveset("AppSec");

            Android.Content.Intent MBserviceStart = new Android.Content.Intent(Context, typeof(AlertWaiter));
            MBserviceStart.PutExtra("Timer", AppSec);

            // The loop bound counts 100 ms polls, not seconds. An AppSec of "5" gives NTime = 90,
            // which is about 9 seconds plus storage reads. A missing AppSec converts to 0 and
            // gives 40 polls.
            int rNtimer = (Convert.ToInt32(AppSec) * 10) + 40;
            await _utilitys.Vsaveset("AccuraryWWaiter", AppSec);
            MBserviceStart.AddFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
            StartActivity(MBserviceStart);
            bool ALWaitBreak = false;
            bool ALWaitCusto = false;
            int N = 0;
            int NTime = rNtimer;
            int D2 = 0;

            // Each pass reads StoppResult, waits 100 ms and counts. A "1" ends the loop at once
            // and marks the alert as cancelled; otherwise the loop ends once N goes past NTime.
            do
            {
                string getrresult = await _utilitys.Vretrieveset("StoppResult");
                if (getrresult != null)
                {
                    if (getrresult.Contains("1"))
                    {
                        ALWaitCusto = true;
                        ALWaitBreak = true;
                    }
                }

                await Task.Delay(100);
                N = N + 1;
                if (N > NTime)
                {
                    ALWaitBreak = true;
                }
                try
                {
                    // The remaining-time value is (NTime - N - 40) / 10 with integer division. For
                    // NTime = 90 it is 4 at N = 1 and reaches 0 at N = 41. It is written whenever
                    // it is not 0, and it turns negative after N = 59.
                    if (((NTime - N - 40) / 10) != D2)
                    {
                        await _utilitys.Vsaveset("AccuraryWWaiter", ((NTime - N - 40) / 10).ToString());
                    }
                    string ShowMessage = ((NTime - N - 40) / 10).ToString();
                }
                catch
                {
                }
            } while (ALWaitBreak == false);

            //Warten !!!!!!!!!!!




            if (ALWaitCusto == true)
            {
                // On cancellation, nothing is sent and the alarm button stays in its current
                // state.
                return;
            }

            bool VoiceEnabled = false;
            string VoiceNumber = "";

            string _VoiceNumber = await _utilitys.Vretrieveset("VoiceALPage");
            if (_VoiceNumber != null)
            {
                VoiceNumber = ((string)_VoiceNumber).ToString();
            }

            string _VoiceEnabled = await _utilitys.Vretrieveset("toggleVoiceALPage");
            if (_VoiceEnabled != null)
            {
                if (_VoiceEnabled.Contains("1"))
                {
                    VoiceEnabled = true;
                }
            }

            // The call is placed only when the toggle is on and the stored number has at least 2
            // characters; errors, such as a missing call permission, are swallowed.
            if (VoiceEnabled == true && VoiceNumber.Length > 1)
            {

                Intent callIntent = new Intent(Intent.ActionCall);
                try
                {
                    //Start the call 
                    callIntent.SetData(global::Android.Net.Uri.Parse("tel:" + VoiceNumber));
                    StartActivity(callIntent);
                    AudioManager audioManager = (AudioManager)Application.Context.GetSystemService(Context.AudioService);
                    audioManager.Mode = Mode.InCall;
                    audioManager.SpeakerphoneOn = true;
                    audioManager.MicrophoneMute = false;
                    await Task.Delay(1000);

                    if (audioManager.SpeakerphoneOn == false)
                    {
                        audioManager.SpeakerphoneOn = true;
                    }
                }
                catch
                {
                }
            }
            // The button is hidden for the rest of the sequence, so repeated taps cannot start a
            // second alert while this one runs.
            imageButton.Visibility = ViewStates.Invisible;
            Toast.MakeText(Context, res.GetString(Resource.String.tmpDeactiv), ToastLength.Short).Show();
            double myAltitude = 0;
            double myLalitude = 0;
            double myLongitude = 0;

            bool ALState = VariablenPublic.AlertActive;

            // The position is the last known fused location. A null location or any error leaves
            // latitude, longitude and altitude at 0.
            if (VariablenPublic.AllowFineLocation == true)
            {
                try
                {
                    fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(Context);
                    Location location = await fusedLocationProviderClient.GetLastLocationAsync();
                    if (location == null)
                    {
                        myAltitude = 0;
                        myLalitude = 0;
                        myLongitude = 0;
                    }
                    else
                    {
                        myAltitude = location.Altitude;
                        myLalitude = location.Latitude;
                        myLongitude = location.Longitude;
                    }
                }
                catch
                {
                }
            }
            else
            {
                // Without fine location, the position is 0,0,0 and AlertActive is forced to true
                // so that the sends below run. The old value kept in ALState is put back at the
                // end.
                myAltitude = 0;
                myLalitude = 0;
                myLongitude = 0;
                VariablenPublic.AlertActive = true;
            }

            // Loads the shared alert settings first; the stored DeviceID and GeoSearchMe values
            // then override them, each defaulting to "0" when missing.
            await _utilitys.ReadAlertParameters();

            string DeviceID = VariablenPublic.DeviceHardwareID;
            string GeoSearchMe = VariablenPublic.GeoSearchMe;
            string GeoMSGID = "";
            string Entfernung = "0";

            string GeoMSGID2 = await _utilitys.Vretrieveset("GeoMSGID");
            if (GeoMSGID2 != null)
            {
                GeoMSGID = ((string)GeoMSGID2).ToString();
            }

            string _Entfernung = await _utilitys.Vretrieveset("Entfernung");
            if (_Entfernung != null)
            {
                Entfernung = ((string)_Entfernung).ToString();

            }

            string _DeviceID = await _utilitys.Vretrieveset("DeviceID");
            if (_DeviceID != null)
            {
                DeviceID = ((string)_DeviceID).ToString();
            }
            else
            {
                DeviceID = "0";
            }

            string _GeoSearchMe = await _utilitys.Vretrieveset("GeoSearchMe");
            if (_GeoSearchMe != null)
            {
                GeoSearchMe = ((string)_GeoSearchMe).ToString();
            }
            else
            {
                GeoSearchMe = "0";
            }

            string _DualSIM = await _utilitys.Vretrieveset("DualSIM");
            if (_DualSIM != null)
            {
                if (_DualSIM.Contains("1"))
                {
                    DualSIM = true;
                }
            }

            //Senden nicht möglich - vordefinierte SMS
            if (VariablenPublic.AlertActive == false)
            {
                // Alerting is off, so no SMS or network messages are sent; the button comes back
                // with an explanatory toast.
                imageButton.Visibility = ViewStates.Visible;
                try
                {
                    Toast.MakeText(Context, res.GetString(Resource.String.reA6), ToastLength.Long).Show();
                }
                catch
                {
                }
            }
            else
            {
                // The SMS body is the configured alert text, then an optional position block and
                // an optional hardware ID line. The numbers use the current culture's format, so
                // latitude 48.1 can appear as "48,1" on a device set to a comma decimal separator.
                string alertsms = VariablenPublic.AlertSMSText;
                alertsms = alertsms + "\r\n";

                if (VariablenPublic.AlertSendPos == true)
                {
                    alertsms = alertsms + "Lalitude : " + myLalitude + "\r\nLongitude : " + myLongitude + "\r\nAltitude : " + myAltitude + "\r\n";
                    alertsms = alertsms + "\r\n\r\n" + myLalitude + ":" + myLongitude + "\r\n\r\n";
                }
                if (VariablenPublic.AlertSendID == true)
                {
                    alertsms = alertsms + "Geräte-ID : " + VariablenPublic.DeviceHardwareID + "\r\n\r\n";
                }

                await SendRegisteredSMS(alertsms);
            }


            // Each of the three messages is tried up to 10 times, with a 10-second wait after each
            // failure, so one message can take about 100 seconds before the next starts. A success
            // sets the counter to 10 to leave its loop.
            if (VariablenPublic.AlertActive == true)
            {
                int SendSignalRCounter = 0;
                bool notificationSent = false;
                bool emergencyMessageSent = false;
                bool positionMessageSent = false;

                do
                {
                    // The emergency and position messages carry colon-joined fields: a prefix, the
                    // stored DeviceID, latitude, longitude and GeoSearchMe.
                    emergencyMessageSent = await _Azure.CreateServiceBusMSG("APOSITION:" + DeviceID.ToString() + ":" + myLalitude + ":" + myLongitude + ":" + GeoSearchMe.ToString(), "emergency");
                    if (emergencyMessageSent == false && SendSignalRCounter < 10)
                    {
                        await Task.Delay(10000);
                        SendSignalRCounter = SendSignalRCounter + 1;
                    }
                    else
                    {
                        SendSignalRCounter = 10; //wird dann aus der Do Schleife springen
                    }
                } while (SendSignalRCounter < 10);

                SendSignalRCounter = 0;
                await Task.Delay(1000);
                do
                {
                    positionMessageSent = await _Azure.CreateServiceBusMSG("POSITION:" + DeviceID.ToString() + ":" + myLalitude + ":" + myLongitude + ":" + GeoSearchMe.ToString(), "geo1");
                    if (positionMessageSent == false && SendSignalRCounter < 10)
                    {
                        await Task.Delay(10000);
                        SendSignalRCounter = SendSignalRCounter + 1;
                    }
                    else
                    {
                        SendSignalRCounter = 10; //wird dann aus der Do Schleife springen
                    }
                } while (SendSignalRCounter < 10);

                SendSignalRCounter = 0;
                do
                {
                    
                    // The notification carries GeoMSGID, a fixed alarm marker with the alert text,
                    // the stored distance and the shared hardware ID, not the stored DeviceID used
                    // above.
                    notificationSent = await _Azure.SendRawNotificationAsync("NOTIFY:" + GeoMSGID.ToString() + ":ALARM AUSGELÖST ! .." + VariablenPublic.AlertSMSText + ":" + Entfernung + ":" + VariablenPublic.DeviceHardwareID);
                    if (notificationSent == false && SendSignalRCounter < 10)
                    {
                        await Task.Delay(10000);
                        SendSignalRCounter = SendSignalRCounter + 1;
                    }
                    else
                    {
                        SendSignalRCounter = 10; //wird dann aus der Do Schleife springen
                    }

                } while (SendSignalRCounter < 10);


                // If any of the three failed after its retries, the failure toast is shown after
                // 3.5 seconds. The completion toast below still follows either way.
                if (notificationSent == false || emergencyMessageSent == false || positionMessageSent == false)
                {
                    await Task.Delay(3500);
                    try
                    {
                        Toast.MakeText(Context, res.GetString(Resource.String.reA15), ToastLength.Long).Show();
                    }
                    catch
                    {
                    }
                }

                try
                {
                    Toast.MakeText(Context, res.GetString(Resource.String.reA9), ToastLength.Long).Show();
                }
                catch
                {
                }
            }
            else
            {
                imageButton.Visibility = ViewStates.Visible;
                try
                {
                    Toast.MakeText(Context, res.GetString(Resource.String.reA6), ToastLength.Long).Show();
                }
                catch
                {

                }
            }

            // The button comes back 5 seconds after the sends finish.
            await Task.Delay(5000);
            imageButton.Visibility = ViewStates.Visible;

            // Without fine location, AlertActive was forced to true above; the value saved before
            // the position step is restored here.
            if (VariablenPublic.AllowFineLocation == false)
            {
                VariablenPublic.AlertActive = ALState;
            }
        }

        private void OK_True(object sender, DialogClickEventArgs e)
        {
        }
        private async void SUW_False(object sender, DialogClickEventArgs e)
        {
        }
        /// <summary>
        /// Positive answer to the permission dialog: it stores AssistRun as "0"; nothing else
        /// happens in this class.
        /// </summary>
        private async void SUW_True(object sender, DialogClickEventArgs e)
        {
            utilitys _Utility = new utilitys();
            await _Utility.Vsaveset("AssistRun", "0");
        }
        private void AVR_True(object sender, DialogClickEventArgs e)
        {
        }

        /// <summary>
        /// Always returns true; a send error shows a toast instead. SIM 0 uses the default
        /// SmsManager and SIM 1 the subscription in the second slot (the default SmsManager while that
        /// slot has none), so any other value sends nothing. The
        /// debug messages are not awaited.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> SendSMS(string ReceiverID, string SMSMessage, int SIM)
        {
            BW0AzureServices _Azure1 = new BW0AzureServices();
            try
            {
                _Azure1.CreateServiceBusMSG("SMS Aalrm über intern ausgelöst über Startpage. Empfänger: " + ReceiverID, "debug");

                // Only 0 and 1 are handled; the caller picks 1 when the stored SIM setting for
                // that number contains "1".
                if (SIM == 0)
                {
                    SmsManager _SmsManager = SmsManager.Default;
                    // The text is split into SMS-sized parts and sent with no sent or delivery
                    // intents, so there is no report of whether sending succeeded.
                    var messageParts = _SmsManager.DivideMessage(SMSMessage);
                    _SmsManager.SendMultipartTextMessage(ReceiverID, null, messageParts, null, null);
                }
                if (SIM == 1)
                {
                    SmsManager _SmsManager = utilitys.SmsManagerForSecondSim();
                    var messageParts = _SmsManager.DivideMessage(SMSMessage);
                    _SmsManager.SendMultipartTextMessage(ReceiverID, null, messageParts, null, null);
                }


                _Azure1.CreateServiceBusMSG("SMS Aalrm über intern gesendet", "debug");
            }
            catch (Exception)
            {
                try
                {
                    Toast.MakeText(Android.App.Application.Context, "Status fehlerhaft - SMS Versand nicht sichergestellt", ToastLength.Long).Show();

                }
                catch
                {
                }

            }

            await Task.Delay(10);
            return true;
        }

        /// <summary>
        /// Sends one message to each configured alert number. Number 1 is required; without it a
        /// dialog is shown, read aloud if speech is on, and false is returned with nothing sent.
        /// Numbers 2 to 5 are skipped when they are empty or null.
        /// </summary>
        public async Task<bool> SendRegisteredSMS(string Message)
        {
            bool OSSending = false;
            utilitys _utilitys = new utilitys();
            Resources res = Application.Context.Resources;

            if (VariablenPublic.AlertSMS1 == "" || VariablenPublic.AlertSMS1 == null)
            {
                string Head = ""; string Mess = ""; string MessSpeach = "";
                Head = res.GetString(Resource.String.UnfortuMDNF1);
                Mess = res.GetString(Resource.String.UnfortuMDNF2);
                MessSpeach = res.GetString(Resource.String.UnfortuMDNF2);

                TextToSpeechImplementation textToSpeech = new TextToSpeechImplementation();
                new AlertDialog.Builder(Activity).
               SetPositiveButton("OK", AVR_True).
               SetMessage(Mess).
               SetTitle(Head).
               Show();
                if (MainActivity.SpeachOn == true)
                {
                    textToSpeech.Speak(Android.App.Application.Context, MessSpeach);
                }
                return false;
            }

            // Each number has its own stored SIM choice ("SMS1SIM" to "SMS5SIM"); a value
            // containing "1" selects the second SIM, and anything else, including a missing value,
            // selects 0.
            int SIMV1 = 0;
            string SIM1 = await _utilitys.Vretrieveset("SMS1SIM");
            if (SIM1 != null)
            {
                if (SIM1.Contains("1"))
                {
                    SIMV1 = 1;
                }
            }

            // Each send overwrites OSSending, and SendSMS returns true in every case, so the value
            // carries no failure information.
            OSSending = await SendSMS(VariablenPublic.AlertSMS1, Message, SIMV1);

            if (VariablenPublic.AlertSMS2 != "" && VariablenPublic.AlertSMS2 != null)
            {
                int SIMV2 = 0;
                string SIM2 = await _utilitys.Vretrieveset("SMS2SIM");
                if (SIM2 != null)
                {
                    if (SIM2.Contains("1"))
                    {
                        SIMV2 = 1;
                    }
                }
                OSSending = await SendSMS(VariablenPublic.AlertSMS2, Message, SIMV2);
            }
            if (VariablenPublic.AlertSMS3 != "" && VariablenPublic.AlertSMS3 != null)
            {
                int SIMV3 = 0;
                string SIM3 = await _utilitys.Vretrieveset("SMS3SIM");
                if (SIM3 != null)
                {
                    if (SIM3.Contains("1"))
                    {
                        SIMV3 = 1;
                    }
                }
                OSSending = await SendSMS(VariablenPublic.AlertSMS3, Message, SIMV3);
            }
            if (VariablenPublic.AlertSMS4 != "" && VariablenPublic.AlertSMS4 != null)
            {
                int SIMV4 = 0;
                string SIM4 = await _utilitys.Vretrieveset("SMS4SIM");
                if (SIM4 != null)
                {
                    if (SIM4.Contains("1"))
                    {
                        SIMV4 = 1;
                    }
                }
                OSSending = await SendSMS(VariablenPublic.AlertSMS4, Message, SIMV4);
            }
            if (VariablenPublic.AlertSMS5 != "" && VariablenPublic.AlertSMS5 != null)
            {
                int SIMV5 = 0;
                string SIM5 = await _utilitys.Vretrieveset("SMS5SIM");
                if (SIM5 != null)
                {
                    if (SIM5.Contains("1"))
                    {
                        SIMV5 = 1;
                    }
                }
                OSSending = await SendSMS(VariablenPublic.AlertSMS5, Message, SIMV5);
            }

            // Once the first number exists, the result is true regardless of how the individual
            // sends went.
            return true;
        }
    }
}
