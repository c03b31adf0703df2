// Stand-in of AndroidX.AppCompat.App.AppCompatActivity and its ActionBar: the support action bar
// set from a Toolbar keeps its home-button and title-display settings.
namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            SupportActionBar = toolbar == null ? null : new ActionBar();
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar() { }

        public bool DisplayHomeAsUpEnabled { get; private set; }
        public bool HomeButtonEnabled { get; private set; }
        public bool DisplayShowTitleEnabled { get; private set; } = true;
        public int HomeAsUpIndicator { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { DisplayHomeAsUpEnabled = showHomeAsUp; }
        public void SetHomeButtonEnabled(bool enabled) { HomeButtonEnabled = enabled; }
        public void SetDisplayShowTitleEnabled(bool showTitle) { DisplayShowTitleEnabled = showTitle; }
        public void SetHomeAsUpIndicator(int resId) { HomeAsUpIndicator = resId; }
    }
}
