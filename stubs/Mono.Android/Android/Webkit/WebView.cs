// Stand-in of Android.Webkit.WebView: records each URL or HTML it is given (StandIn.Phone.WebPages)
// and runs its clients' page callbacks; a web address is fetched from the stand-in internet,
// nothing is rendered.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : Android.Widget.FrameLayout
    {
        readonly List<string> history = new List<string>();
        readonly Queue<(string Url, string Html, bool AddHistory)> pending = new Queue<(string, string, bool)>();
        bool loading;

        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();
        public WebViewClient WebViewClient { get; private set; }
        public WebChromeClient WebChromeClient { get; private set; }
        public string Url { get; private set; }
        /// <summary>The HTML given by LoadData/LoadDataWithBaseURL (null after LoadUrl).</summary>
        public string Html { get; private set; }
        public int Progress { get; private set; }

        public void SetWebViewClient(WebViewClient client) { WebViewClient = client; }
        public void SetWebChromeClient(WebChromeClient client) { WebChromeClient = client; }

        public void LoadUrl(string url) => Load(url, null);
        public void LoadData(string data, string mimeType, string encoding) => Load("data:" + mimeType + "," , data ?? "");
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Load(baseUrl ?? "about:blank", data ?? "");

        public void Reload()
        {
            if (Url != null)
                Load(Url, Html, false);
        }

        public bool CanGoBack() => history.Count > 1;

        public void GoBack()
        {
            if (!CanGoBack())
                return;
            history.RemoveAt(history.Count - 1);
            var url = history[history.Count - 1];
            history.RemoveAt(history.Count - 1);
            Load(url, null);
        }

        void Load(string url, string html, bool addHistory = true)
        {
            pending.Enqueue((url, html, addHistory));
            if (loading)
                return;
            loading = true;
            try
            {
                while (pending.Count > 0)
                {
                    var (u, h, add) = pending.Dequeue();
                    Url = u;
                    Html = h;
                    if (add)
                        history.Add(u);
                    lock (StandIn.Phone.WebPages)
                        StandIn.Phone.WebPages.Add(h == null ? u : u + h);
                    if (h == null && u.StartsWith("http"))
                        System.Threading.Tasks.Task.Run(async () => { try { using var c = new System.Net.Http.HttpClient(); (await c.GetAsync(u)).Dispose(); } catch { } });
                    WebViewClient?.OnPageStarted(this, u, null);
                    Progress = 100;
                    WebChromeClient?.OnProgressChanged(this, 100);
                    WebViewClient?.OnPageFinished(this, u);
                }
            }
            finally
            {
                loading = false;
            }
        }
    }

    public enum CacheModes
    {
        Default = -1,
        Normal = 0,
    }

    public enum ForceDarkMode
    {
        Auto = 1,
        On = 2,
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public bool AllowContentAccess { get; set; } = true;
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; } = true;
        public bool UseWideViewPort { get; set; }
        public CacheModes CacheMode { get; set; } = CacheModes.Default;
        public ForceDarkMode ForceDark { get; set; } = ForceDarkMode.Auto;
        public bool SupportZoom { get; private set; } = true;
        public bool GeolocationEnabled { get; private set; } = true;
        public bool AppCacheEnabled { get; private set; }

        public void SetSupportZoom(bool support) { SupportZoom = support; }
        public void SetGeolocationEnabled(bool flag) { GeolocationEnabled = flag; }
        public void SetAppCacheEnabled(bool flag) { AppCacheEnabled = flag; }
    }

    public interface IWebResourceRequest
    {
        /// <summary>The requested URL (Android.Net.Uri on a phone; here System.Uri, which gives the same ToString()).</summary>
        Uri Url { get; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => ShouldOverrideUrlLoading(view, request.Url.ToString());
        public virtual bool ShouldOverrideKeyEvent(WebView view, KeyEvent e) => false;
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnProgressChanged(WebView view, int newProgress) { }
        public virtual void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback) { }
    }

    public class GeolocationPermissions : Java.Lang.Object
    {
        public interface ICallback
        {
            void Invoke(string origin, bool allow, bool retain);
        }
    }

    /// <summary>Stand-in of Android.Webkit.CookieManager: one cookie store per phone, by URL.</summary>
    public class CookieManager : Java.Lang.Object
    {
        System.Net.CookieContainer cookies = new System.Net.CookieContainer();

        public static CookieManager Instance { get; } = new CookieManager();

        public bool AcceptCookie { get; private set; } = true;

        public void SetAcceptCookie(bool accept) { AcceptCookie = accept; }

        public void SetCookie(string url, string value)
        {
            if (!AcceptCookie)
                return;
            try { cookies.SetCookies(new Uri(url), value); } catch (System.Net.CookieException) { } catch (UriFormatException) { }
        }

        public string GetCookie(string url)
        {
            try
            {
                var s = cookies.GetCookieHeader(new Uri(url));
                return s.Length == 0 ? null : s;
            }
            catch (UriFormatException)
            {
                return null;
            }
        }
    }
}
