using Android.OS;
using Android.Views;
using Android.Webkit;

namespace AlvaVel.Fragments
{
    /// <summary>
    /// Grants geolocation to pages and drives the pull-to-refresh spinner from load progress.
    /// </summary>
    public class WheelMapWebChromeClient : WebChromeClient
    {
        public override async void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
        {
            base.OnGeolocationPermissionsShowPrompt(origin, callback);

            // Location is granted only to the sites the app itself opens with location (the Wheelmap
            // map and the information site), and only if the app already holds fine location
            // permission. The grant is not retained, so the origin is asked again on each request.
            // Otherwise the callback is not invoked here.
            var site = origin?.TrimEnd('/');
            if ((site == "https://wheelmap.org" || site == "https://www.disability-info.example")
                && AndroidX.Core.Content.ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
            {
                callback.Invoke(origin, true, false);
            }
        }

        public override void OnProgressChanged(Android.Webkit.WebView view, int newProgress)
        {
            base.OnProgressChanged(view, newProgress);
            if (newProgress == 100 && WebPage.WebswipeContainer != null)
            {
                try
                {
                    WebPage.WebswipeContainer.Post(() => { WebPage.WebswipeContainer.Enabled = false; });
                }
                catch { ;}
            }

            // Only the exact values 10 and 100 act. A load whose reported progress jumps past 10
            // never shows the spinner.
            if (newProgress == 10 && WebPage.WebswipeContainer != null)
            {
                try
                {
                    WebPage.WebswipeContainer.Post(() => { WebPage.WebswipeContainer.Enabled = true; });
                    WebPage.WebswipeContainer.Post(() => { WebPage.WebswipeContainer.Refreshing = true; });
                }
                catch { ;}
            }
        }
    }
}
