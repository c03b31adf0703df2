using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Common.Apis;
using AlvaVel.Helpers;
using SmsRetApi.Models;

namespace AlvaVel
{
    /// <summary>
    /// Receiver of the SMS Retriever API (SMS_RETRIEVED, registered by MainActivity). A
    /// recognised message is passed on as Events.SmsRecieved through Utilitys.Notify; an
    /// expired wait has no effect.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = true)]
    public class SmsReceivers : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.Action != SmsRetriever.SmsRetrievedAction || intent.Extras == null)
            {
                return;
            }

            var status = (Statuses)intent.Extras.Get(SmsRetriever.ExtraStatus);
            if (status != null && status.StatusCode == CommonStatusCodes.Success)
            {
                string message = intent.Extras.GetString(SmsRetriever.ExtraSmsMessage);
                Utilitys.Notify(Events.SmsRecieved, message);
            }
        }
    }
}
