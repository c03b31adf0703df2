// Stand-in of Android.Views.View: keeps id, visibility, enabled and layout values;
// Click/LongClick/Touch fire when the phone (or the code) performs them.
using System;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public virtual int Id { get; set; } = NoId;
        public ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Selected { get; set; }
        public IViewParent Parent { get; internal set; }
        public Color BackgroundColor { get; private set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public ScrollbarStyles ScrollBarStyle { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public bool ScrollbarFadingEnabled { get; set; } = true;
        public bool ForceDarkAllowed { get; set; } = true;
        public int Width { get; set; }
        public int Height { get; set; }
        public View RootView { get { View v = this; while (v.Parent is View p) v = p; return v; } }
        public virtual bool IsShown => Visibility == ViewStates.Visible && (Parent is not View p || p.IsShown);

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<KeyEventArgs> KeyPress;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<ScrollChangeEventArgs> ScrollChange;

        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<View, View> focused = new();

        public bool HasFocus => focused.TryGetValue(RootView, out var view) && view == this;

        /// <summary>A finger in a text field gives it the focus, which the field before it in the same window loses.</summary>
        internal void TakeFocus()
        {
            focused.TryGetValue(RootView, out var old);
            if (old == this)
                return;
            focused.AddOrUpdate(RootView, this);
            old?.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
        }

        public virtual bool PerformClick()
        {
            if (!Enabled)
                return false;
            OnClicked();
            bool handled = Click != null;
            Click?.Invoke(this, EventArgs.Empty);
            return handled;
        }

        internal virtual void OnClicked() { }

        public virtual bool PerformLongClick()
        {
            if (!Enabled || LongClick == null)
                return false;
            var e = new LongClickEventArgs(true);
            LongClick(this, e);
            return e.Handled;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Touch == null)
                return false;
            var args = new TouchEventArgs(true, e);
            Touch(this, args);
            return args.Handled;
        }

        public void SetBackgroundColor(Color color) { BackgroundColor = color; }
        public void SetLeftTopRightBottom(int left, int top, int right, int bottom) { Width = right - left; Height = bottom - top; }
        public bool Post(Action action)
        {
            if (StandIn.UiResources.PostToMainThread != null)
                StandIn.UiResources.PostToMainThread(action);
            else
                action();
            return true;
        }

        public virtual View FindViewById(int id) => id == Id ? this : null;

        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class KeyEventArgs : EventArgs
        {
            public Keycode KeyCode { get; }
            /// <summary>True unless the handler says otherwise, as in Xamarin.Android.</summary>
            public bool Handled { get; set; } = true;
        }

        public class ScrollChangeEventArgs : EventArgs
        {
            public int ScrollY { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }
    }

    public interface IViewParent
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public enum ScrollbarStyles
    {
        OutsideOverlay = 33554432,
    }
}
