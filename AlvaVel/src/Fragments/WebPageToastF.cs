/*
 * Opens the web page linked to a toast notification. OnActivityCreated first reads the stored
 * ToastURL and copies it into VariablenPublic.ToastURL unless it holds the consumed marker "0". It
 * then sets up the WebView with forced dark mode and the WheelMap clients. If
 * VariablenPublic.ToastMessage contains "http", it loads the toast URL and marks it consumed, both
 * in memory and in storage. Otherwise it sends a debug message through BW0AzureServices and loads
 * a fixed site. Unlike WebPage, this fragment has no pull-to-refresh of its own.
 */
using System.Net;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Webkit;
using AndroidX.Fragment.App;
using Plugin.CurrentActivity;
using AlvaVel.Common;
using AlvaVel.Helpers;

namespace AlvaVel.Fragments
{
    public class WebPageToastF : AndroidX.Fragment.App.Fragment
    {
        private WebPageToastF XWebToast;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        /// <summary>
        /// Arguments is set to an empty bundle so the framework can recreate the fragment.
        /// </summary>
        public static WebPageToastF NewInstance()
        {
            var frag1 = new WebPageToastF { Arguments = new Bundle() };
            return frag1; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Inflates webFpage, which contains the webpage WebView. Because the parent is null,
            // the root's layout attributes are not applied.
            var rootView = inflater.Inflate(Resource.Layout.webFpage, null);
            return rootView;


        }
        private void StartNewActivity(object sender)
        {

            Intent newActivity = new Intent(Activity, typeof(WebPageToast));
            this.StartActivity(newActivity);

        }

        private void StartNewActivityM(object sender)
        {

            Intent newActivity = new Intent(Activity, typeof(MainActivity));
            this.StartActivity(newActivity);

        }

        public override async void OnActivityCreated(Bundle savedInstancesState)
        {
            base.OnActivityCreated(savedInstancesState);

            var Utils = new utilitys();
            var PRGAzure = new BW0AzureServices();

            // Read before the stored value is applied below, so the cookie lookup uses the URL
            // that was current on entry.
            string url = VariablenPublic.ToastURL;

            string ToastURL = await Utils.Vretrieveset("ToastURL");

            if (ToastURL != null)
            {
                // Any stored value containing the character '0' is skipped, and so is the marker
                // "0" itself. Example: "0" leaves VariablenPublic.ToastURL unchanged.
                if (!ToastURL.Contains("0"))
                {
                    VariablenPublic.ToastURL = ((string)ToastURL).ToString();
                }
            }


            var cookyContainer = new System.Net.CookieContainer();
            var cookieManager = Android.Webkit.CookieManager.Instance;

            var cookies = Android.Webkit.CookieManager.Instance.GetCookie(url);

            Android.Webkit.WebView webView = View.FindViewById<Android.Webkit.WebView>(Resource.Id.webpage);
            // This plain client is replaced further down by WheelMapWebViewClient.
            webView.SetWebViewClient(new WebViewClient());

            var DarkModeEnabled = false;

            var DarkMode = await Utils.Vretrieveset("DarkModeEnabled");
            
            if (DarkMode != null)
            {
                // Same rule as WebPage: the setting is on only when its value contains "1".
                if (DarkMode.Contains("1"))

                {
                    DarkModeEnabled = true;
                }
            }

            // ForceDark is set only on SDK 29 or higher. The transparent background lets the app's
            // own background show through.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 29 && DarkModeEnabled)
            {
                webView.ForceDarkAllowed = true;
                webView.Settings.ForceDark = ForceDarkMode.On;
                webView.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }



            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            webView.Settings.AllowContentAccess = true;
            webView.Settings.CacheMode = Android.Webkit.CacheModes.Normal;

            webView.Settings.DisplayZoomControls = true;
            webView.Settings.SetAppCacheEnabled(true);

            webView.SetWebViewClient(new WheelMapWebViewClient());
            webView.SetWebChromeClient(new WheelMapWebChromeClient());

            //zoom
            webView.Settings.BuiltInZoomControls = true;
            webView.Settings.SetSupportZoom(true);
            webView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
            webView.ScrollbarFadingEnabled = false;

            // The test is on ToastMessage, while ToastURL is the address that gets loaded.
            if (VariablenPublic.ToastMessage.Contains("http")) {
                // Webbrowser
                webView.LoadUrl(VariablenPublic.ToastURL);
                // Clearing the URL and storing "0" marks the toast as consumed. On the next
                // creation the stored "0" is filtered out, so the same URL is not reopened.
                VariablenPublic.ToastURL = null;

                await Utils .Vsaveset("ToastURL", "0");
            }
            else
            {
                // Reports through the Azure service bus, with category "debug", that the toast
                // carried no web address. A fixed site is then shown instead.
                PRGAzure.CreateServiceBusMSG("Webseite aus Toast lässt sich nicht anzeigen. Befehl in Toast URL", "debug");

                webView.LoadUrl("https://www.disability-info.example");
            }






            // Sets settings that were already set above again. Any exception here is swallowed.
            try
            {
                webView.Settings.JavaScriptEnabled = true;
                webView.Settings.BuiltInZoomControls = true;
                webView.Settings.SetSupportZoom(true);
                webView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
                webView.ScrollbarFadingEnabled = false;
            }
            catch { }

        }
    }
}
