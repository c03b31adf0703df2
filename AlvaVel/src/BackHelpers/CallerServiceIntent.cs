using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace AlvaVel.BackHelpers
{
    /// <summary>
    /// Places the emergency call whose number comes in the extra "CallNumber". From Android 10 on
    /// an app in the background may not open the dialer itself, so GattClientObserver,
    /// SensorService and FlicV1 start this service (directly and through the full-screen
    /// notification) and the service places the call.
    /// </summary>
    [Service(Name = "eu.telrivio.AlvaVel.CallerServiceIntent", Exported = false)]
    public class CallerServiceIntent : IntentService
    {
        static readonly string Tag = typeof(CallerServiceIntent) + ": ";
        public const string REQUEST_CODE = "request_code";

        protected override async void OnHandleIntent(Intent intent)
        {
            if (intent == null)
            {
                return;
            }

            string number = intent.GetStringExtra("CallNumber");
            // As in the alarm flows: a number needs at least two characters.
            if (number == null || number.Trim().Length < 2)
            {
                return;
            }
            number = number.Trim();

            var _Azure = new BW0AzureServices();
            try
            {
                Intent callIntent = new Intent(Intent.ActionCall);
                callIntent.SetData(Android.Net.Uri.Parse("tel:" + number));
                callIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                StartActivity(callIntent);

                await _Azure.CreateServiceBusMSG("CallerServiceIntent: Notruf wird gewählt (Code " + intent.GetIntExtra(REQUEST_CODE, 0).ToString() + ")", "debug");
            }
            catch (Exception ex)
            {
                // ACTION_CALL needs the CALL_PHONE permission.
                Android.Util.Log.Info(Tag, ex.Message);
                await _Azure.CreateServiceBusMSG("CallerServiceIntent: FEHLER beim Wählen: " + ex.Message, "debug");
            }
        }
    }
}
