// Stand-in of Android.App.Application: the process's application context.
using Android.Content;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static readonly Context context = new Application();

        public static Context Context => context;
    }
}
