// Stand-in of Android's SharedPreferences: one store per name, persisted at each commit as
// shared_prefs/NAME.xml in the phone's data folder, in Android's own map format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
    public interface ISharedPreferences : IDisposable
    {
        IDictionary<string, object> All { get; }
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IDisposable
    {
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
        bool Commit();
    }

    public sealed class SharedPreferences : ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        readonly Dictionary<string, string> values = new Dictionary<string, string>();
        readonly string path;

        SharedPreferences(string name)
        {
            path = Path.Combine(StandIn.Phone.DataFolder, "shared_prefs", name + ".xml");
            if (File.Exists(path))
                foreach (var e in XDocument.Load(path).Root.Elements("string"))
                    values[(string)e.Attribute("name")] = e.Value;
        }

        internal static SharedPreferences Open(string name)
        {
            lock (open)
            {
                if (!open.TryGetValue(name, out var prefs))
                    open[name] = prefs = new SharedPreferences(name);
                return prefs;
            }
        }

        /// <summary>Forgets the loaded stores, so the next Open reads the (new) data folder.</summary>
        internal static void Reset()
        {
            lock (open) open.Clear();
        }

        public IDictionary<string, object> All
        {
            get { lock (values) return values.ToDictionary(kv => kv.Key, kv => (object)kv.Value); }
        }

        public string GetString(string key, string defValue)
        {
            lock (values) return values.TryGetValue(key, out var v) ? v : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        public void Dispose() { }

        void Save(Dictionary<string, string> changes)
        {
            lock (values)
            {
                foreach (var kv in changes)
                    if (kv.Value == null) values.Remove(kv.Key); // putString(key, null) removes the key on Android
                    else values[kv.Key] = kv.Value;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                var map = new XElement("map", values.Select(kv => new XElement("string", new XAttribute("name", kv.Key), kv.Value)));
                var tmp = path + ".tmp";
                new XDocument(map).Save(tmp);
                File.Move(tmp, path, true);
            }
        }

        sealed class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, string> changes = new Dictionary<string, string>();

            public Editor(SharedPreferences prefs) { this.prefs = prefs; }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                changes[key] = value;
                return this;
            }

            public void Apply() => prefs.Save(changes);

            public bool Commit()
            {
                prefs.Save(changes);
                return true;
            }

            public void Dispose() { }
        }
    }
}
