// Stand-in of Android.Provider.Telephony: the incoming-SMS broadcast and reading its messages.
using Android.Content;
using Android.Telephony;

namespace Android.Provider
{
    public static class Telephony
    {
        public static class Sms
        {
            public static class Intents
            {
                public const string SmsReceivedAction = "android.provider.Telephony.SMS_RECEIVED";

                /// <summary>The messages an SMS_RECEIVED intent carries (extra "pdus"), or an empty array.</summary>
                public static SmsMessage[] GetMessagesFromIntent(Intent intent)
                {
                    return SmsMessage.FromIntent(intent);
                }
            }
        }
    }
}
