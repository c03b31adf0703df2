// Stand-in phone: a finger swiped over a view. Down at a list's top pulls its SwipeRefreshLayout
// when that is enabled, else drags the list without moving it; up scrolls a list on; a vertical
// list or refresh layout takes no part in a swipe left or right.
using System;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;

namespace StandIn
{
    public static partial class Phone
    {
        public static void Swipe(string name, string direction)
        {
            if (direction != "up" && direction != "down" && direction != "left" && direction != "right")
                throw new ArgumentException("No direction " + direction);
            var view = Shown<View>(name);
            Act(() =>
            {
                var list = view as AbsListView;
                if (direction == "down")
                {
                    for (var v = view; v != null; v = v.Parent as View)
                        if (v is SwipeRefreshLayout pull && pull.Enabled)
                        {
                            pull.Pull();
                            return;
                        }
                    list?.Drag();
                }
                else if (direction == "up" && list != null && list.Count > 1)
                    list.ScrollTo(1, list.Count - 1);
            });
        }
    }
}
