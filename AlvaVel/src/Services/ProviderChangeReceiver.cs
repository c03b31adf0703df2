using Android.App;
using Android.Content;
using Android.Locations;
using AlvaVel.Common;
using AlvaVel.Helpers;

namespace AlvaVel.Services
{
    /// <summary>
    /// Checks every 30 s (AlarmManager, set by StartReceiver and MainActivity) and on
    /// PROVIDERS_CHANGED whether a location provider (GPS or network) is on. When
    /// location is switched on again, it restarts LocationUpdate2020 so that the service renews its
    /// location request; LCS "0" or AllowFineLocation "0" switch this off.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    [IntentFilter(new[] { LocationManager.ProvidersChangedAction })]
    public class ProviderChangeReceiver : BroadcastReceiver
    {
        // State at the last check; null until the first.
        private static bool? lastEnabled;

        public override async void OnReceive(Context context, Intent intent)
        {
            LocationManager LocMgr = (LocationManager)context.GetSystemService(Context.LocationService);
            bool enabled = LocMgr.IsProviderEnabled(LocationManager.GpsProvider) || LocMgr.IsProviderEnabled(LocationManager.NetworkProvider);
            bool switchedOn = lastEnabled == false && enabled;
            lastEnabled = enabled;
            if (!switchedOn)
            {
                return;
            }

            utilitys _Utils = new utilitys();
            string LCS = await _Utils.Vretrieveset("LCS");
            string AllowFineLocation = await _Utils.Vretrieveset("AllowFineLocation");
            if ((LCS != null && LCS.Contains("0")) || (AllowFineLocation != null && AllowFineLocation.Contains("0")))
            {
                return;
            }
            Application.Context.StartForegroundService(new Intent(Application.Context, typeof(LocationUpdate2020)));
        }
    }
}
