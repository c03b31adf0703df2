// Stand-in of Android.Views.ActionMode (contextual action bar) and ContextThemeWrapper.
using Android.Content;

namespace Android.Views
{
    public abstract class ActionMode : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public abstract IMenu Menu { get; }
        public abstract void Finish();
    }

    /// <summary>A context that carries a theme over another context.</summary>
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper(Context baseContext, int themeResId)
        {
            BaseContext = baseContext;
            ThemeResId = themeResId;
        }

        public Context BaseContext { get; }
        public int ThemeResId { get; }
    }
}
