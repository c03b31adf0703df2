/*
 * Broadcast receiver that restarts SensorService when its action arrives and logs the event
 * through the debug queue.
 */
using Android.Content;
using AlvaVel.BackHelpers;

namespace AlvaVel
{
    /// <summary>
    /// Exported with an intent filter on this action, so other apps can also send the broadcast
    /// that triggers it.
    /// </summary>
    [BroadcastReceiverAttribute(Enabled = true, Exported = true, Name = "eu.telrivio.AlvaVel.RestartSensorService")]
    [Android.App.IntentFilter(new[] { "eu.telrivio.AlvaVel.RestartSensorService" })]
    public class RestartSensorService : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            BW3AzureServices azureServices1 = new BW3AzureServices();
            Intent intent1 = new Intent(Android.App.Application.Context, typeof (SensorService));
            Android.App.Application.Context.StartService(intent1);
            // The returned task is not awaited, so OnReceive returns while the message is still
            // being sent; it only goes out when the debug settings allow it.
            azureServices1.CreateServiceBusMSG("BroadcastReceiver RestartSensorService initiiert", "debug");
        }
    }
}
