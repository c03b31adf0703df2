/*
 * Provides cookie helpers for web views. A Xamarin.Forms WebView subclass carries its own bindable
 * CookieContainer, and UserInfo holds one static container shared by the app. CookieWebViewClient
 * copies the cookies of a given CookieWebView into Android's CookieManager just before each page
 * starts, in the same way WheelMapWebViewClient does with UserInfo.CookieContainer.
 * MyWebViewRenderer keeps parent views from taking over touch gestures meant for the web view.
 */
using System.Net;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using ScrollbarStyles = Android.Views.ScrollbarStyles;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace AlvaVel.Fragments
{
    public class CookieWebView : Xamarin.Forms.WebView
    {
        /// <summary>
        /// Registers "Cookies" as a bindable property with no default value, so each instance gets
        /// its container from the constructor.
        /// </summary>
        public static readonly BindableProperty CookiesProperty =
            BindableProperty.Create("Cookies", typeof(CookieContainer), typeof(CookieWebView));

        public CookieWebView()
        {
            // Each CookieWebView starts with its own empty container, not the shared UserInfo one.
            Cookies = new CookieContainer();
        }

        public CookieContainer Cookies
        {
            get => (CookieContainer) GetValue(CookiesProperty);
            set => SetValue(CookiesProperty, value);
        }
    }

    internal class MyWebViewRenderer : WebViewRenderer
    {
        public MyWebViewRenderer(Context context) : base(context)
        {
        }

        [Preserve(Conditional = true)]
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Called on every touch dispatch, so ancestors such as scroll or swipe layouts don't
            // intercept gestures inside the web view.
            Parent.RequestDisallowInterceptTouchEvent(true);
            return base.DispatchTouchEvent(e);
        }
    }

    public class UserInfo
    {
        /// <summary>
        /// One static container shared by all callers. WheelMapWebViewClient.OnPageStarted copies
        /// from it.
        /// </summary>
        public static CookieContainer CookieContainer = new CookieContainer();
    }

    internal class CookieWebViewClient : WebViewClient
    {
        private readonly CookieWebView _cookieWebView;

        internal CookieWebViewClient(CookieWebView cookieWebView)
        {
            _cookieWebView = cookieWebView;
        }

        [Preserve(Conditional = true)]
        public override void OnPageStarted(Android.Webkit.WebView view, string url, Bitmap favicon)
        {
            var cookieManager = Android.Webkit.CookieManager.Instance;
            cookieManager.SetAcceptCookie(true);
            // Only cookies whose domain and path match the page URL are copied. An empty result
            // copies nothing.
            var cookies = _cookieWebView.Cookies.GetCookies(new System.Uri(url));
            for (var i = 0; i < cookies.Count; i++)
            {
                var value = cookies[i].Value;
                var domain = cookies[i].Domain;
                var name = cookies[i].Name;
                // Only name and value are passed, with the cookie's domain used as the URL. Path,
                // expiry and secure flags are not carried over.
                cookieManager.SetCookie(domain, name + "=" + value);
            }

            base.OnPageStarted(view, url, favicon);
        }

        [Preserve(Conditional = true)]
        public override void OnPageFinished(Android.Webkit.WebView view, string url)
        {
        }
    }
}
