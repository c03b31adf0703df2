// Stand-in of Android.App.AlertDialog and its Builder: title, message, buttons and custom view;
// shown, it is the phone's open dialog and answering it calls the app's handlers.
using System;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public class AlertDialog : Dialog
    {
        public AlertDialog(Context context) : base(context) { }

        public virtual void SetMessage(string message) { Message = message; }

        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => base.SetButton((int)DialogButtonType.Positive, text, handler);

        public class Builder : Java.Lang.Object
        {
            readonly StandIn.DialogSpec spec = new StandIn.DialogSpec();

            public Builder(Context context) { Context = context; }

            public Context Context { get; }

            public Builder SetTitle(string title) { spec.Title = title; return this; }
            public Builder SetMessage(string message) { spec.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) { spec.Cancelable = cancelable; return this; }
            public Builder SetView(View view) { spec.View = view; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { spec.Button(DialogButtonType.Positive, text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { spec.Button(DialogButtonType.Negative, text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { spec.Button(DialogButtonType.Neutral, text, handler); return this; }

            public AlertDialog Create()
            {
                var d = new AlertDialog(Context);
                spec.ApplyTo(d);
                return d;
            }

            public AlertDialog Show()
            {
                var d = Create();
                d.Show();
                return d;
            }
        }
    }
}

namespace StandIn
{
    using Android.App;
    using Android.Content;
    using Android.Views;

    /// <summary>What an AlertDialog builder collected (shared by the Android and AndroidX builders).</summary>
    internal class DialogSpec
    {
        public string Title;
        public string Message;
        public bool Cancelable = true;
        public View View;
        public string[] Items;
        public EventHandler<DialogClickEventArgs> ItemHandler;
        readonly System.Collections.Generic.List<(int, string, EventHandler<DialogClickEventArgs>)> buttons = new System.Collections.Generic.List<(int, string, EventHandler<DialogClickEventArgs>)>();

        public void Button(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttons.RemoveAll(b => b.Item1 == (int)which);
            buttons.Add(((int)which, text, handler));
        }

        public void ApplyTo(Dialog d)
        {
            if (Title != null)
                d.SetTitle(Title);
            d.SetMessageText(Message);
            d.SetCancelable(Cancelable);
            if (View != null)
                d.SetContentView(View);
            d.Items = Items;
            d.ItemHandler = ItemHandler;
            foreach (var b in buttons)
                d.SetButton(b.Item1, b.Item2, b.Item3);
        }
    }
}
