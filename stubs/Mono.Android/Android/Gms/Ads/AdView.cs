// Stand-in of Android.Gms.Ads.AdView and AdRequest: no ad server here, an ad view shows nothing.
// (Its base becomes Android.Views.View once the stand-in views exist; see NEEDS.md.)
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

    public class AdView : Java.Lang.Object
    {
        internal AdRequest LastRequest { get; private set; }

        public void LoadAd(AdRequest adRequest)
        {
            LastRequest = adRequest;
        }
    }
}
