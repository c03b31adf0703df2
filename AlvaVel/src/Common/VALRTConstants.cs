using Java.Util;

namespace AlvaVel.Common
{
    /// <summary>
    /// GATT services, characteristics and command values of the emergency buttons (V.ALRT, iTAG). The vendor
    /// service fffffff0 carries the trigger configuration (fffffff2), acknowledgement (fffffff3) and the
    /// button notifications (fffffff4); the battery comes from the standard battery service 180F.
    /// </summary>
    public static class VALRTConstants
    {
        public static readonly UUID VSN_GATT_SERVICE = UUID.FromString("fffffff0-00f7-4000-b000-000000000000");
        // The same vendor service under the name that the button evaluation uses.
        public static readonly UUID CYNOTOR_GATT_SERVICE = VSN_GATT_SERVICE;
        public static readonly UUID CHAR_DETECTION_CONFIG = UUID.FromString("fffffff2-00f7-4000-b000-000000000000");
        public static readonly UUID ACK_DETECT = UUID.FromString("fffffff3-00f7-4000-b000-000000000000");
        public static readonly UUID CHAR_DETECTION_NOTIFY = UUID.FromString("fffffff4-00f7-4000-b000-000000000000");

        // Simple service with the characteristic through which the app identifies itself to the button and
        // resets a running device alarm.
        public static readonly UUID SERVICE_CYNOTOR_SIMPLE_SERVICE = UUID.FromString("0000fff0-0000-1000-8000-00805f9b34fb");
        public static readonly UUID CHAR_APP_VERIFICATION = UUID.FromString("0000fff5-0000-1000-8000-00805f9b34fb");

        public static readonly UUID SERVICE_BATTERY_LEVEL = UUID.FromString("0000180f-0000-1000-8000-00805f9b34fb");
        public static readonly UUID CHAR_BATTERY_LEVEL = UUID.FromString("00002a19-0000-1000-8000-00805f9b34fb");
        public static readonly UUID CLIENT_CHARACTERISTIC_CONFIG = UUID.FromString("00002902-0000-1000-8000-00805f9b34fb");

        // Acknowledgement of a button notification, cancelling the alarm state in the button, reset.
        public static readonly byte[] RECEIVED_ACK = { 0x01 };
        public static readonly byte[] CANCEL_ACK = { 0x02 };
        public static readonly byte[] RESET_TURN_OFF_VALUE = { 0x00 };
    }
}
