// Stand-in phone: a person's hands on the screen. Launches the app's activities, finds views by
// their id name, and taps, types, checks, picks, slides, chooses menu items, answers the device
// credential prompt and presses back, each on the main thread as on a phone. The start
// (stubs/Device) and the tests drive the app through these.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    public static partial class Phone
    {
        /// <summary>Activities started for a result that no activity of the app answers (the credential prompt), oldest first.</summary>
        static readonly List<(Intent Intent, Activity Caller, int RequestCode)> externalRequests = new List<(Intent, Activity, int)>();

        /// <summary>The action of the phone's screen that asks for the lock's credential.</summary>
        internal const string ConfirmCredentialAction = "android.app.action.CONFIRM_DEVICE_CREDENTIAL";

        static Type[] appTypes;

        /// <summary>The classes of the installed app (its activities, services, receivers).</summary>
        internal static Type[] AppTypes => appTypes ??= ResourceTable.AppAssembly.GetTypes();

        /// <summary>The activity on the screen.</summary>
        public static Activity Top => activities.LastOrDefault();

        /// <summary>The app's activity class of this name (simple or full).</summary>
        public static Type ActivityType(string name) =>
            AppTypes.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract && (t.Name == name || t.FullName == name))
            ?? throw new ArgumentException("The app has no activity " + name);

        /// <summary>Opens one of the app's launcher activities (MainLauncher) as its icon does, and lets the main thread settle.</summary>
        public static Activity Launch(string name)
        {
            var type = ActivityType(name);
            if (!type.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher))
                throw new ArgumentException(name + " has no launcher icon");
            var intent = new Intent(Application.Context, type);
            intent.SetAction("android.intent.action.MAIN");
            intent.AddFlags(ActivityFlags.NewTask);
            StartActivity(intent, null, -1);
            Settle();
            return Top;
        }

        /// <summary>The id of a view by its name in the app's Resource.Id (or Android's "home").</summary>
        public static int ViewId(string name)
        {
            int id = ResourceTable.IdOf("id", name);
            if (id == 0 && name == "home")
                id = Android.Resource.Id.Home;
            return id != 0 ? id : throw new ArgumentException("No view id " + name);
        }

        /// <summary>The name of a view id in the app's Resource.Id, or null.</summary>
        public static string IdName(int id) => id == View.NoId ? null : ResourceTable.NameOf("Id", id);

        /// <summary>The texts of each row of a list, grid or spinner, as its adapter builds the rows.</summary>
        public static List<string> Rows(AdapterView view)
        {
            var rows = new List<string>();
            OnMain(() =>
            {
                for (int i = 0; i < view.Count; i++)
                    rows.Add(string.Join(" | ", Texts(view.RowView(i)).Where(t => t.Length > 0)));
            });
            return rows;
        }

        /// <summary>The view and every view below it, depth first.</summary>
        static IEnumerable<View> Descendants(View view)
        {
            yield return view;
            if (view is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                    foreach (var v in Descendants(g.GetChildAt(i)))
                        yield return v;
        }

        static IEnumerable<View> WithId(View view, int id) => Descendants(view).Where(v => v.Id == id);

        static IEnumerable<string> Texts(View view) => Descendants(view).OfType<TextView>().Select(t => t.Text);

        /// <summary>The view with this id name: in the open dialog first, else on the screen.</summary>
        public static View FindView(string name)
        {
            if (name == "-") // the open dialog's text field made in code, with no id (shown as "-")
                return Dialog?.ContentView is EditText field && field.Id == View.NoId ? field : throw new ArgumentException("No field without id in the open dialog");
            int id = ViewId(name);
            View view = null;
            OnMain(() =>
            {
                // Several screens may hold views of one id (hidden fragments): the shown one counts.
                var all = (Dialog?.ContentView == null ? new List<View>() : WithId(Dialog.ContentView, id).ToList())
                    .Concat(Top == null ? new List<View>() : WithId(Top.ContentRoot, id)).ToList();
                view = all.FirstOrDefault(v => v.IsShown) ?? all.FirstOrDefault() ?? Dialog?.FindViewById(id) ?? Top?.FindViewById(id);
            });
            return view ?? throw new ArgumentException("No view " + name + " on the screen");
        }

        public static T FindView<T>(string name) where T : View =>
            FindView(name) as T ?? throw new ArgumentException("The view " + name + " is no " + typeof(T).Name);

        /// <summary>Runs the action on the main thread and waits for it.</summary>
        public static void OnMainThread(Action action) => OnMain(action);

        static void Act(Action action)
        {
            OnMain(action);
            Settle();
        }

        public static void Tap(string name)
        {
            var view = Shown<View>(name);
            Act(() => view.PerformClick());
        }

        public static void LongTap(string name)
        {
            var view = Shown<View>(name);
            Act(() => view.PerformLongClick());
        }

        /// <summary>A finger reaches only a view that is shown and enabled, and behind an open dialog none.</summary>
        static T Shown<T>(string name) where T : View
        {
            var view = FindView<T>(name);
            if (!view.IsShown || !view.Enabled)
                throw new InvalidOperationException(name + " is not shown and enabled");
            var dialog = Dialog;
            return dialog == null || view.RootView == dialog.ContentView ? view : throw new InvalidOperationException("A dialog covers " + name);
        }

        public static void Type(string name, string text)
        {
            var view = Shown<TextView>(name);
            Act(() =>
            {
                view.TakeFocus();
                view.Text = text;
            });
        }

        /// <summary>A finger on a switch, check box or radio button clicks it when its state is not the one asked for.</summary>
        public static void Check(string name, bool on)
        {
            var view = Shown<CompoundButton>(name);
            Act(() =>
            {
                if (view.Checked != on)
                    view.PerformClick();
            });
        }

        /// <summary>Selects a spinner's entry, or taps a list's or grid's row.</summary>
        public static void Pick(string name, int index)
        {
            var view = Shown<AdapterView>(name);
            if (index < 0 || index >= view.Count)
                throw new ArgumentException(name + " has no entry " + index);
            Act(() =>
            {
                if (view is AbsSpinner)
                    view.SetSelection(index);
                else
                    view.ClickItem(index);
            });
        }

        public static void Seek(string name, int value)
        {
            var view = Shown<SeekBar>(name);
            Act(() => view.Slide(value));
        }

        /// <summary>Chooses an item of the drawer's navigation menu, or else of the options menu.</summary>
        public static void Menu(string name)
        {
            int id = ViewId(name);
            var top = Top ?? throw new InvalidOperationException("No activity on the screen");
            if (Dialog != null)
                throw new InvalidOperationException("A dialog covers the menu");
            Act(() =>
            {
                var nav = Descendants(top.ContentRoot).OfType<Google.Android.Material.Navigation.NavigationView>().FirstOrDefault(n => n.Menu.FindItem(id) != null);
                if (nav != null)
                    nav.SelectItem(id);
                else
                    top.SelectOptionsItem(id);
            });
        }

        /// <summary>The phone's back key (closes a cancelable dialog first).</summary>
        public static void Back()
        {
            var top = Top ?? throw new InvalidOperationException("No activity on the screen");
            Act(() => top.PressBack());
        }

        /// <summary>The device credential prompt, answered: ok gives the asking activity Result.Ok, cancel Result.Canceled.</summary>
        public static void Credential(bool ok)
        {
            (Intent Intent, Activity Caller, int RequestCode) request;
            lock (externalRequests)
            {
                request = externalRequests.LastOrDefault(r => r.Intent.Action == ConfirmCredentialAction);
                if (request.Intent == null)
                    throw new InvalidOperationException("No credential prompt is open");
                externalRequests.Remove(request);
            }
            Act(() => request.Caller.OnActivityResultFromPhone(request.RequestCode, ok ? Result.Ok : Result.Canceled, null));
        }

        /// <summary>A credential prompt is waiting for an answer.</summary>
        public static bool CredentialAsked
        {
            get { lock (externalRequests) return externalRequests.Any(r => r.Intent.Action == ConfirmCredentialAction); }
        }

        internal static void ExternalRequest(Intent intent, Activity caller, int requestCode)
        {
            lock (externalRequests) externalRequests.Add((intent, caller, requestCode));
        }

        /// <summary>Lets the app's main thread and its async handlers run on for a moment (real time, a person's pace).</summary>
        public static void Settle(int milliseconds = 1000)
        {
            Android.OS.Looper.MainLooper.Drain();
            Thread.Sleep(milliseconds);
            Android.OS.Looper.MainLooper.Drain();
        }

        /// <summary>Waits (real time, up to timeout) until the condition holds; true when it did.</summary>
        public static bool Until(Func<bool> condition, int timeoutMilliseconds = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
            while (true)
            {
                bool done;
                try { done = condition(); }
                catch (Exception e) when (e is ArgumentException || e is InvalidOperationException) { done = false; }
                if (done)
                    return true;
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(50);
            }
        }
    }
}
