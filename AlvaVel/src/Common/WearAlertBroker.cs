using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using AlvaVel.Helpers;

namespace AlvaVel.Common
{
    /// <summary>
    /// Behind the "stop" action of the alarm countdown notification (phone and wearable):
    /// AlertWaiter, GattClientObserver, SensorService and FlicV1 put REQUEST_CODE and may carry a
    /// RemoteInput reply under EXTRA_ACTION_REPLY. The stop is the same as the cancel button of
    /// AlertWaiter: StoppResult becomes "1", which the countdown loops read. With SaveGuard on, the
    /// reply must be the stored UserPin, as in AlertWaiter's PIN dialog.
    /// </summary>
    [Service(Name = "eu.telrivio.AlvaVel.WearAlertBroker", Exported = false)]
    public class WearAlertBroker : IntentService
    {
        static readonly string Tag = typeof(WearAlertBroker) + ": ";
        public const string REQUEST_CODE = "request_code";
        public const string EXTRA_ACTION_REPLY = "extra_action_reply";

        protected override async void OnHandleIntent(Intent intent)
        {
            utilitys prog = new utilitys();
            var _Azure = new BW0AzureServices();

            int requestCode = 0;
            string reply = null;
            if (intent != null)
            {
                requestCode = intent.GetIntExtra(REQUEST_CODE, 0);
                try
                {
                    Bundle remoteInput = RemoteInput.GetResultsFromIntent(intent);
                    if (remoteInput != null)
                    {
                        reply = remoteInput.GetCharSequence(EXTRA_ACTION_REPLY);
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Info(Tag, ex.Message);
                }
            }

            bool SaveGuard = false;
            var MBComment = await prog.Vretrieveset("SaveGuard");
            if (MBComment != null) { if (MBComment.Contains("1")) { SaveGuard = true; } }

            bool authenticated = true;
            if (SaveGuard)
            {
                // Same rule as in AlertWaiter: the PIN must be longer than four characters
                // and match exactly.
                authenticated = false;
                var UserPin = "";
                var JLog = await prog.Vretrieveset("UserPin"); if (JLog != null) { UserPin = JLog; }
                if (UserPin.Length > 4 && reply != null && reply.Trim() == UserPin)
                {
                    authenticated = true;
                }
            }

            if (!authenticated)
            {
                await _Azure.CreateServiceBusMSG("WearAlertBroker: Stopp ohne gültige PIN abgelehnt (Code " + requestCode.ToString() + ")", "debug");
                return;
            }

            // Written until it reads back, as AlertWaiter does.
            int tries = 0;
            bool WriteRDY = false;
            do
            {
                await prog.Vsaveset("StoppResult", "1");
                await Task.Delay(100);
                var JLog = await prog.Vretrieveset("StoppResult");
                if (JLog != null) { if (JLog.Contains("1")) { WriteRDY = true; } }
                tries++;
            } while (WriteRDY == false && tries < 50);

            await _Azure.CreateServiceBusMSG("WearAlertBroker: Alarm gestoppt (Code " + requestCode.ToString() + ")", "debug");
        }
    }
}
