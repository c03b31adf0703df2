// Stand-in of AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager: in-app broadcasts,
// recorded in order (StandIn.Phone.LocalBroadcasts).
using Android.Content;

namespace AndroidX.LocalBroadcastManager.Content
{
    public class LocalBroadcastManager : Java.Lang.Object
    {
        static readonly LocalBroadcastManager instance = new LocalBroadcastManager();

        public static LocalBroadcastManager GetInstance(Context context) => instance;

        public bool SendBroadcast(Intent intent)
        {
            lock (StandIn.Phone.LocalBroadcasts)
                StandIn.Phone.LocalBroadcasts.Add(intent);
            return false;
        }
    }
}
