// Stand-in phone: the web pages loaded by WebViews, in order.
using System.Collections.Generic;

namespace StandIn
{
    public static partial class Phone
    {
        /// <summary>Every page a WebView loaded: its URL, or for HTML given as data the base URL followed by the HTML.</summary>
        public static List<string> WebPages = new List<string>();
    }
}
