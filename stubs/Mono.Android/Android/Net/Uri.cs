// Stand-in of Android.Net.Uri: a parsed URI string (scheme, scheme-specific part).
namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromParts(string scheme, string ssp, string fragment) => new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));

        public string Scheme
        {
            get
            {
                int i = text.IndexOf(':');
                return i > 0 ? text.Substring(0, i) : null;
            }
        }

        public string SchemeSpecificPart
        {
            get
            {
                int i = text.IndexOf(':');
                string s = i > 0 ? text.Substring(i + 1) : text;
                int h = s.IndexOf('#');
                return h >= 0 ? s.Substring(0, h) : s;
            }
        }

        public string Path => System.Uri.TryCreate(text, System.UriKind.Absolute, out var u) ? u.AbsolutePath : text;

        public override string ToString() => text;

        public override bool Equals(object obj) => obj is Uri other && other.text == text;

        public override int GetHashCode() => text.GetHashCode();
    }
}
