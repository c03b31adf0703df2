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

        /// <summary>The last dialog shown and not yet closed (null when none is open).</summary>
        public static Android.App.Dialog Dialog
        {
            get { lock (Dialogs) return Dialogs.LastOrDefault(); }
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
