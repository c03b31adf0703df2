// Stand-in of AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout: the phone's pull sets Refreshing and raises Refresh.
using System;
using Android.Content;
using Android.Views;

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context) { }

        public bool Refreshing { get; set; }

        public event EventHandler Refresh;

        public void SetColorSchemeResources(params int[] colorResIds) { }

        /// <summary>The phone's pull-to-refresh gesture.</summary>
        internal void Pull()
        {
            if (!Enabled)
                return;
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }
}
