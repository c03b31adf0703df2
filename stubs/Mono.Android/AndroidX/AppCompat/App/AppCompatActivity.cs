// Stand-in of AndroidX.AppCompat.App.AppCompatActivity and its ActionBar: the support action bar
// set from a Toolbar keeps title and home-button settings.
using Android.Graphics.Drawables;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { Toolbar = toolbar; }

        internal AndroidX.AppCompat.Widget.Toolbar Toolbar { get; }

        public string Title { get => Toolbar.Title; set => Toolbar.Title = value; }
        public string Subtitle { get; set; }
        public bool IsShowing { get; private set; } = true;
        public bool DisplayHomeAsUpEnabled { get; private set; }
        public bool HomeButtonEnabled { get; private set; }
        public bool DisplayShowTitleEnabled { get; private set; } = true;
        public int HomeAsUpIndicator { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { DisplayHomeAsUpEnabled = showHomeAsUp; }
        public void SetHomeButtonEnabled(bool enabled) { HomeButtonEnabled = enabled; }
        public void SetDisplayShowTitleEnabled(bool showTitle) { DisplayShowTitleEnabled = showTitle; }
        public void SetHomeAsUpIndicator(int resId) { HomeAsUpIndicator = resId; }
        public void SetHomeAsUpIndicator(Drawable indicator) { }
        public void Hide() { IsShowing = false; }
        public void Show() { IsShowing = true; }
    }
}
