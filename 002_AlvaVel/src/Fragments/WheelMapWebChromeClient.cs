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

            // Location is granted only if the app already holds fine location permission. The
            // grant is retained, so the origin is not asked again. Without the permission the
            // callback is not invoked here.
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
            {
                callback.Invoke(origin, true, true);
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
