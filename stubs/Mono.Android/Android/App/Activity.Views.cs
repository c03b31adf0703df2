// Stand-in of Android.App.Activity's view side: content view, FindViewById over the activity's
// views, options menu, window, layout inflater, action bar, back key.
using System.Collections.Generic;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public partial class Activity
    {
        readonly Dictionary<int, View> viewsById = new Dictionary<int, View>();
        FrameLayout content;
        Window window;
        StandIn.Menu optionsMenu;

        /// <summary>The root of the activity's views (what SetContentView put on the screen).</summary>
        public FrameLayout ContentRoot => content ??= new FrameLayout(this) { Id = 16908290 };

        public Window Window => window ??= new Window { DecorView = ContentRoot };
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public ActionBar ActionBar { get; } = new ActionBar();

        public void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));

        public virtual void SetContentView(View view)
        {
            ContentRoot.RemoveAllViews();
            ContentRoot.AddView(view);
        }

        public View FindViewById(int id)
        {
            if (viewsById.TryGetValue(id, out var v))
                return v;
            return content?.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>The options menu, made by the activity's OnCreateOptionsMenu on first use.</summary>
        internal StandIn.Menu OptionsMenu
        {
            get
            {
                if (optionsMenu == null)
                {
                    optionsMenu = new StandIn.Menu();
                    OnCreateOptionsMenu(optionsMenu);
                }
                return optionsMenu;
            }
        }

        /// <summary>The phone selecting an options menu item (or the home/up button, Android.Resource.Id.Home).</summary>
        internal bool SelectOptionsItem(int id)
        {
            var item = OptionsMenu.FindItem(id) ?? new StandIn.MenuItem(0, id, "");
            return OnOptionsItemSelected(item);
        }

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                OnBackPressed();
                return true;
            }
            return false;
        }

        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e) => false;

        public virtual void OnDetachedFromWindow() { }
        public virtual void OnAttachedToWindow() { }
        public virtual void OnActionModeStarted(ActionMode mode) { }
        public IWindowManager WindowManager { get; } = new WindowManager();

        /// <summary>The phone's back key.</summary>
        internal void PressBack()
        {
            if (StandIn.Phone.Dialog is Dialog d && d.IsShowing && d.Cancelable)
            {
                d.Cancel();
                return;
            }
            OnKeyDown(Keycode.Back, new KeyEvent(KeyEventActions.Down, Keycode.Back));
            OnKeyUp(Keycode.Back, new KeyEvent(KeyEventActions.Up, Keycode.Back));
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        public bool HomeButtonEnabled { get; private set; }

        public void SetHomeButtonEnabled(bool enabled) { HomeButtonEnabled = enabled; }
    }
}
