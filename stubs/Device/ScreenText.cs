// The start's picture of the screen: the top activity, each visible view with its id name, type
// and text or state, the drawer's items when it is open, and the open dialog.
using System.Linq;
using System.Text;
using Android.Views;
using Android.Widget;

namespace StandIn.Device
{
    static class ScreenText
    {
        public static string Describe()
        {
            var sb = new StringBuilder();
            Phone.OnMainThread(() =>
            {
                var top = Phone.Top;
                sb.AppendLine("== " + (top == null ? "(no activity)" : top.GetType().Name) + " ==");
                if (top != null)
                    Add(sb, top.ContentRoot, 1);
                var dialog = Phone.Dialog;
                if (dialog != null)
                {
                    sb.AppendLine("-- dialog: " + dialog.Title);
                    if (!string.IsNullOrEmpty(dialog.Message))
                        sb.AppendLine("   " + dialog.Message.Replace("\n", "\n   "));
                    if (dialog.ContentView != null)
                        Add(sb, dialog.ContentView, 2);
                    foreach (var item in Phone.DialogItems(dialog).Select((t, i) => "   item " + i + ": " + t))
                        sb.AppendLine(item);
                    if (Phone.DialogButtons(dialog).Any())
                        sb.AppendLine("   buttons: " + string.Join("  ", Phone.DialogButtons(dialog).Select(b => "[" + b + "]")));
                }
            });
            return sb.ToString();
        }

        static void Add(StringBuilder sb, View view, int depth)
        {
            if (view.Visibility != ViewStates.Visible)
                return;
            string line = Line(view);
            if (line != null)
                sb.Append(' ', depth * 2).AppendLine(line);
            if (view is Google.Android.Material.Navigation.NavigationView nav)
            {
                if (nav.Parent is AndroidX.DrawerLayout.Widget.DrawerLayout drawer && !drawer.IsOpen)
                    return;
                for (int i = 0; i < nav.Menu.Size(); i++)
                {
                    var item = nav.Menu.GetItem(i);
                    sb.Append(' ', depth * 2 + 2).AppendLine(Phone.IdName(item.ItemId) + " \"" + item.TitleFormatted + "\"");
                }
            }
            if (view is ViewGroup group && view is not AdapterView)
            {
                for (int i = 0; i < group.ChildCount; i++)
                    Add(sb, group.GetChildAt(i), line == null ? depth : depth + 1);
            }
        }

        // "id Type state", or null for a view with no id, no text and no state (a plain layout).
        static string Line(View view)
        {
            string id = Phone.IdName(view.Id);
            string state = view switch
            {
                CompoundButton c => (c.Checked ? " on" : " off") + Quote(c.Text),
                EditText e => Quote(e.Text) + (e.Text.Length == 0 && !string.IsNullOrEmpty(e.Hint) ? " hint" + Quote(e.Hint) : ""),
                TextView t => Quote(t.Text),
                SeekBar s => " " + s.Progress + "/" + s.Max,
                ProgressBar p => p.Indeterminate ? " busy" : " " + p.Progress + "/" + p.Max,
                Spinner s => " selected " + s.SelectedItemPosition + Rows(s),
                AdapterView a => Rows(a),
                Android.Webkit.WebView w => " " + (w.Html != null ? (w.Url ?? "") + " html" + Quote(Short(w.Html, 120)) : w.Url ?? "(blank)"),
                AndroidX.DrawerLayout.Widget.DrawerLayout d => d.IsOpen ? " open" : " closed",
                ImageView i => Phone.ImageName(i) is string image ? " " + image : "",
                _ => "",
            };
            if (id == null && state.Trim().Length == 0)
                return null;
            return (id ?? "-") + " " + view.GetType().Name + (view.Enabled ? "" : " disabled") + state;
        }

        static string Rows(AdapterView view)
        {
            var rows = Phone.Rows(view);
            return " " + rows.Count + " rows" + string.Concat(rows.Take(20).Select((r, i) => "\n" + new string(' ', 8) + "[" + i + "] " + r))
                + (rows.Count > 20 ? "\n" + new string(' ', 8) + "..." : "");
        }

        static string Quote(string text) => string.IsNullOrEmpty(text) ? "" : " \"" + Short(text, 200).Replace("\n", "\\n") + "\"";

        static string Short(string text, int max) => text.Length <= max ? text : text.Substring(0, max) + "...";
    }
}
