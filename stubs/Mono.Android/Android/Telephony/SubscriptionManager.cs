// Stand-in of Android.Telephony.SubscriptionManager and SubscriptionInfo: each SIM slot that is
// ready (StandIn.Phone's SIM state) has an active subscription, whose id is its slot index + 1,
// as a phone numbers the SIMs it has seen.
namespace Android.Telephony
{
    public class SubscriptionInfo : Java.Lang.Object
    {
        internal SubscriptionInfo(int subscriptionId)
        {
            SubscriptionId = subscriptionId;
        }

        public int SubscriptionId { get; }
    }

    public class SubscriptionManager : Java.Lang.Object
    {
        public static SubscriptionManager From(Android.Content.Context context) => new SubscriptionManager();

        public SubscriptionInfo GetActiveSubscriptionInfoForSimSlotIndex(int slotIndex)
        {
            lock (TelephonyManager.Sims)
                return TelephonyManager.Sims.TryGetValue(slotIndex, out var state) && state == SimState.Ready ? new SubscriptionInfo(slotIndex + 1) : null;
        }
    }
}
