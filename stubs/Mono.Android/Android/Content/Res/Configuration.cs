// Stand-in of Android.Content.Res.Configuration: the phone's current configuration (day mode,
// normal device by default; the phone may switch UiMode to night).
namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public UiMode UiMode { get; set; } = UiMode.NightNo | UiMode.TypeNormal;
    }
}
