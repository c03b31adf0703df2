// Stand-in of Android.Telephony.SmsManager: every SMS the app sends is recorded on the phone
// (StandIn.Phone.SmsSent: number, text, subscription); nothing leaves the machine.
using System.Collections.Generic;

namespace Android.Telephony
{
    public class SmsManager : Java.Lang.Object
    {
        const int MaxSingle = 160;
        const int MaxPart = 153;

        SmsManager(int subscriptionId)
        {
            SubscriptionId = subscriptionId;
        }

        /// <summary>The default SIM's manager (subscription id -1 stands for "default").</summary>
        public static SmsManager Default => new SmsManager(-1);

        public static SmsManager GetSmsManagerForSubscriptionId(int subscriptionId) => new SmsManager(subscriptionId);

        public int SubscriptionId { get; }

        public IList<string> DivideMessage(string text)
        {
            var parts = new List<string>();
            if (text == null)
                return parts;
            if (text.Length <= MaxSingle)
            {
                parts.Add(text);
                return parts;
            }
            for (int i = 0; i < text.Length; i += MaxPart)
                parts.Add(text.Substring(i, System.Math.Min(MaxPart, text.Length - i)));
            return parts;
        }

        public void SendMultipartTextMessage(string destinationAddress, string scAddress, IList<string> parts, IList<Java.Lang.Object> sentIntents, IList<Java.Lang.Object> deliveryIntents)
        {
            if (string.IsNullOrEmpty(destinationAddress))
                throw new System.ArgumentException("Invalid destinationAddress");
            if (parts == null || parts.Count < 1)
                throw new System.ArgumentException("Invalid message body");
            StandIn.Phone.RecordSms(destinationAddress, string.Concat(parts), SubscriptionId);
        }
    }
}
