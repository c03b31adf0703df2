// Stand-in of AndroidX.AppCompat.Widget.Toolbar: a view group (the app's action bar).
using Android.Content;

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : Android.Views.ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
    }
}
