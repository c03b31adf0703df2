/*
 * Opens a fixed web page in the WebView layout after sending a debug message through
 * BW0AzureServices, and ends its whole task when back is pressed.
 */
using Android.App;
using Android.OS;
using Android.Webkit;
using AlvaVel.Common;

namespace AlvaVel
{
    [Activity(Label = "@string/app_name", Theme = "@style/Theme.MyTheme", MainLauncher = false, Icon = "@drawable/iconRTMG")]
    public class WebPageToastExpress : Activity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            BW0AzureServices az = new BW0AzureServices();
            az.CreateServiceBusMSG("Webseite aus Eilmeldung anzeigen", "debug");
            SetContentView(Resource.Layout.WebView);
            WebView webview = FindViewById<WebView>(Resource.Id.webview1);
            webview.LoadUrl("https://www.disability-news.example/index.php/allgemeines/29-eilnachricht");
            webview.Settings.JavaScriptEnabled = true;
            webview.Settings.BuiltInZoomControls = true;
            webview.Settings.SetSupportZoom(true);
            webview.ScrollBarStyle = Android.Views.ScrollbarStyles.OutsideOverlay;
            // Scrollbars sit over the page content and stay visible instead of fading.
            webview.ScrollbarFadingEnabled = false;

        }
        public override void OnBackPressed()
        {
            // Back ends every activity in this task and removes the task from recents, instead of
            // returning to an earlier screen.
            this.FinishAndRemoveTask();
            Finish();

        }
    }
}
