// Stand-in of Android.Widget.TextView, EditText and Button: holds its text; TextChanged fires on each change.
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context) { }

        public string Text
        {
            get => text;
            set => ChangeText(value ?? "", null);
        }

        public ISpanned TextFormatted
        {
            get => formatted;
            set => ChangeText(value?.ToString() ?? "", value);
        }
        ISpanned formatted;

        public string Hint { get; set; }
        public float TextSize { get; set; } = 14;
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public InputTypes InputType { get; set; }
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        void ChangeText(string value, ISpanned spanned)
        {
            formatted = spanned;
            var old = text;
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, value.Length));
            text = value;
            TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, old.Length, value.Length));
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(value));
        }

        public void SetTextColor(Color color) { CurrentTextColor = color; }
        public Typeface Typeface { get; private set; }
        public void SetTypeface(Typeface tf, TypefaceStyle style) { Typeface = tf; }
        public void SetTextSize(Android.Util.ComplexUnitType unit, float size) { TextSize = size; }

        public override string ToString() => text;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class MultiAutoCompleteTextView : EditText
    {
        public MultiAutoCompleteTextView(Context context) : base(context) { }
    }
}
