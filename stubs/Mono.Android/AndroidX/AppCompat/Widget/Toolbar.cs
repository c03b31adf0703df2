// Stand-in of AndroidX.AppCompat.Widget.Toolbar: a view group with a title.
using Android.Content;

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : Android.Views.ViewGroup
    {
        public Toolbar(Context context) : base(context) { }

        public string Title { get; set; }
        public string Subtitle { get; set; }
    }
}
