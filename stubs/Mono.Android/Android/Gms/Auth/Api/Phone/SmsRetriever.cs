// Stand-in of Android.Gms.Auth.Api.Phone.SmsRetriever: starting the retriever succeeds; the
// phone's incoming SMS reach the app through SMS_RECEIVED (StandIn.Phone.ReceiveSms).
using Android.Content;

namespace Android.Gms.Auth.Api.Phone
{
    public static class SmsRetriever
    {
        public const string SmsRetrievedAction = "com.google.android.gms.auth.api.phone.SMS_RETRIEVED";
        public const string ExtraSmsMessage = "com.google.android.gms.auth.api.phone.EXTRA_SMS_MESSAGE";
        public const string ExtraStatus = "com.google.android.gms.auth.api.phone.EXTRA_STATUS";

        public static SmsRetrieverClient GetClient(Context context) => new SmsRetrieverClient();
    }

    public class SmsRetrieverClient : Java.Lang.Object
    {
        public Android.Gms.Tasks.Task StartSmsRetriever()
        {
            StandIn.Phone.SmsRetrieverStarted++;
            return Android.Gms.Tasks.Task.FromResult(null);
        }
    }
}
