// Stand-in of Android.OS.Bundle: a map of named values (an intent's extras).
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public bool ContainsKey(string key) => Values.ContainsKey(key);

        public string GetString(string key) => Values.TryGetValue(key, out var v) ? v as string : null;
    }
}
