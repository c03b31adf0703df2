// Stand-in of Android.Telephony.SmsMessage: an incoming SMS (sender, text, time). The phone puts
// the messages of an incoming SMS in the intent's extra "pdus" (StandIn.Phone.ReceiveSms).
using System.Linq;
using Android.Content;

namespace Android.Telephony
{
    public class SmsMessage : Java.Lang.Object
    {
        internal const string PdusExtra = "pdus";

        internal SmsMessage(string originatingAddress, string body, long timestampMillis)
        {
            OriginatingAddress = originatingAddress;
            MessageBody = body;
            TimestampMillis = timestampMillis;
        }

        public string OriginatingAddress { get; }

        public string MessageBody { get; }

        public long TimestampMillis { get; }

        internal static SmsMessage[] FromIntent(Intent intent)
        {
            if (intent?.Extras != null && intent.Extras.Values.TryGetValue(PdusExtra, out var pdus) && pdus is SmsMessage[] messages)
                return messages.ToArray();
            return new SmsMessage[0];
        }
    }
}
