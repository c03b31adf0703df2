// Stand-in of Android.Content.Res.Resources: the app's strings and string arrays from its
// Resources/values XML, its assets and the phone's configuration. An id the files lack throws
// Resources.NotFoundException, as on a phone.
using System;
using System.Text.RegularExpressions;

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

        public string GetString(int id, params object[] formatArgs) => Format(GetString(id), formatArgs);

        public string[] GetStringArray(int id) => ResourceTable.GetStringArray(id);

        // Java's %s / %1$s / %d formats of a string resource.
        internal static string Format(string format, object[] args)
        {
            int next = 0;
            return Regex.Replace(format, @"%(?:(\d+)\$)?[-#+ 0,(]*\d*(?:\.\d+)?([sdfxXc%])", m =>
            {
                if (m.Groups[2].Value == "%")
                    return "%";
                int index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
                return index < args.Length ? Convert.ToString(args[index]) : m.Value;
            });
        }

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
