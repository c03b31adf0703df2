// The start's view of the phone's recorded outputs: each call to New gives what was added to
// them since the last call (SMS, calls and other activities outside the app, notifications,
// toasts, speech, sounds, vibration, web pages, services, broadcasts, push hub registrations with
// their tags and push topics, the stand-in internet).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;

namespace StandIn.Device
{
    sealed class Outputs
    {
        readonly Dictionary<string, int> seen = new Dictionary<string, int>();

        static IEnumerable<(string Label, Func<IList<string>> Items)> Sources => new (string, Func<IList<string>>)[]
        {
            ("sms", () => Snapshot(Phone.SmsSent, s => s.Number + " (SIM " + s.SubscriptionId + "): " + s.Text)),
            ("outside app", () => Snapshot(Phone.ExternalActivities, Describe)),
            ("notification", () => Snapshot(Phone.Notifications, n => "#" + n.Id + " " + n + (n.Actions.Any() ? " actions: " + string.Join(", ", n.Actions) : ""))),
            ("toast", () => Snapshot(Phone.Toasts, t => t)),
            ("speech", () => Snapshot(Phone.Spoken, s => s.Text)),
            ("sound", () => Snapshot(Phone.SoundsPlayed, s => s.Source)),
            ("vibration", () => Snapshot(Phone.Vibrations, v => v + " ms")),
            ("web page", () => Snapshot(Phone.WebPages, p => p.Length > 160 ? p.Substring(0, 160) + "..." : p)),
            ("service", () => Snapshot(Phone.ServiceCalls, c => c.What + " " + Describe(c.Intent))),
            ("broadcast", () => Snapshot(Phone.Broadcasts, Describe)),
            ("hub registration", () => Snapshot(Phone.HubRegistrations, r => r.ToString())),
            ("push topic", () => Snapshot(Phone.PushTopics, t => t)),
            ("ble write", () => Snapshot(Phone.BleWrites, w => w.Address + " " + (w.Descriptor ?? w.Characteristic) + ": " + BitConverter.ToString(w.Value ?? new byte[0]))),
            ("internet", () => Phone.Internet.Requests.Select(r => r.Status + " " + r.Method + " " + r.Uri).ToList()),
            ("bus message", () => Phone.Internet.Messages.Select(m => m.Host + m.PathAndQuery + ": " + m.Text).ToList()),
        };

        static IList<string> Snapshot<T>(List<T> list, Func<T, string> text)
        {
            lock (list)
                return list.Select(text).ToList();
        }

        static string Describe(Intent i) =>
            (i.ComponentType?.Name ?? i.Action) + (i.Data != null ? " " + i.Data : "")
            + (i.GetParcelableExtra("android.intent.extra.INTENT") is Intent target ? " -> " + Describe(target) : "")
            + (i.GetStringExtra(Intent.ExtraText) is string text ? " \"" + text + "\"" : "");

        public string New()
        {
            var sb = new StringBuilder();
            foreach (var (label, items) in Sources)
            {
                var all = items();
                seen.TryGetValue(label, out int count);
                foreach (var item in all.Skip(count))
                    sb.AppendLine("> " + label + ": " + item);
                seen[label] = all.Count;
            }
            return sb.ToString();
        }
    }
}
