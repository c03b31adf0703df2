// Stand-in of Xamarin.Essentials.Platform: the application context and the top activity.
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Context AppContext => Application.Context;

        public static Activity CurrentActivity => StandIn.Phone.Activities.LastOrDefault();

        public static void Init(Activity activity, Bundle bundle)
        {
        }
    }
}
