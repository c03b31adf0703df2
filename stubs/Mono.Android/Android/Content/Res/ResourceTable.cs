// Stand-in of the phone's resource table: finds the app assembly by its ResourceDesignerAttribute,
// maps an id to its name through the Resource class's nested classes, and reads the embedded
// Resources/ XML (values, layout, menu) and Assets/ files (LogicalName = path in the app folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Android.Content.Res
{
    internal static class ResourceTable
    {
        static readonly object gate = new object();
        static Assembly appAssembly;
        static Dictionary<int, List<(string Kind, string Name)>> names;
        static Dictionary<(string, string), int> ids;
        static Dictionary<string, string> strings;
        static Dictionary<string, string[]> arrays;

        internal static Assembly AppAssembly
        {
            get
            {
                Load();
                return appAssembly;
            }
        }

        static Assembly FindApp()
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (IsApp(asm))
                    return asm;
            }
            var entry = Assembly.GetEntryAssembly();
            if (entry != null)
            {
                foreach (var name in entry.GetReferencedAssemblies())
                {
                    try
                    {
                        var asm = Assembly.Load(name);
                        if (IsApp(asm))
                            return asm;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            throw new Resources.NotFoundException("no app assembly with ResourceDesignerAttribute(IsApplication=true)");
        }

        static bool IsApp(Assembly asm) =>
            !asm.IsDynamic && asm.GetCustomAttributes<Android.Runtime.ResourceDesignerAttribute>().Any(a => a.IsApplication);

        static void Load()
        {
            lock (gate)
            {
                if (appAssembly != null)
                    return;
                var asm = FindApp();
                var attr = asm.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>();
                var resource = asm.GetType(attr.FullName, true);
                var byId = new Dictionary<int, List<(string, string)>>();
                var byName = new Dictionary<(string, string), int>();
                foreach (var kind in resource.GetNestedTypes())
                {
                    foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (field.FieldType != typeof(int))
                            continue;
                        int value = (int)field.GetValue(null);
                        if (!byId.TryGetValue(value, out var list))
                            byId[value] = list = new List<(string, string)>();
                        list.Add((kind.Name, field.Name));
                        byName[(kind.Name, field.Name)] = value;
                    }
                }
                var s = new Dictionary<string, string>();
                var a = new Dictionary<string, string[]>();
                foreach (var res in asm.GetManifestResourceNames().Where(n => n.StartsWith("Resources/values/") && n.EndsWith(".xml")))
                {
                    XDocument doc;
                    using (var stream = asm.GetManifestResourceStream(res))
                        doc = XDocument.Load(stream, LoadOptions.PreserveWhitespace);
                    foreach (var e in doc.Root.Elements())
                    {
                        string name = (string)e.Attribute("name");
                        if (name == null)
                            continue;
                        switch (e.Name.LocalName)
                        {
                            case "string":
                                s[name] = Unescape(e.Value);
                                break;
                            case "string-array":
                                a[name] = e.Elements("item").Select(i => Unescape(i.Value)).ToArray();
                                break;
                        }
                    }
                }
                names = byId;
                ids = byName;
                strings = s;
                arrays = a;
                appAssembly = asm;
            }
        }

        // Android's string rules: whitespace runs become one space unless quoted; backslash escapes.
        internal static string Unescape(string raw)
        {
            var sb = new StringBuilder();
            bool quoted = false, space = false;
            string text = raw.Trim();
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (ch == '"')
                {
                    quoted = !quoted;
                    continue;
                }
                if (ch == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    if (next == 'n')
                        sb.Append('\n');
                    else if (next == 't')
                        sb.Append('\t');
                    else if (next == 'u' && i + 4 < text.Length)
                    {
                        sb.Append((char)Convert.ToInt32(text.Substring(i + 1, 4), 16));
                        i += 4;
                    }
                    else
                        sb.Append(next);
                    space = false;
                    continue;
                }
                if (char.IsWhiteSpace(ch) && !quoted)
                {
                    if (!space)
                        sb.Append(' ');
                    space = true;
                    continue;
                }
                sb.Append(ch);
                space = false;
            }
            return sb.ToString();
        }

        static string NotFound(string kind, int id) => kind + " resource ID #0x" + id.ToString("x");

        // The name of id in the given nested class ("String", "Layout", ...), or null.
        internal static string NameOf(string kind, int id)
        {
            Load();
            if (names.TryGetValue(id, out var list))
            {
                foreach (var entry in list)
                {
                    if (entry.Kind == kind)
                        return entry.Name;
                }
            }
            return null;
        }

        // The id of a name, given the type as Android names it ("id", "string", "layout", ...); 0 if none.
        internal static int IdOf(string type, string name)
        {
            Load();
            string kind = type == "attr" ? "Attribute" : type;
            foreach (var key in ids.Keys)
            {
                if (key.Item2 == name && string.Equals(key.Item1, kind, StringComparison.OrdinalIgnoreCase))
                    return ids[key];
            }
            return 0;
        }

        internal static string GetString(int id)
        {
            var name = NameOf("String", id);
            if (name == null || !strings.TryGetValue(name, out var text))
                throw new Resources.NotFoundException(NotFound("String", id));
            return text;
        }

        internal static string[] GetStringArray(int id)
        {
            var name = NameOf("Array", id);
            if (name == null || !arrays.TryGetValue(name, out var items))
                throw new Resources.NotFoundException(NotFound("Array", id));
            return (string[])items.Clone();
        }

        // "@string/x" becomes the string's text; any other attribute value stays as it is.
        internal static string Text(string value)
        {
            if (value != null && value.StartsWith("@string/"))
            {
                Load();
                string name = value.Substring(8);
                if (!strings.TryGetValue(name, out var text))
                    throw new Resources.NotFoundException("String resource " + value);
                return text;
            }
            return value;
        }

        // The XML of a layout or menu id (Resources/layout/<name>.xml, Resources/menu/<name>.xml).
        // A file's name may differ in case from the C# name, as Xamarin allows.
        internal static XDocument GetXml(int id)
        {
            Load();
            if (names.TryGetValue(id, out var list))
            {
                var all = appAssembly.GetManifestResourceNames();
                foreach (var (kind, name) in list)
                {
                    string path = "Resources/" + kind.ToLowerInvariant() + "/" + name + ".xml";
                    string found = all.FirstOrDefault(n => n == path) ??
                        all.FirstOrDefault(n => string.Equals(n, path, StringComparison.OrdinalIgnoreCase));
                    if (found != null)
                    {
                        using (var stream = appAssembly.GetManifestResourceStream(found))
                            return XDocument.Load(stream);
                    }
                }
            }
            throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        internal static Stream OpenAsset(string fileName)
        {
            var stream = AppAssembly.GetManifestResourceStream("Assets/" + fileName.TrimStart('/'));
            if (stream == null)
                throw new FileNotFoundException(fileName, fileName);
            return stream;
        }
    }
}
