using Android.App;
using Android.OS;
using Android.Webkit;
using AlvaVel.Common;
using AlvaVel.Fragments;
using AlvaVel.Helpers;

namespace AlvaVel
{
    /// <summary>
    /// Shows the page whose address comes in the extra "ToastURL": the link of a push message
    /// (MyFirebaseMessagingService, WebPageToastF) or the Amazon sign-in page (About, with
    /// "AmazonAuth"). Without the extra it takes the link of the last push message, as
    /// WebPageToastF does, and falls back to the site's home page.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/Theme.MyTheme", MainLauncher = false)]
    public class WebPageToast : Activity
    {
        const string HomeURL = "https://www.disability-info.example";

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var Utils = new utilitys();
            var PRGAzure = new BW0AzureServices();

            bool AmazonAuth = false;
            string url = null;
            if (Intent != null)
            {
                url = Intent.GetStringExtra("ToastURL");
                var auth = Intent.GetStringExtra("AmazonAuth");
                if (auth != null && auth.Contains("true"))
                {
                    AmazonAuth = true;
                }
            }

            // A stored "0" marks the link of the last push as already opened.
            bool FromToast = false;
            if (url == null || !url.Contains("http"))
            {
                url = null;
                if (VariablenPublic.ToastURL != null && VariablenPublic.ToastURL.Contains("http"))
                {
                    url = VariablenPublic.ToastURL;
                    FromToast = true;
                }
                else
                {
                    string ToastURL = await Utils.Vretrieveset("ToastURL");
                    if (ToastURL != null && ToastURL.Contains("http"))
                    {
                        url = ToastURL;
                        FromToast = true;
                    }
                }
            }

            var DarkModeEnabled = false;
            var DarkMode = await Utils.Vretrieveset("DarkModeEnabled");
            if (DarkMode != null && DarkMode.Contains("1"))
            {
                DarkModeEnabled = true;
            }

            SetContentView(Resource.Layout.WebView);
            WebView webView = FindViewById<WebView>(Resource.Id.webview1);

            if ((int)Build.VERSION.SdkInt >= 29 && DarkModeEnabled)
            {
                webView.ForceDarkAllowed = true;
                webView.Settings.ForceDark = ForceDarkMode.On;
                webView.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }

            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            webView.Settings.AllowContentAccess = true;
            webView.Settings.CacheMode = CacheModes.Normal;
            webView.Settings.BuiltInZoomControls = true;
            webView.Settings.DisplayZoomControls = true;
            webView.Settings.SetSupportZoom(true);
            webView.ScrollBarStyle = Android.Views.ScrollbarStyles.OutsideOverlay;
            webView.ScrollbarFadingEnabled = false;
            webView.SetWebViewClient(new WheelMapWebViewClient());
            webView.SetWebChromeClient(new WheelMapWebChromeClient());

            if (url != null)
            {
                webView.LoadUrl(url);
                if (FromToast)
                {
                    VariablenPublic.ToastURL = null;
                    await Utils.Vsaveset("ToastURL", "0");
                }
            }
            else
            {
                // Debug report (German): the page of the message could not be shown.
                PRGAzure.CreateServiceBusMSG("Webseite aus Toast lässt sich nicht anzeigen. Keine URL in Toast", "debug");
                webView.LoadUrl(HomeURL);
            }

            if (AmazonAuth)
            {
                PRGAzure.CreateServiceBusMSG("Amazon Anmeldung: Seite geöffnet", "debug");
            }
        }

        public override void OnBackPressed()
        {
            WebView webView = FindViewById<WebView>(Resource.Id.webview1);
            if (webView != null && webView.CanGoBack())
            {
                webView.GoBack();
                return;
            }
            Finish();
        }
    }
}
