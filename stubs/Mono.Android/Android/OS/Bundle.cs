// Stand-in of Android.OS.Bundle: a map of named values (an intent's extras).
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public string GetString(string key) => Values.TryGetValue(key, out var v) ? v as string : null;

        public void PutString(string key, string value) => Values[key] = value;
        public void PutDouble(string key, double value) => Values[key] = value;
        public double GetDouble(string key, double defaultValue) => Values.TryGetValue(key, out var v) && v is double d ? d : defaultValue;
        public void PutBundle(string key, Bundle value) => Values[key] = value;
        public Bundle GetBundle(string key) => Values.TryGetValue(key, out var v) ? v as Bundle : null;
        public string GetCharSequence(string key) => Values.TryGetValue(key, out var v) ? v?.ToString() : null;
        public Java.Lang.Object Get(string key) => Values.TryGetValue(key, out var v) ? v as Java.Lang.Object : null;
        public ICollection<string> KeySet() => Values.Keys.ToList();
    }
}
