// Stand-in phone: the web pages loaded by WebViews, in order, and the reset of the screen's records.
using System.Collections.Generic;

namespace StandIn
{
    public static partial class Phone
    {
        /// <summary>Every page a WebView loaded: its URL, or for HTML given as data the base URL followed by the HTML.</summary>
        public static List<string> WebPages = new List<string>();

        /// <summary>Forgets the toasts, pages, open dialog and queued barcodes (for Boot).</summary>
        internal static void ResetScreen()
        {
            lock (Toasts)
                Toasts.Clear();
            lock (WebPages)
                WebPages.Clear();
            lock (BarcodesToScan)
                BarcodesToScan.Clear();
            lock (Dialogs)
                Dialogs.Clear();
            Android.Views.Display.ScreenState = Android.Views.DisplayState.On;
            Android.Views.Display.ScreenRotation = Android.Views.SurfaceOrientation.Rotation0;
        }
    }
}
