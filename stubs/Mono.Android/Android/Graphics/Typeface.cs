// Stand-in of Android.Graphics.Typeface and TypefaceStyle: the bold default face; nothing is drawn.
namespace Android.Graphics
{
    public enum TypefaceStyle
    {
        Bold = 1,
    }

    public class Typeface : Java.Lang.Object
    {
        Typeface() { }

        public static Typeface DefaultBold { get; } = new Typeface();
    }
}
