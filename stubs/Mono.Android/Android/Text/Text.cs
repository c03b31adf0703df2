// Stand-in of Android.Text: TextChangedEventArgs, InputTypes, Html.FromHtml (keeps the HTML,
// its text is the HTML without tags) and LinkMovementMethod.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(string editable) { Editable = editable; }
        public string Editable { get; }
    }

    [Flags]
    public enum InputTypes
    {
        ClassNumber = 2,
        NumberFlagDecimal = 8192,
    }

    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
    }

    public interface ISpanned
    {
        string Html { get; }
    }

    internal class Spanned : Java.Lang.Object, ISpanned
    {
        readonly string text;

        public Spanned(string html)
        {
            Html = html;
            var t = Regex.Replace(html ?? "", @"<br\s*/?>|</p>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(t, "<[^>]*>", ""));
        }

        public string Html { get; }
        public override string ToString() => text;
    }

    public static class Html
    {
        public static ISpanned FromHtml(string source) => new Spanned(source);
        public static ISpanned FromHtml(string source, FromHtmlOptions flags) => new Spanned(source);
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}
