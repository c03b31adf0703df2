// Stand-in phone: the codes held in front of the camera for the barcode scanner, next first.
using System.Collections.Generic;

namespace StandIn
{
    public static partial class Phone
    {
        /// <summary>Codes the next scans read (MobileBarcodeScanner.Scan); a scan with none left is cancelled.</summary>
        public static readonly Queue<string> BarcodesToScan = new Queue<string>();
    }
}
