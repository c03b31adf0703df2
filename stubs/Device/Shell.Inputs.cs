// The start's input commands: what reaches the phone from outside (a fix, an SMS, a push) and its
// display and keyguard, and the permissions the person gives.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace StandIn.Device
{
    public partial class Shell
    {
        [Command("location LAT LON [ALT]")]
        void Location(string[] args)
        {
            Need(args, 2, 3);
            var v = args.Select(a => double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : throw new UsageException()).ToArray();
            Phone.Location(v[0], v[1], v.Length > 2 ? v[2] : 0);
            Phone.Settle();
        }

        [Command("sms FROM TEXT")]
        void Sms(string[] args)
        {
            Need(args, 2, int.MaxValue);
            Phone.ReceiveSms(args[0], string.Join(" ", args.Skip(1)));
            Phone.Settle();
        }

        [Command("push KEY=VALUE ...")]
        void Push(string[] args)
        {
            Need(args, 1, int.MaxValue);
            var data = new Dictionary<string, string>();
            string key = null;
            foreach (var word in args)
            {
                int eq = word.IndexOf('=');
                if (eq > 0)
                    data[key = word.Substring(0, eq)] = word.Substring(eq + 1);
                else if (key != null)
                    data[key] += " " + word; // a value with spaces
                else
                    throw new UsageException();
            }
            Phone.Push(data);
            Phone.Settle();
        }

        /// <summary>A code held in front of the camera: the app's next barcode scan reads it.</summary>
        [Command("barcode TEXT")]
        void Barcode(string[] args)
        {
            Need(args, 1, int.MaxValue);
            lock (Phone.BarcodesToScan)
                Phone.BarcodesToScan.Enqueue(string.Join(" ", args));
        }

        [Command("screen on|off")]
        void Screen(string[] args)
        {
            Need(args, 1);
            Phone.Screen(OnOff(args[0]));
            Phone.Settle();
        }

        [Command("lock on|off")]
        void Lock(string[] args)
        {
            Need(args, 1);
            Phone.Lock(OnOff(args[0]));
            Phone.Settle();
        }

        /// <summary>The person grants or denies one of the app's permissions (e.g. ACCESS_FINE_LOCATION).</summary>
        [Command("permission NAME grant|deny")]
        void Permission(string[] args)
        {
            Need(args, 2);
            string name = args[0].Contains('.') ? args[0] : "android.permission." + args[0];
            if (args[1] == "deny")
                Phone.Denied.Add(name);
            else if (args[1] == "grant")
                Phone.Denied.Remove(name);
            else
                throw new UsageException();
        }
    }
}
