// Stand-in phone: the hooks through which the resource loader gives the views their layouts,
// menus and string arrays, and the main thread takes View.Post work. Unset, a layout is an empty FrameLayout, a menu stays empty and an array is empty.
using System;
using Android.Content;
using Android.Views;

namespace StandIn
{
    public static class UiResources
    {
        /// <summary>Builds the view tree of a layout id (SetContentView, LayoutInflater.Inflate).</summary>
        public static Func<Context, int, View> Layout;

        /// <summary>Fills a menu from a menu id (MenuInflater.Inflate, NavigationView's app:menu).</summary>
        public static Action<Context, int, IMenu> Menu;

        /// <summary>The entries of a string array id (ArrayAdapter.CreateFromResource).</summary>
        public static Func<Context, int, string[]> StringArray;

        /// <summary>Queues work on the phone's main thread (View.Post); unset, the work runs at once on the caller's thread.</summary>
        public static Action<Action> PostToMainThread;

        /// <summary>The text of a string id (Toast.MakeText, dialog titles given as ids).</summary>
        public static Func<Context, int, string> String;
    }
}
