// Stand-in of AndroidX.DrawerLayout.Widget.DrawerLayout: the drawer keeps whether it is open;
// DrawerOpened/DrawerClosed fire when that changes.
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

        public void OpenDrawer(int gravity) => SetOpen(true);
        public void CloseDrawers() => SetOpen(false);

        void SetOpen(bool open)
        {
            if (IsOpen == open)
                return;
            IsOpen = open;
            if (open)
                DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs());
            else
                DrawerClosed?.Invoke(this, new DrawerClosedEventArgs());
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
        }

        public class DrawerClosedEventArgs : EventArgs
        {
        }
    }
}
