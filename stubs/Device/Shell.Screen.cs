// The start's screen commands: a person's hands on the phone, and the phone's own controls.
using System;
using System.Linq;

namespace StandIn.Device
{
    public partial class Shell
    {
        [Command("launch ACTIVITY")]
        void Launch(string[] args)
        {
            Need(args, 1);
            Phone.Launch(args[0]);
        }

        [Command("tap ID")]
        void Tap(string[] args)
        {
            Need(args, 1);
            Phone.Tap(args[0]);
        }

        [Command("longtap ID")]
        void LongTap(string[] args)
        {
            Need(args, 1);
            Phone.LongTap(args[0]);
        }

        [Command("type ID TEXT")] // \n in TEXT is the Enter key
        void Type(string[] args)
        {
            Need(args, 1, int.MaxValue);
            Phone.Type(args[0], string.Join(" ", args.Skip(1)).Replace("\\n", "\n"));
        }

        [Command("check ID on|off")]
        void Check(string[] args)
        {
            Need(args, 2);
            Phone.Check(args[0], OnOff(args[1]));
        }

        [Command("pick ID INDEX")]
        void Pick(string[] args)
        {
            Need(args, 2);
            Phone.Pick(args[0], Number(args[1]));
        }

        [Command("seek ID N")]
        void Seek(string[] args)
        {
            Need(args, 2);
            Phone.Seek(args[0], Number(args[1]));
        }

        [Command("menu ID")]
        void Menu(string[] args)
        {
            Need(args, 1);
            Phone.Menu(args[0]);
        }

        [Command("dialog BUTTON")]
        void Dialog(string[] args)
        {
            Need(args, 1, int.MaxValue);
            Phone.AnswerDialog(string.Join(" ", args));
            Phone.Settle();
        }

        [Command("credential ok|cancel")]
        void Credential(string[] args)
        {
            Need(args, 1);
            Phone.Credential(args[0] == "ok" ? true : args[0] == "cancel" ? false : throw new UsageException());
        }

        [Command("back")]
        void Back(string[] args)
        {
            Need(args, 0);
            Phone.Back();
        }

        [Command("serve FOLDER")]
        void Serve(string[] args)
        {
            Need(args, 1);
            if (!System.IO.Directory.Exists(args[0]))
                throw new ArgumentException("no folder " + args[0]);
            Phone.Serve(args[0]);
        }

        /// <summary>The phone's clock moves SECONDS at once (alarms and scheduled jobs fall due and run);
        /// the app's own timers and delays get the same in real time, up to a minute.</summary>
        [Command("wait SECONDS")]
        void Wait(string[] args)
        {
            Need(args, 1);
            int seconds = Number(args[0]);
            if (seconds < 0)
                throw new UsageException();
            Phone.Wait(TimeSpan.FromSeconds(seconds));
            Phone.Settle(Math.Min(seconds, 60) * 1000);
        }

        [Command("show")]
        void Show(string[] args) => Need(args, 0);

        [Command("log")]
        void Log(string[] args)
        {
            Need(args, 0);
            while (Phone.Logcat.TryDequeue(out var line))
                output.WriteLine(line);
        }

        [Command("quit")]
        void Quit(string[] args) => Need(args, 0);
    }
}
