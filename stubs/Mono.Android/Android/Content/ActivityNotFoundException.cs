// Stand-in of Android.Content.ActivityNotFoundException: no activity answers the intent.
namespace Android.Content
{
    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
    }
}
