// Stand-in phone: the layout and menu loader. Builds a layout's view tree from the app's embedded
// XML (Resources/layout/NAME.xml): each element becomes its stand-in view type, "@+id/x" becomes
// Resource.Id.x, text/hint "@string/x" their text, checked and visibility as given, <include>
// the included layout. Fills a menu from Resources/menu/NAME.xml. A missing resource throws
// Resources.NotFoundException, as on a phone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    public static class LayoutLoader
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly XNamespace app = "http://schemas.android.com/apk/res-auto";
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>Hands the loader to the phone's views (at boot).</summary>
        internal static void Install()
        {
            UiResources.Layout = Inflate;
            UiResources.Menu = FillMenu;
        }

        public static View Inflate(Context context, int layoutId) => Build(context, ResourceTable.GetXml(layoutId).Root);

        static View Build(Context context, XElement e)
        {
            if (e.Name.LocalName == "include")
            {
                var included = Inflate(context, Reference((string)e.Attribute("layout"), "layout"));
                if (e.Attribute(android + "id") != null)
                    included.Id = Reference((string)e.Attribute(android + "id"), "id");
                return included;
            }
            if (e.Name.LocalName == "merge")
            {
                var merged = new FrameLayout(context);
                foreach (var child in e.Elements())
                    merged.AddView(Build(context, child));
                return merged;
            }
            var view = (View)Activator.CreateInstance(ViewType(e.Name.LocalName), context);
            string id = (string)e.Attribute(android + "id");
            if (id != null)
                view.Id = Reference(id, "id");
            string visibility = (string)e.Attribute(android + "visibility");
            if (visibility == "gone")
                view.Visibility = ViewStates.Gone;
            else if (visibility == "invisible")
                view.Visibility = ViewStates.Invisible;
            if (view is TextView text)
            {
                if (e.Attribute(android + "text") != null)
                    text.Text = ResourceTable.Text((string)e.Attribute(android + "text"));
                if (e.Attribute(android + "hint") != null)
                    text.Hint = ResourceTable.Text((string)e.Attribute(android + "hint"));
            }
            if (view is CompoundButton button && (string)e.Attribute(android + "checked") == "true")
                button.Checked = true;
            if (view is Google.Android.Material.Navigation.NavigationView nav && e.Attribute(app + "menu") != null)
                nav.InflateMenu(Reference((string)e.Attribute(app + "menu"), "menu"));
            if (view is ViewGroup group)
            {
                foreach (var child in e.Elements())
                    group.AddView(Build(context, child), new ViewGroup.LayoutParams(Size(child, "layout_width"), Size(child, "layout_height")));
            }
            else if (e.HasElements)
                throw new InflateException("Binary XML file: " + e.Name.LocalName + " cannot hold child views");
            return view;
        }

        // A child's layout_width/height: match_parent -1, wrap_content -2, "48dp" 48.
        static int Size(XElement e, string name)
        {
            string value = (string)e.Attribute(android + name) ?? "wrap_content";
            return value == "match_parent" || value == "fill_parent" ? ViewGroup.LayoutParams.MatchParent
                : int.TryParse(new string(value.TakeWhile(char.IsDigit).ToArray()), out int n) ? n : ViewGroup.LayoutParams.WrapContent;
        }

        // "@+id/x", "@id/x", "@layout/x", "@menu/x" -> the id in the app's Resource class.
        static int Reference(string value, string type)
        {
            int slash = value.IndexOf('/');
            int id = ResourceTable.IdOf(type, value.Substring(slash + 1));
            if (id == 0)
                throw new Resources.NotFoundException("Resource " + value + " not found");
            return id;
        }

        // "TextView" -> Android.Widget.TextView; "androidx.drawerlayout.widget.DrawerLayout" -> AndroidX.DrawerLayout.Widget.DrawerLayout.
        static Type ViewType(string element)
        {
            lock (types)
            {
                if (types.TryGetValue(element, out var known))
                    return known;
                string simple = element.Substring(element.LastIndexOf('.') + 1);
                string lower = element.ToLowerInvariant();
                var candidates = typeof(View).Assembly.GetTypes().Where(t => t.Name == simple && typeof(View).IsAssignableFrom(t)).ToList();
                var type = element.Contains('.')
                    ? candidates.FirstOrDefault(t => lower.EndsWith(t.FullName.ToLowerInvariant()) || t.FullName.ToLowerInvariant().EndsWith(lower.Replace("com.", "")))
                    : candidates.FirstOrDefault(t => t.Namespace == "Android.Widget" || t.Namespace == "Android.Webkit" || t.Namespace == "Android.Views");
                return types[element] = type ?? throw new InflateException("Binary XML file: Error inflating class " + element);
            }
        }

        static void FillMenu(Context context, int menuId, IMenu menu)
        {
            foreach (var item in ResourceTable.GetXml(menuId).Root.Descendants("item"))
                menu.Add(0, Reference((string)item.Attribute(android + "id"), "id"), 0, ResourceTable.Text((string)item.Attribute(android + "title")));
        }
    }
}

namespace Android.Views
{
    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
    }
}
