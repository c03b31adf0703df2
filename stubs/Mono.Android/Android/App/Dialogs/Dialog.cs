// Stand-in of Android.App.Dialog: Show makes it the phone's open dialog (StandIn.Phone.Dialog);
// the phone answers it by a button or an item, which calls the app's handler and closes it.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal readonly List<(int Which, string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons = new List<(int, string, EventHandler<DialogClickEventArgs>)>();
        internal string[] Items;
        internal EventHandler<DialogClickEventArgs> ItemHandler;

        public Dialog(Context context) { Context = context; }
        public Dialog(Context context, int themeResId) : this(context) { }

        public bool RequestWindowFeature(int featureId) { Window.RequestFeature((WindowFeatures)featureId); return true; }

        public Context Context { get; }
        public string Title { get; private set; }
        public string Message { get; protected set; }
        internal void SetMessageText(string message) { Message = message; }
        public View ContentView { get; private set; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public Window Window { get; } = new Window();

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler ShowEvent;

        public virtual void SetTitle(string title) { Title = title; }
        public void SetContentView(View view) { ContentView = view; }
        public void SetContentView(int layoutResId) { ContentView = LayoutInflater.From(Context).Inflate(layoutResId, null); }
        public void SetCancelable(bool flag) { Cancelable = flag; }
        public View FindViewById(int id) => ContentView?.FindViewById(id);

        public virtual void Show()
        {
            IsShowing = true;
            StandIn.Phone.DialogShown(this, true);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            StandIn.Phone.DialogShown(this, false);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>The phone pressing a button: DialogButtonType number, "positive"/"negative"/"neutral",
        /// the button's text, or an item's text or index. Returns false when the dialog has no such answer.</summary>
        internal bool Answer(string answer)
        {
            var button = Buttons.FirstOrDefault(b => string.Equals(b.Text, answer, StringComparison.OrdinalIgnoreCase)
                || string.Equals(((DialogButtonType)b.Which).ToString(), answer, StringComparison.OrdinalIgnoreCase)
                || b.Which.ToString() == answer);
            if (button.Text != null || button.Handler != null)
            {
                Dismiss();
                button.Handler?.Invoke(this, new DialogClickEventArgs(button.Which));
                return true;
            }
            if (Items != null)
            {
                int index = Array.FindIndex(Items, i => string.Equals(i, answer, StringComparison.OrdinalIgnoreCase));
                if (index < 0 && int.TryParse(answer, out var n) && n >= 0 && n < Items.Length)
                    index = n;
                if (index >= 0)
                {
                    Dismiss();
                    ItemHandler?.Invoke(this, new DialogClickEventArgs(index));
                    return true;
                }
            }
            if (string.Equals(answer, "back", StringComparison.OrdinalIgnoreCase) && Cancelable)
            {
                Cancel();
                return true;
            }
            return false;
        }

        internal void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            Buttons.RemoveAll(b => b.Which == which);
            Buttons.Add((which, text, handler));
        }
    }
}
