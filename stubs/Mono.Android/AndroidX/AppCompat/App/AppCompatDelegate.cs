// Stand-in of AndroidX.AppCompat.App.AppCompatDelegate: the app-wide night (dark) mode.
namespace AndroidX.AppCompat.App
{
    public static class AppCompatDelegate
    {
        public const int ModeNightNo = 1;
        public const int ModeNightYes = 2;

        public static int DefaultNightMode { get; set; } = ModeNightNo;
    }
}
