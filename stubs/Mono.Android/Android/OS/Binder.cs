// Stand-in of Android.OS.IBinder and Binder: what a bound service hands its client.
namespace Android.OS
{
    public interface IBinder
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }
}
