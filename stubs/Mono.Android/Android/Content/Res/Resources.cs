// Stand-in of Android.Content.Res.Resources: the app's strings and string arrays from its
// Resources/values XML, its assets and the phone's configuration. An id the files lack throws
// Resources.NotFoundException, as on a phone.
namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        static Resources app;

        readonly AssetManager assets = new AssetManager();

        // The app's resources; Context.Resources and Context.Assets give these.
        internal static Resources App => app ?? (app = new Resources());

        public AssetManager Assets => assets;

        public Configuration Configuration { get; } = new Configuration();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public string GetString(int id) => ResourceTable.GetString(id);

        public string[] GetStringArray(int id) => ResourceTable.GetStringArray(id);

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException()
            {
            }

            public NotFoundException(string name) : base(name)
            {
            }
        }
    }
}
