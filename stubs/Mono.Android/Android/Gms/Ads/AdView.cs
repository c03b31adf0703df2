// Stand-in of Android.Gms.Ads.AdView and AdRequest: no ad server here, an ad view shows nothing.
namespace Android.Gms.Ads
{
    public class AdRequest : Java.Lang.Object
    {
        AdRequest() { }

        public class Builder : Java.Lang.Object
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdView : Android.Views.View
    {
        public AdView(Android.Content.Context context) : base(context) { }

        internal AdRequest LastRequest { get; private set; }

        public void LoadAd(AdRequest adRequest)
        {
            LastRequest = adRequest;
        }
    }
}
