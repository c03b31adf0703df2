using System.Text.RegularExpressions;
using Android.Graphics;
using Android.Webkit;

namespace AlvaVel.Fragments
{
    public class WheelMapWebViewClient : WebViewClient
    {
        private CookieWebView _cookieWebView;

        public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, IWebResourceRequest request)
        {
            var url = (request.Url.ToString().Contains("fb://page/")) ? Regex.Replace(request.Url.ToString(), "fb://page",
                        "https://www.facebook.com") : request.Url.ToString();
            if (url.Contains("http:"))
            {
                url = Regex.Replace(request.Url.ToString(), "http:", "https:");
            }

            view.LoadUrl(url);
            return false;
        }

        public override bool ShouldOverrideKeyEvent(Android.Webkit.WebView view, Android.Views.KeyEvent e)
        {
            var keyCode = e.KeyCode;
            view.CanGoBack();
            // Back goes one history step and consumes the key. With no history left, the base
            // class handles the key.
            if (keyCode == Android.Views.Keycode.Back && view.CanGoBack())
            {
                view.GoBack();
                return true;
            }

            return base.ShouldOverrideKeyEvent(view, e);
        }

        public override void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            try
            {
                // Both posts go through the static WebPage container. Any exception, such as when
                // no WebPage has set it up, is caught and ignored.
                WebPage.WebswipeContainer.Post(() => { WebPage.WebswipeContainer.Refreshing = false; });
                WebPage.WebswipeContainer.Post(() => { WebPage.WebswipeContainer.Enabled = false; });
            }
            catch {;}

            base.OnPageFinished(view, url);
        }
        public override void OnPageStarted(Android.Webkit.WebView view, string url, Bitmap favicon)
        {
            var cookieManager = Android.Webkit.CookieManager.Instance;
            cookieManager.SetAcceptCookie(true);

            //Setup Cookie
            var cookies = UserInfo.CookieContainer.GetCookies(new System.Uri(url));
            for (var i = 0; i < cookies.Count; i++)
            {
                var value = cookies[i].Value;
                var domain = cookies[i].Domain;
                var name = cookies[i].Name;
                cookieManager.SetCookie(domain, name + "=" + value);
            }

            base.OnPageStarted(view, url, favicon);
        }
    }
}
