// Stand-in of AndroidX.AppCompat.Widget's AppCompat views (AppCompatTextView, ...): the plain widgets.
using Android.Content;

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatTextView : Android.Widget.TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
    }
}
