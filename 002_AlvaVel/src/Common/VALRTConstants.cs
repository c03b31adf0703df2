using Java.Util;

namespace AlvaVel.Common
{
    /// <summary>
    /// GATT-Dienste, Merkmale und Befehlswerte der Notruftaster (V.ALRT, iTAG). Der Hersteller-
    /// dienst fffffff0 trägt Auslöse-Konfiguration (fffffff2), Quittung (fffffff3) und die
    /// Tastenmeldungen (fffffff4); die Batterie kommt aus dem Standard-Batteriedienst 180F.
    /// </summary>
    public static class VALRTConstants
    {
        public static readonly UUID VSN_GATT_SERVICE = UUID.FromString("fffffff0-00f7-4000-b000-000000000000");
        // Derselbe Herstellerdienst unter dem Namen, den die Tastenauswertung verwendet.
        public static readonly UUID CYNOTOR_GATT_SERVICE = VSN_GATT_SERVICE;
        public static readonly UUID CHAR_DETECTION_CONFIG = UUID.FromString("fffffff2-00f7-4000-b000-000000000000");
        public static readonly UUID ACK_DETECT = UUID.FromString("fffffff3-00f7-4000-b000-000000000000");
        public static readonly UUID CHAR_DETECTION_NOTIFY = UUID.FromString("fffffff4-00f7-4000-b000-000000000000");

        // Einfacher Dienst mit dem Merkmal, über das die App sich am Taster ausweist und einen
        // laufenden Gerätealarm zurücksetzt.
        public static readonly UUID SERVICE_CYNOTOR_SIMPLE_SERVICE = UUID.FromString("0000fff0-0000-1000-8000-00805f9b34fb");
        public static readonly UUID CHAR_APP_VERIFICATION = UUID.FromString("0000fff5-0000-1000-8000-00805f9b34fb");

        public static readonly UUID SERVICE_BATTERY_LEVEL = UUID.FromString("0000180f-0000-1000-8000-00805f9b34fb");
        public static readonly UUID CHAR_BATTERY_LEVEL = UUID.FromString("00002a19-0000-1000-8000-00805f9b34fb");
        public static readonly UUID CLIENT_CHARACTERISTIC_CONFIG = UUID.FromString("00002902-0000-1000-8000-00805f9b34fb");

        // Quittung einer Tastenmeldung, Abbruch des Alarmzustands im Taster, Zurücksetzen.
        public static readonly byte[] RECEIVED_ACK = { 0x01 };
        public static readonly byte[] CANCEL_ACK = { 0x02 };
        public static readonly byte[] RESET_TURN_OFF_VALUE = { 0x00 };
    }
}
