// Stand-in of Android.Widget.Toast: Show records the text on the phone (StandIn.Phone.Toasts).
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        public Toast(Context context) { Context = context; }

        public Context Context { get; }
        public string Text { get; private set; }
        public ToastLength Duration { get; set; }
        public View View { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
            => new Toast(context) { Text = text, Duration = duration };

        public void Show()
        {
            lock (StandIn.Phone.Toasts)
                StandIn.Phone.Toasts.Add(Text ?? (View as TextView)?.Text ?? "");
        }
    }
}
