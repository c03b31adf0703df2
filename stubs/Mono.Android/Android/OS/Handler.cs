// Stand-in of Android.OS.Handler: so far only the type, which the Flic 2 binding passes to
// Flic2Manager.init (the stand-in flic2lib calls back on the calling thread).
namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
    }
}
