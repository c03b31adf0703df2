// Stand-in of Android.Widget.AdapterView, AbsListView, ListView, GridView, Spinner: they show an
// adapter's items; ItemClick/ItemSelected fire when the phone picks a row.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        protected AdapterView(Context context) : base(context) { }

        internal IAdapter RawAdapter { get; set; }

        public int Count => RawAdapter?.Count ?? 0;
        public int SelectedItemPosition { get; private set; } = InvalidPosition;

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        public long GetItemIdAtPosition(int position) => RawAdapter?.GetItemId(position) ?? long.MinValue;

        /// <summary>The row's view as the adapter builds it.</summary>
        internal View RowView(int position) => RawAdapter.GetView(position, null, this);

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
                return false;
            ItemClick(this, new ItemClickEventArgs(this, view ?? RowView(position), position, id));
            return true;
        }

        /// <summary>The phone tapping row position.</summary>
        internal void ClickItem(int position) => PerformItemClick(null, position, GetItemIdAtPosition(position));

        public virtual void SetSelection(int position)
        {
            if (position < 0 || position >= Count)
            {
                if (SelectedItemPosition != InvalidPosition)
                {
                    SelectedItemPosition = InvalidPosition;
                    NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
                }
                return;
            }
            if (position == SelectedItemPosition)
                return;
            SelectedItemPosition = position;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, RowView(position), position, GetItemIdAtPosition(position)));
        }

        internal void AdapterChanged()
        {
            SelectedItemPosition = InvalidPosition;
            if (this is AbsSpinner && Count > 0)
            {
                // As on a phone, the first item is selected at once and reported after layout.
                var adapter = RawAdapter;
                SelectedItemPosition = 0;
                Post(() =>
                {
                    if (RawAdapter == adapter && SelectedItemPosition == 0)
                        ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, RowView(0), 0, GetItemIdAtPosition(0)));
                });
            }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; }
            public AdapterView Parent { get; }
        }
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context) : base(context) { }

        public IListAdapter Adapter
        {
            get => (IListAdapter)RawAdapter;
            set { RawAdapter = value; AdapterChanged(); }
        }

        public event EventHandler<ScrollEventArgs> Scroll;
        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

        /// <summary>The phone scrolling the list so that firstVisibleItem is on top.</summary>
        internal void ScrollTo(int firstVisibleItem, int visibleItemCount)
        {
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.TouchScroll));
            Scroll?.Invoke(this, new ScrollEventArgs(this, firstVisibleItem, visibleItemCount, Count));
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.Idle));
        }

        /// <summary>The phone's finger drags the list at its edge: touch scrolling, then idle, nothing moved.</summary>
        internal void Drag()
        {
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.TouchScroll));
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.Idle));
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            {
                View = view;
                FirstVisibleItem = firstVisibleItem;
                VisibleItemCount = visibleItemCount;
                TotalItemCount = totalItemCount;
            }

            public AbsListView View { get; }
            public int FirstVisibleItem { get; }
            public int VisibleItemCount { get; }
            public int TotalItemCount { get; }
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public ScrollStateChangedEventArgs(AbsListView view, ScrollState scrollState)
            {
                View = view;
                ScrollState = scrollState;
            }

            public AbsListView View { get; }
            public ScrollState ScrollState { get; }
        }
    }

    public enum ScrollState
    {
        Idle = 0,
        TouchScroll = 1,
        Fling = 2,
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
    }

    public abstract class AbsSpinner : AdapterView
    {
        protected AbsSpinner(Context context) : base(context) { }

        public ISpinnerAdapter Adapter
        {
            get => (ISpinnerAdapter)RawAdapter;
            set { RawAdapter = value; AdapterChanged(); }
        }
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { }
    }
}
