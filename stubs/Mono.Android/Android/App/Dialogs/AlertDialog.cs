// Stand-in of Android.App.AlertDialog and its Builder: title, message, buttons, items and custom
// view; shown, it is the phone's open dialog and answering it calls the app's handlers.
using System;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public class AlertDialog : Dialog
    {
        public AlertDialog(Context context) : base(context) { }

        public virtual void SetMessage(string message) { Message = message; }

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => base.SetButton(whichButton, text, handler);
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => base.SetButton((int)DialogButtonType.Positive, text, handler);
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => base.SetButton((int)DialogButtonType.Negative, text, handler);
        public void SetButton3(string text, EventHandler<DialogClickEventArgs> handler) => base.SetButton((int)DialogButtonType.Neutral, text, handler);
        public void SetView(View view) => SetContentView(view);
        public void SetIcon(int iconId) { }

        public class Builder : Java.Lang.Object
        {
            readonly StandIn.DialogSpec spec = new StandIn.DialogSpec();

            public Builder(Context context) { Context = context; }
            public Builder(Context context, int themeResId) : this(context) { }

            public Context Context { get; }

            string Str(int id) => StandIn.UiResources.String?.Invoke(Context, id) ?? "";

            public Builder SetTitle(string title) { spec.Title = title; return this; }
            public Builder SetTitle(int titleId) => SetTitle(Str(titleId));
            public Builder SetMessage(string message) { spec.Message = message; return this; }
            public Builder SetMessage(int messageId) => SetMessage(Str(messageId));
            public Builder SetIcon(int iconId) { return this; }
            public Builder SetIcon(Android.Graphics.Drawables.Drawable icon) { return this; }
            public Builder SetCancelable(bool cancelable) { spec.Cancelable = cancelable; return this; }
            public Builder SetView(View view) { spec.View = view; return this; }
            public Builder SetView(int layoutResId) { spec.View = LayoutInflater.From(Context).Inflate(layoutResId, null); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { spec.Button(DialogButtonType.Positive, text, handler); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(Str(textId), handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { spec.Button(DialogButtonType.Negative, text, handler); return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(Str(textId), handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { spec.Button(DialogButtonType.Neutral, text, handler); return this; }
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(Str(textId), handler);
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { spec.Items = items; spec.ItemHandler = handler; return this; }
            public Builder SetItems(int itemsId, EventHandler<DialogClickEventArgs> handler)
                => SetItems(StandIn.UiResources.StringArray?.Invoke(Context, itemsId) ?? new string[0], handler);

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
