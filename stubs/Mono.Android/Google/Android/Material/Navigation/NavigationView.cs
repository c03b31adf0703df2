// Stand-in of Google.Android.Material.Navigation.NavigationView: holds the navigation menu;
// selecting an item raises NavigationItemSelected.
using System;
using Android.Content;
using Android.Views;

namespace Google.Android.Material.Navigation
{
    public class NavigationView : global::Android.Widget.FrameLayout
    {
        readonly StandIn.Menu menu = new StandIn.Menu();

        public NavigationView(Context context) : base(context) { }

        public IMenu Menu => menu;

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public void InflateMenu(int resId) => StandIn.UiResources.Menu?.Invoke(Context, resId, menu);

        /// <summary>The phone tapping the menu item with id.</summary>
        internal bool SelectItem(int id)
        {
            var item = menu.FindItem(id) ?? throw new ArgumentException("No navigation item " + id);
            var e = new NavigationItemSelectedEventArgs(true, item);
            NavigationItemSelected?.Invoke(this, e);
            return e.Handled;
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem)
            {
                Handled = handled;
                MenuItem = menuItem;
            }

            public bool Handled { get; set; }
            public IMenuItem MenuItem { get; }
        }
    }
}
