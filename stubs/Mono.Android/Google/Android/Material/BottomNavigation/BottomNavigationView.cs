// Stand-in of Google.Android.Material.BottomNavigation.BottomNavigationView: holds its menu; selecting an item raises NavigationItemSelected.
using System;
using Android.Content;
using Android.Views;

namespace Google.Android.Material.BottomNavigation
{
    public class BottomNavigationView : global::Android.Widget.FrameLayout
    {
        readonly StandIn.Menu menu = new StandIn.Menu();

        public BottomNavigationView(Context context) : base(context) { }

        public IMenu Menu => menu;
        public int SelectedItemId { get; set; }

        public event EventHandler<Navigation.NavigationView.NavigationItemSelectedEventArgs> NavigationItemSelected;

        internal bool SelectItem(int id)
        {
            var item = menu.FindItem(id) ?? throw new ArgumentException("No navigation item " + id);
            SelectedItemId = id;
            var e = new Navigation.NavigationView.NavigationItemSelectedEventArgs(true, item);
            NavigationItemSelected?.Invoke(this, e);
            return e.Handled;
        }
    }
}
