// Stand-in of Xamarin.Essentials.Browser: each page the app opens in the browser is recorded
// (StandIn.Phone.BrowserOpened); nothing is shown.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        External = 1,
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            lock (StandIn.Phone.BrowserOpened)
                StandIn.Phone.BrowserOpened.Add(uri);
            return Task.CompletedTask;
        }
    }
}
