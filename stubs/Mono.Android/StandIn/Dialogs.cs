// Stand-in phone: the open dialog, and answering it.
using System;

namespace StandIn
{
    public static partial class Phone
    {
        /// <summary>The last dialog shown and not yet closed (null when none is open).</summary>
        public static Android.App.Dialog Dialog { get; internal set; }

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
