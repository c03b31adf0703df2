// Stand-in of Plugin.CurrentActivity: the activity on top of the phone's stack.
using System.Linq;
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        Android.Content.Context AppContext { get; }
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    class CurrentActivityImplementation : ICurrentActivity
    {
        Activity set;

        public Activity Activity
        {
            get => StandIn.Phone.Activities.LastOrDefault() ?? set;
            set => set = value;
        }

        public Android.Content.Context AppContext => Application.Context;

        public void Init(Activity activity, Bundle bundle)
        {
            set = activity;
        }
    }
}
