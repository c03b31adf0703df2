// Stand-in of Java.Util: Collections.List over an enumeration.
using System.Collections;
using System.Collections.Generic;

namespace Java.Util
{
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
