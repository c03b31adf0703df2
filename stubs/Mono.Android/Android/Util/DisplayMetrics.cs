// Stand-in of Android.Util.DisplayMetrics: the screen's size in pixels, as the phone
// sets them (0 until it does).
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }
    }
}
