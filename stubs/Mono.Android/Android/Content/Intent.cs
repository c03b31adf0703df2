// Stand-in of Android.Content.Intent: an action or a target component, with extras.
using System;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
        GrantWriteUriPermission = 2,
        FromBackground = 4,
        IncludeStoppedPackages = 32,
        SingleTop = 536870912,
        NewTask = 268435456,
        ClearTop = 67108864,
        ClearTask = 32768,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionPowerConnected = "android.intent.action.ACTION_POWER_CONNECTED";
        public const string ActionPowerDisconnected = "android.intent.action.ACTION_POWER_DISCONNECTED";
        public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";
        public const string ActionScreenOn = "android.intent.action.SCREEN_ON";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionUserPresent = "android.intent.action.USER_PRESENT";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string ExtraText = "android.intent.extra.TEXT";

        public Intent() { }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public string Action { get; set; }

        public ActivityFlags Flags { get; set; }

        public System.Collections.Generic.List<string> Categories { get; } = new System.Collections.Generic.List<string>();

        public string Type { get; set; }

        public Android.Net.Uri Data { get; set; }

        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }
        public Intent SetType(string type) { Type = type; return this; }

        /// <summary>The class the intent names (an activity, service or receiver), or null.</summary>
        public Type ComponentType { get; set; }

        public Bundle Extras { get; } = new Bundle();

        /// <summary>Same action, data, type, component and categories; extras are not compared.</summary>
        public bool FilterEquals(Intent other) => other != null && other.Action == Action && Equals(other.Data, Data) && other.Type == Type
            && other.ComponentType == ComponentType && new System.Collections.Generic.HashSet<string>(other.Categories).SetEquals(Categories);

        Intent Put(string name, object value)
        {
            Extras.Values[name] = value;
            return this;
        }

        /// <summary>The system's chooser screen for the intent (e.g. which app shares a text).</summary>
        public static Intent CreateChooser(Intent target, string title) =>
            new Intent("android.intent.action.CHOOSER").PutExtra("android.intent.extra.INTENT", target).PutExtra("android.intent.extra.TITLE", title);

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, Java.Lang.Object value) => Put(name, value);

        public Java.Lang.Object GetParcelableExtra(string name) => Extras.Values.TryGetValue(name, out var v) ? v as Java.Lang.Object : null;

        public string GetStringExtra(string name) => Extras.GetString(name);

        public int GetIntExtra(string name, int defaultValue) => Extras.Values.TryGetValue(name, out var v) && v is int i ? i : defaultValue;

        public bool GetBooleanExtra(string name, bool defaultValue) => Extras.Values.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;
    }
}
