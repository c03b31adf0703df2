// The start's button commands: a Bluetooth LE panic button (V.ALRT or iTAG), a Flic 2 button and
// the Flic v1 button that the Flic app lends to the app, each near the phone, in a person's hand.
using System;
using System.Globalization;

namespace StandIn.Device
{
    public partial class Shell
    {
        string bleName, bleAddress, flicV1;
        int flicV1Count;

        /// <summary>find: a V.ALRT (a name with "V.ALRT") or iTAG button comes near; press: it sends N on its
        /// key characteristic (1 a press; a V.ALRT also 0 the release, 3, 4, 5); battery: its level;
        /// off/on: out of or back in range.</summary>
        [Command("ble find NAME|press [N]|battery PERCENT|off|on")]
        void Ble(string[] args)
        {
            Need(args, 1, 2);
            int n = args.Length == 2 && args[0] != "find" ? Number(args[1]) : 0;
            if (n < 0 || n > (args[0] == "battery" ? 100 : 255))
                throw new UsageException();
            if (args[0] != "find" && bleAddress == null)
                throw new InvalidOperationException("no BLE button found yet");
            if (args[0] == "find" && args.Length == 2)
                bleAddress = Phone.BleButton(bleName = args[1]);
            else if (args[0] == "press")
                Phone.BlePress(bleAddress, args.Length == 2 ? (byte)n : (byte)1);
            else if (args[0] == "battery" && args.Length == 2)
                Phone.BleBattery(bleAddress, (byte)n);
            else if (args[0] == "off" && args.Length == 1)
                Phone.BleGone(bleAddress);
            else if (args[0] == "on" && args.Length == 1)
                Phone.BleDevice(bleName, bleAddress);
            else
                throw new UsageException();
            Phone.Settle();
        }

        /// <summary>battery: its voltage, as the app's next read gets it (full: 3.0 V).</summary>
        [Command("flic2 find|connect|press MS|battery VOLTS|disconnect")]
        void Flic2(string[] args)
        {
            Need(args, 1, 2);
            if (args[0] == "press" && args.Length == 2 && Number(args[1]) >= 0)
                Phone.Flic2.Press(Number(args[1]));
            else if (args[0] == "battery" && args.Length == 2 && float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float volts) && volts >= 0)
                Phone.Flic2.Battery(volts);
            else if (args.Length == 2)
                throw new UsageException();
            else if (args[0] == "find")
                output.WriteLine("Flic 2 button " + Phone.Flic2.Find() + " near the phone");
            else if (args[0] == "connect")
                Phone.Flic2.Connect();
            else if (args[0] == "disconnect")
                Phone.Flic2.Disconnect();
            else
                throw new UsageException();
            Phone.Settle();
        }

        /// <summary>The Flic app's v1 button: add gives the phone one, which the grab screen lends to the app.</summary>
        [Command("flic add|press MS|remove")]
        void Flic(string[] args)
        {
            Need(args, 1, 2);
            if (args[0] == "add" && args.Length == 1)
                FlicApp.AddButton(flicV1 = "02:00:00:00:FA:" + (++flicV1Count).ToString("X2"));
            else if (flicV1 == null)
                throw new InvalidOperationException("no Flic v1 button added yet");
            else if (args[0] == "press" && args.Length == 2 && Number(args[1]) >= 0)
                FlicApp.Press(flicV1, Number(args[1]));
            else if (args[0] == "remove" && args.Length == 1)
                FlicApp.Remove(flicV1);
            else
                throw new UsageException();
            Phone.Settle();
        }
    }
}
