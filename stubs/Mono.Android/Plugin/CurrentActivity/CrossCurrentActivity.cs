// Stand-in of Plugin.CurrentActivity: the app calls Init and reads nothing back, so it keeps nothing.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    class CurrentActivityImplementation : ICurrentActivity
    {
        public void Init(Activity activity, Bundle bundle)
        {
        }
    }
}
