using System.IO;
using Android.App;
using Android.OS;
using Android.Webkit;
using AlvaVel.Fragments;
using AlvaVel.Helpers;

namespace AlvaVel.Common
{
    /// <summary>
    /// Shows the information website as a page of its own. Its starters (the StartNewActivity
    /// methods of WebPage and WheelMap) pass no extras, so the page is always the site that the
    /// WebPage fragment shows, or the bundled offline page when there is no network.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/Theme.MyTheme", MainLauncher = false)]
    public class WebPageLoad : Activity
    {
        const string SiteURL = "https://www.disability-info.example";

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var Utils = new utilitys();
            var DarkModeEnabled = false;
            var DarkMode = await Utils.Vretrieveset("DarkModeEnabled");
            if (DarkMode != null && DarkMode.Contains("1"))
            {
                DarkModeEnabled = true;
            }

            SetContentView(Resource.Layout.WebView);
            WebView webview = FindViewById<WebView>(Resource.Id.webview1);

            if ((int)Build.VERSION.SdkInt >= 29 && DarkModeEnabled)
            {
                webview.ForceDarkAllowed = true;
                webview.Settings.ForceDark = ForceDarkMode.On;
                webview.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }

            webview.Settings.JavaScriptEnabled = true;
            webview.Settings.BuiltInZoomControls = true;
            webview.Settings.SetSupportZoom(true);
            webview.ScrollBarStyle = Android.Views.ScrollbarStyles.OutsideOverlay;
            webview.ScrollbarFadingEnabled = false;
            webview.SetWebViewClient(new WheelMapWebViewClient());
            webview.SetWebChromeClient(new WheelMapWebChromeClient());

            try
            {
                if (StartPage.isOnline)
                {
                    webview.LoadUrl(SiteURL);
                }
                else
                {
                    string text;
                    using (StreamReader sr = new StreamReader(Assets.Open("OflineMessage.html")))
                    {
                        text = sr.ReadToEnd();
                    }
                    if (DarkModeEnabled)
                    {
                        text = "<style> div { color: white; } </style>" + text;
                    }
                    webview.LoadData(text, "text/html", "utf-8");
                }
            }
            catch
            {
                webview.Visibility = Android.Views.ViewStates.Invisible;
            }
        }

        public override void OnBackPressed()
        {
            WebView webview = FindViewById<WebView>(Resource.Id.webview1);
            if (webview != null && webview.CanGoBack())
            {
                webview.GoBack();
                return;
            }
            Finish();
        }
    }
}
