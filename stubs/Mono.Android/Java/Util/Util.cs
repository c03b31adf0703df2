// Stand-in of Java.Util: UUID, Locale, and Collections.List over an enumeration.
using System.Collections;
using System.Collections.Generic;

namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        readonly System.Guid value;

        UUID(System.Guid value)
        {
            this.value = value;
        }

        public static UUID FromString(string name) => new UUID(System.Guid.Parse(name));

        public override string ToString() => value.ToString();

        public override bool Equals(object obj) => obj is UUID u && u.value == value;

        public override int GetHashCode() => value.GetHashCode();
    }

    public class Locale : Java.Lang.Object
    {
        public Locale(string language, string country)
        {
            Language = language;
            Country = country;
        }

        public string Language { get; }
        public string Country { get; }
    }

    public interface IEnumeration
    {
        bool HasMoreElements { get; }
        Java.Lang.Object NextElement();
    }

    public class ArrayList : Java.Lang.Object, IEnumerable
    {
        internal readonly List<Java.Lang.Object> Items = new List<Java.Lang.Object>();

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public static class Collections
    {
        public static ArrayList List(IEnumeration e)
        {
            var list = new ArrayList();
            while (e.HasMoreElements)
                list.Items.Add(e.NextElement());
            return list;
        }
    }
}
