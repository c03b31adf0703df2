// Stand-in phone: the open dialog, and answering it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    public static partial class Phone
    {
        /// <summary>The dialogs shown and not yet closed, the top one last.</summary>
        public static readonly List<Android.App.Dialog> Dialogs = new List<Android.App.Dialog>();

        /// <summary>The dialog on the screen: the last one shown and not yet closed whose window is
        /// the top activity's (one of an activity underneath stays behind it); null when none.</summary>
        public static Android.App.Dialog Dialog
        {
            get
            {
                var top = Top;
                lock (Dialogs) return Dialogs.LastOrDefault(d => d.Context is not Android.App.Activity a || a == top);
            }
        }

        /// <summary>The texts of the dialog's buttons, and of its items.</summary>
        public static IEnumerable<string> DialogButtons(Android.App.Dialog d) => d.Buttons.Select(b => b.Text);
        public static IEnumerable<string> DialogItems(Android.App.Dialog d) => d.Items ?? new string[0];

        internal static void DialogShown(Android.App.Dialog d, bool showing)
        {
            lock (Dialogs)
            {
                Dialogs.Remove(d);
                if (showing)
                    Dialogs.Add(d);
            }
        }

        /// <summary>Answers the open dialog: a button ("positive", "negative", "neutral" or its text),
        /// an item (its text or index) or "back". Throws when no dialog is open or it has no such answer.</summary>
        public static void AnswerDialog(string answer)
        {
            var d = Dialog ?? throw new InvalidOperationException("No dialog is open.");
            if (!d.Answer(answer))
                throw new ArgumentException("The open dialog has no answer '" + answer + "'.");
        }
    }
}
