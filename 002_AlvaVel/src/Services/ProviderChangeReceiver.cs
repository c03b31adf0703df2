using Android.App;
using Android.Content;
using Android.Locations;
using AlvaVel.Common;
using AlvaVel.Helpers;

namespace AlvaVel.Services
{
    /// <summary>
    /// Prüft alle 30 s (AlarmManager, von StartReceiver und MainActivity gestellt) und bei
    /// PROVIDERS_CHANGED, ob ein Standortanbieter (GPS oder Netz) eingeschaltet ist. Wird
    /// der Standort wieder eingeschaltet, startet er LocationUpdate2020 neu, damit der Dienst seine
    /// Standortanfrage erneuert; LCS "0" oder AllowFineLocation "0" schalten das ab.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    [IntentFilter(new[] { LocationManager.ProvidersChangedAction })]
    public class ProviderChangeReceiver : BroadcastReceiver
    {
        // Zustand bei der letzten Prüfung; null bis zur ersten.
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
