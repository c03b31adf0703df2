// Stand-in phone: an exception the app leaves unhandled on the main thread reaches the app's own
// AppDomain.UnhandledException handlers, as Xamarin.Android raises them before the app dies (the
// stand-in phone runs on and logs it).
using System;
using System.Reflection;

namespace StandIn
{
    public static partial class Phone
    {
        internal static void Crashed(Exception e)
        {
            var handlers = (UnhandledExceptionEventHandler)typeof(AppContext).GetField("UnhandledException", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
            foreach (UnhandledExceptionEventHandler handler in handlers?.GetInvocationList() ?? Array.Empty<Delegate>())
                if (handler.Method.DeclaringType?.Assembly == Android.Content.Res.ResourceTable.AppAssembly)
                    handler(AppDomain.CurrentDomain, new UnhandledExceptionEventArgs(e, true));
        }
    }
}
