// Stand-in of Android.Graphics.Drawables: the Drawable type the app names; nothing is drawn.
namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }
}
