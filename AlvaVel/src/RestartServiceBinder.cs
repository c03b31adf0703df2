/*
 * Broadcast receiver for the geofence restart action that only posts a debug message and starts no
 * service.
 */
using Android.Content;

namespace AlvaVel
{
    [BroadcastReceiverAttribute(Enabled = true, Exported = true, Name = "eu.telrivio.AlvaVel.RestartServiceBinder")]
    [Android.App.IntentFilter(new[] { "eu.telrivio.AlvaVel.RestartGeofenceService" })]
    public class RestartServiceBinder : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            BW3AzureServices azureServices = new BW3AzureServices();
            // Not awaited; the debug gate in CreateServiceBusMSG decides whether anything is sent.
            azureServices.CreateServiceBusMSG("BroadcastReceiver RestartGeofenceService initiiert", "debug");
        }
    }
}
