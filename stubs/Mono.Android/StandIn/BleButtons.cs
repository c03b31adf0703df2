// Stand-in phone: Bluetooth LE panic buttons near it, with the GATT services of the real ones: a
// V.ALRT (its vendor service fffffff0 with the detection config, acknowledge and detection
// characteristics, the simple service fff0 with the app verification characteristic) or an iTAG
// (service ffe0, key characteristic ffe1), each with the battery service 180F.
namespace StandIn
{
    public static partial class Phone
    {
        const string BatteryService = "0000180f-0000-1000-8000-00805f9b34fb", BatteryLevel = "00002a19-0000-1000-8000-00805f9b34fb";
        const string ValrtService = "fffffff0-00f7-4000-b000-000000000000", ValrtKey = "fffffff4-00f7-4000-b000-000000000000";
        const string ITagService = "0000ffe0-0000-1000-8000-00805f9b34fb", ITagKey = "0000ffe1-0000-1000-8000-00805f9b34fb";

        /// <summary>A panic button comes near the phone: a V.ALRT when the name holds "V.ALRT", else an iTAG; its battery full. Returns its address.</summary>
        public static string BleButton(string name)
        {
            string address = "02:00:00:00:B1:" + (BleDevices.Count + 1).ToString("X2");
            BleDevice(name, address);
            BleGone(address); // out of range until its services are set
            if (name.Contains("V.ALRT"))
            {
                BleService(address, ValrtService, "fffffff2-00f7-4000-b000-000000000000", "fffffff3-00f7-4000-b000-000000000000", ValrtKey);
                BleService(address, "0000fff0-0000-1000-8000-00805f9b34fb", "0000fff5-0000-1000-8000-00805f9b34fb");
            }
            else
                BleService(address, ITagService, ITagKey);
            BleService(address, BatteryService, BatteryLevel);
            BleBattery(address, 100);
            BleDevice(name, address);
            return address;
        }

        /// <summary>The button sends code on its key characteristic: 1 a press (a V.ALRT also 0 the release, 3, 4, 5).</summary>
        public static void BlePress(string address, byte code = 1)
        {
            if (FindBle(address).Name.Contains("V.ALRT"))
                BleNotify(address, ValrtService, ValrtKey, code);
            else
                BleNotify(address, ITagService, ITagKey, code);
        }

        /// <summary>The button's battery level, in percent, as a read answers it.</summary>
        public static void BleBattery(string address, byte percent) => BleNotify(address, BatteryService, BatteryLevel, percent);
    }
}
