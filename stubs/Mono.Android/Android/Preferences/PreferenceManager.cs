// Stand-in of Android.Preferences.PreferenceManager: the app's default shared preferences.
using Android.Content;

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            return context.GetSharedPreferences("default_preferences", FileCreationMode.Private);
        }
    }
}
