// Stand-in of Android.Gms.Ads.MobileAds: no ad server here, initializing shows nothing.
using Android.Content;

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        public static void Initialize(Context context)
        {
        }
    }
}
