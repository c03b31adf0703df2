// Stand-in of Java.Lang.String, ICharSequence and Float.
namespace Java.Lang
{
    public interface ICharSequence
    {
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString() => value;
    }

    public static class Float
    {
        public static float ParseFloat(string s) => float.Parse(s.Trim(), System.Globalization.CultureInfo.InvariantCulture);
    }
}
