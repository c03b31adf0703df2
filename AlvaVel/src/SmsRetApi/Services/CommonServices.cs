/*
 * Asks DependencyService for an IListenToSmsRetriever and starts it; does nothing when none is
 * registered.
 */
using Plugin.CurrentActivity;
using Xamarin.Forms;

namespace SmsRetApi.Services
{
    public static class CommonServices
    {
        public static void ListenToSmsRetriever()
        {
                DependencyService.Get<IListenToSmsRetriever>()?.ListenToSmsRetriever();

        }

    }
}
