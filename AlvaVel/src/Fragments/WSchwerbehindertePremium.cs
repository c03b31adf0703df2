/*
 * Shows a fixed web site, or a bundled offline page, in a WebView that sits inside a
 * pull-to-refresh layout. All setup runs in OnActivityCreated, and only when the static UserCall
 * flag is set. That setup wires the swipe container and the scroll listener, applies forced dark
 * mode from a stored setting on API 29 and later, sets up the web settings and the WheelMap
 * clients, and then loads content depending on StartPage.isOnline. The swipe container is kept in
 * a static property so the WheelMap web view and chrome clients can change its Enabled and
 * Refreshing state from outside. WebScrollAllow lets a pull reload the page only once until the
 * page is scrolled back to the top.
 */
using System.IO;
using System.Net;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using AndroidX.Fragment.App;
using AndroidX.SwipeRefreshLayout.Widget;
using AlvaVel.Common;
using AlvaVel.Helpers;
using Java.Util;
using System;
using UserInfo = AlvaVel.Fragments.UserInfo;
using ViewGroup = Android.Views.ViewGroup;
using WebView = Android.Webkit.WebView;

namespace AlvaVel.Fragments
{
    public class WebPage : AndroidX.Fragment.App.Fragment
    {
        public const string TAG = "WebViewStandard";

        /// <summary>
        /// Static, so all WebPage instances share it. OnActivityCreated clears it on entry, so each
        /// time it is set to true, exactly one setup pass runs.
        /// </summary>
        private static bool v_UserCall;

        public static bool UserCall
        {
            get { return v_UserCall; }
            set { v_UserCall = value; }
        }

        /// <summary>
        /// Gate for pull-to-refresh. It is set when the page is set up and when it reaches the
        /// top, and cleared when a refresh starts.
        /// </summary>
        private static bool v_WebScrollAllow;

        public static bool WebScrollAllow
        {
            get { return v_WebScrollAllow; }
            set { v_WebScrollAllow = value; }
        }

        /// <summary>
        /// Holds the container of the fragment that last ran setup. WheelMapWebViewClient and
        /// WheelMapWebChromeClient read it through WebswipeContainer.
        /// </summary>
        private static SwipeRefreshLayout v_WebswipeContainer;

        public static SwipeRefreshLayout WebswipeContainer
        {
            get { return v_WebswipeContainer; }
            set { v_WebswipeContainer = value; }
        }

        Android.Webkit.WebView webView;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
        }

        /// <summary>
        /// Arguments is set to an empty bundle so the fragment can be recreated by the framework
        /// with the usual argument mechanism.
        /// </summary>
        public static WebPage NewInstance()
        {
            var frag1 = new WebPage { Arguments = new Bundle() };
            return frag1;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Because the parent is null, the root's layout_* attributes are not applied against
            // the container.
            var rootView = inflater.Inflate(Resource.Layout.webFpage_f, null);
            return rootView;


        }
        private void StartNewActivity(object sender)
        {

            Intent newActivity = new Intent(Activity, typeof(WebPageLoad));
            this.StartActivity(newActivity);

        }

        private void StartNewActivityM(object sender)
        {

            Intent newActivity = new Intent(Activity, typeof(MainActivity));
            this.StartActivity(newActivity);

        }
        
        /// <summary>
        /// Async void: the method returns to the lifecycle caller at the first await, so dark mode,
        /// the web settings and the page load take effect after that return.
        /// </summary>
        public  override async void OnActivityCreated(Bundle savedInstancesState)
        {


            base.OnActivityCreated(savedInstancesState);

            // Without the flag the fragment keeps only its inflated layout, and nothing is loaded
            // into the WebView.
            if (!UserCall) return;
            UserCall = false;

            var Utils = new utilitys();

            // Site loaded when the device is online. Its cookies are also read from the WebKit
            // CookieManager.
            string url = "https://www.disability-info.example";


            var cookyContainer = new System.Net.CookieContainer();
            var cookieManager = Android.Webkit.CookieManager.Instance;

            var cook = Android.Webkit.CookieManager.Instance.GetCookie(url);

            webView = View.FindViewById<Android.Webkit.WebView>(Resource.Id.webfpage_w);

            WebswipeContainer = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeContainer);
            
            // A failure while styling or wiring the container is only logged through Log.Info, and
            // setup goes on.
            try
            {
                WebswipeContainer.SetColorSchemeResources(
                    Android.Resource.Color.HoloBlueLight,
                    Android.Resource.Color.HoloBlueDark
                );

            }
            catch (Exception ex)
            {
                Log.Info("WebViewStandardSwipe Container: ", ex.ToString());
            }


            try
            {
                WebswipeContainer.Refresh += WebSwipeContainer_Refresh;
            }
            catch (Exception ex)
            {
                Log.Info("WebViewStandardSwipe Container-Listner: ", ex.ToString());
            }

            // Posted so the change runs on the view's message queue. Setting Enabled and
            // WebScrollAllow here lets the first pull work before any scrolling has happened.
            WebswipeContainer.Post(() => { WebswipeContainer.Enabled = true; });
            WebScrollAllow = true;

            // Keeps pull-to-refresh enabled only while the page is at its top edge.
            webView.ScrollChange += WebViewScrollChange;

            var DarkModeEnabled = false;

            // The stored setting counts as on when its value contains "1". For example, "1" turns
            // it on, while "0" or null leaves it off.
            var DarkMode = await Utils.Vretrieveset("DarkModeEnabled");
            if (DarkMode != null)
            {
                if (DarkMode.Contains("1"))

                {
                    DarkModeEnabled = true;
                }
            }

            // ForceDark is only set on SDK 29 or higher. The transparent background lets the app's
            // own background show behind the darkened page.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 29 && DarkModeEnabled)
            {
                webView.ForceDarkAllowed = true;
                webView.Settings.ForceDark = ForceDarkMode.On;
                webView.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }


            webView.Settings.SetGeolocationEnabled(true);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            webView.Settings.AllowContentAccess = true;
            webView.Settings.CacheMode = Android.Webkit.CacheModes.Normal;

            webView.Settings.DisplayZoomControls = true;
            webView.Settings.SetAppCacheEnabled(true);

            // The view client handles link rewriting, the Back key and cookies, and stops the
            // spinner when a page finishes. The chrome client handles location prompts and toggles
            // the spinner from load progress.
            webView.SetWebViewClient(new WheelMapWebViewClient());
            webView.SetWebChromeClient(new WheelMapWebChromeClient());

            //zoom
            webView.Settings.BuiltInZoomControls = true;
            webView.Settings.SetSupportZoom(true);
            webView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
            webView.ScrollbarFadingEnabled = false;
            try
            {
               
                // StartPage.isOnline alone chooses between the live site and the bundled offline
                // page.
                if (StartPage.isOnline)
                    {
                        webView.LoadUrl(url);
                        WebswipeContainer.Post(() => { WebswipeContainer.Enabled = true; });
                        // The spinner stays visible until WheelMapWebViewClient.OnPageFinished
                        // posts Refreshing = false.
                        WebswipeContainer.Post(() => { WebswipeContainer.Refreshing = true; });
                    }
                else
                {
                    // CSS that turns div text white. It is put in front of the offline HTML only
                    // in dark mode.
                    var html = "<style> div { color: white; } </style>";

                                        string text; 
                    // Reads the bundled offline HTML asset completely into a string before loading
                    // it.
                    using (StreamReader sr = new StreamReader(Android.App.Application.Context.Assets.Open("OflineMessage.html")))
                    {
                        text = sr.ReadToEnd();
                    }

                    // Dark styling is also applied when MainActivity has both DarkModeEnabled and
                    // ThemeModeBlack set, even if the stored setting is off.
                    if (MainActivity.DarkModeEnabled && MainActivity.ThemeModeBlack)
                   
                    {
                        DarkModeEnabled = true;
                    }

                    if (DarkModeEnabled)
                        text = html + text;


                    webView.LoadData(text, "text/html", "utf-8");


                }
            }
            catch
            {
               // Any exception in the load path, such as a failure opening the asset, hides the
               // WebView instead of ending setup with an error.
               webView.Visibility = ViewStates.Invisible;

            }




        }

        /// <summary>
        /// A ScrollY of 0 means the page is at the top. Only there is pull-to-refresh re-enabled
        /// and the refresh gate reopened. Any other offset disables the swipe.
        /// </summary>
        private void WebViewScrollChange(object sender, View.ScrollChangeEventArgs e)
        {
            if (e.ScrollY == 0)
            {
               WebswipeContainer.Post(() => { WebswipeContainer.Enabled = true; });
               WebScrollAllow = true;

            }
            else
            {
                WebswipeContainer.Post(() => { WebswipeContainer.Enabled = false; });
            }
        }

        /// <summary>
        /// Runs each time the user pulls. It reloads only while the gate is open, and otherwise it
        /// just hides the spinner.
        /// </summary>
        private void WebSwipeContainer_Refresh(object sender, System.EventArgs e)
        {
            if (WebScrollAllow)
            {
                // Closing the gate makes further pulls only reset the spinner until
                // WebViewScrollChange sees ScrollY 0 again. Example: pull, reload, then pull again
                // without scrolling, and nothing is reloaded.
                WebScrollAllow = false;
                WebswipeContainer.Post(() => { WebswipeContainer.Refreshing = true; });
                webView.Reload();
            }
            else
            {
                WebswipeContainer.Post(() => { WebswipeContainer.Refreshing = false; });
            }
        }

        private async void webView_Navigated(object sender, Xamarin.Forms.WebNavigatedEventArgs e)
        {

            var result = e.Result;

        }
    }

    internal class ExtendedWebViewClient : WebViewClient
    {
        public override async void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            base.OnPageFinished(view, url);
        }
    }
}
