// Stand-in of AndroidX.DrawerLayout.Widget.DrawerLayout and ActionBarDrawerToggle: the drawer keeps
// whether it is open; DrawerOpened/DrawerClosed fire when that changes.
using System;
using Android.Content;
using Android.Views;

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context) : base(context) { }

        public bool IsOpen { get; private set; }

        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;
        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

        public void AddDrawerListener(IDrawerListener listener) { DrawerOpened += (s, e) => listener.OnDrawerOpened(e.DrawerView); DrawerClosed += (s, e) => listener.OnDrawerClosed(e.DrawerView); }

        public void OpenDrawer(int gravity) => SetOpen(true);
        public void OpenDrawer(GravityFlags gravity) => SetOpen(true);
        public void CloseDrawer(int gravity) => SetOpen(false);
        public void CloseDrawer(GravityFlags gravity) => SetOpen(false);
        public void CloseDrawers() => SetOpen(false);
        public bool IsDrawerOpen(int gravity) => IsOpen;
        public bool IsDrawerOpen(GravityFlags gravity) => IsOpen;

        void SetOpen(bool open)
        {
            if (IsOpen == open)
                return;
            IsOpen = open;
            if (open)
                DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(this));
            else
                DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(this));
        }

        public interface IDrawerListener
        {
            void OnDrawerOpened(View drawerView);
            void OnDrawerClosed(View drawerView);
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
            public DrawerOpenedEventArgs(View drawerView) { DrawerView = drawerView; }
            public View DrawerView { get; }
        }

        public class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(View drawerView) { DrawerView = drawerView; }
            public View DrawerView { get; }
        }
    }
}

namespace AndroidX.AppCompat.App
{
    using AndroidX.DrawerLayout.Widget;

    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        readonly DrawerLayout drawer;

        public ActionBarDrawerToggle(Android.App.Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            drawer = drawerLayout;
        }

        public ActionBarDrawerToggle(Android.App.Activity activity, DrawerLayout drawerLayout, AndroidX.AppCompat.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
            : this(activity, drawerLayout, openDrawerContentDescRes, closeDrawerContentDescRes) { }

        public bool DrawerIndicatorEnabled { get; set; } = true;

        public void SyncState() { }

        public bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            if (item != null && item.ItemId == 16908332 && DrawerIndicatorEnabled)
            {
                if (drawer.IsOpen)
                    drawer.CloseDrawers();
                else
                    drawer.OpenDrawer(Android.Views.GravityFlags.Start);
                return true;
            }
            return false;
        }

        public virtual void OnDrawerOpened(Android.Views.View drawerView) { }
        public virtual void OnDrawerClosed(Android.Views.View drawerView) { }
    }
}
