// Stand-in phone: the toasts shown, in order.
using System.Collections.Generic;

namespace StandIn
{
    public static partial class Phone
    {
        /// <summary>Every toast the app showed, in order.</summary>
        public static List<string> Toasts = new List<string>();
    }
}
