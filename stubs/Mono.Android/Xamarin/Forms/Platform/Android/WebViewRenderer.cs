// Stand-in of Xamarin.Forms.Platform.Android.WebViewRenderer: the Android view group that holds a
// Forms WebView's native Android.Webkit.WebView (Control).
namespace Xamarin.Forms.Platform.Android
{
    public class WebViewRenderer : global::Android.Views.ViewGroup
    {
        public WebViewRenderer(global::Android.Content.Context context) : base(context)
        {
            Control = new global::Android.Webkit.WebView(context);
            AddView(Control);
        }

        public global::Android.Webkit.WebView Control { get; }
    }
}
