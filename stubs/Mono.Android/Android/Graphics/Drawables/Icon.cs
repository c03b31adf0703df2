// Stand-in of Android.Graphics.Drawables.Icon: an icon made from a drawable resource (blank art).
namespace Android.Graphics.Drawables
{
    public sealed class Icon : Java.Lang.Object
    {
        Icon(int resId)
        {
            ResId = resId;
        }

        public int ResId { get; }

        public static Icon CreateWithResource(Android.Content.Context context, int resId) => new Icon(resId);
    }
}
