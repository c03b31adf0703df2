// The start's commands for the phone's background inputs: sensor events, broadcasts, the
// charger, boot, the quick-settings tile and the notifications in the shade.
using System;
using System.Globalization;
using System.Linq;
using Android.Content;

namespace StandIn.Device
{
    public partial class Shell
    {
        /// <summary>TIMES sensor events (x, y, z) to the listeners of the sensor type (accelerometer, magneticfield, gyroscope, stepcounter, ...).</summary>
        [Command("sensor TYPE X Y Z [TIMES]")]
        void Sensor(string[] args)
        {
            Need(args, 4, 5);
            if (!Enum.TryParse(args[0], true, out Android.Hardware.SensorType type) || !Enum.IsDefined(type))
                throw new UsageException();
            var values = args.Skip(1).Take(3).Select(a => float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : throw new UsageException()).ToArray();
            int times = args.Length > 4 ? Number(args[4]) : 1;
            for (int i = 0; i < times; i++)
            {
                Phone.Sensor(type, values);
                Phone.Settle(200);
            }
        }

        /// <summary>A broadcast with string extras; ACTION may also name one of the app's receivers (an explicit broadcast).</summary>
        [Command("broadcast ACTION [KEY=VALUE ...]")]
        void Broadcast(string[] args)
        {
            Need(args, 1, int.MaxValue);
            var intent = new Intent(args[0]);
            var receiver = typeof(AlvaVel.Resource).Assembly.GetTypes().FirstOrDefault(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && (t.Name == args[0] || t.FullName == args[0]));
            if (receiver != null)
                intent = new Intent(Android.App.Application.Context, receiver);
            foreach (var pair in args.Skip(1))
            {
                int eq = pair.IndexOf('=');
                if (eq < 1)
                    throw new UsageException();
                intent.PutExtra(pair.Substring(0, eq), pair.Substring(eq + 1));
            }
            Phone.SendBroadcast(intent);
            Phone.Settle();
        }

        [Command("power on|off")]
        void Power(string[] args)
        {
            Need(args, 1);
            Phone.Power(OnOff(args[0]));
            Phone.Settle();
        }

        /// <summary>BOOT_COMPLETED; prints what the app then has due on the phone's clock (see wait).</summary>
        [Command("boot")]
        void Boot(string[] args)
        {
            Need(args, 0);
            Phone.BootCompleted();
            Phone.Settle(2000);
            foreach (var due in Phone.Scheduled())
                output.WriteLine("> scheduled: " + due);
        }

        [Command("tile")]
        void Tile(string[] args)
        {
            Need(args, 0);
            Phone.TileClick();
            Phone.Settle();
        }

        /// <summary>Taps notification N in the shade, or its action (by number or title) with TEXT typed into its reply field.</summary>
        [Command("notification N [ACTION] [TEXT]")]
        void Notification(string[] args)
        {
            Need(args, 1, int.MaxValue);
            int id = Number(args[0]);
            Android.App.Notification n;
            lock (Phone.Notifications)
                if (!Phone.Shade.TryGetValue(id, out n))
                    throw new ArgumentException("no notification " + id + " in the shade");
            if (args.Length == 1)
                Phone.TapNotification(id);
            else if (int.TryParse(args[1], out int index) && index >= 0 && index < n.Actions.Count)
                Phone.ReplyNotification(id, n.Actions[index].Title, args.Length > 2 ? string.Join(" ", args.Skip(2)) : null);
            else
            {
                string rest = string.Join(" ", args.Skip(1));
                var action = n.Actions.Where(a => rest == a.Title || rest.StartsWith(a.Title + " ")).OrderByDescending(a => a.Title.Length).FirstOrDefault()
                    ?? throw new ArgumentException("actions: " + string.Join(", ", n.Actions));
                string text = rest.Substring(action.Title.Length).Trim();
                Phone.ReplyNotification(id, action.Title, text.Length > 0 ? text : null);
            }
            Phone.Settle();
        }
    }
}
