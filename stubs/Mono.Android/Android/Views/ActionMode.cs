// Stand-in of Android.Views.ActionMode (contextual action bar) and ContextThemeWrapper.
using Android.Content;

namespace Android.Views
{
    public abstract class ActionMode : Java.Lang.Object
    {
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
