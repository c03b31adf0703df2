using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Common.Apis;
using AlvaVel.Helpers;
using SmsRetApi.Models;

namespace AlvaVel
{
    /// <summary>
    /// Empfänger der SMS-Retriever-API (SMS_RETRIEVED, von MainActivity registriert). Eine
    /// erkannte Nachricht wird als Events.SmsRecieved über Utilitys.Notify weitergegeben; eine
    /// abgelaufene Wartezeit bleibt ohne Folgen.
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
