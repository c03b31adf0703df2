// Stand-in of AndroidX.Core.Content.ContextCompat: permission checks answer from the phone's
// permission state (granted unless the phone denies it: StandIn.Phone.Denied).
using Android.Content;
using Android.Content.PM;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) =>
            StandIn.Phone.Denied.Contains(permission) ? Permission.Denied : Permission.Granted;
    }
}
