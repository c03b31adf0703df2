// Stand-in of ZXing.Net.Mobile's scanner for Android (MobileBarcodeScanner, options, scanner fragment,
// PermissionsHandler): the phone has no camera; a scan reads the next code the phone was shown
// (StandIn.Phone.BarcodesToScan) or, with none, ends as cancelled (null).
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool? AutoRotate { get; set; }
        public int InitialDelayBeforeAnalyzingFrames { get; set; }
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }

    public class MobileBarcodeScanner
    {
        public static void Initialize(Android.App.Application app) { }

        public string TopText { get; set; }
        public string BottomText { get; set; }

        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            string text;
            lock (StandIn.Phone.BarcodesToScan)
                text = StandIn.Phone.BarcodesToScan.Count > 0 ? StandIn.Phone.BarcodesToScan.Dequeue() : null;
            var format = options?.PossibleFormats != null && options.PossibleFormats.Count > 0 ? options.PossibleFormats[0] : BarcodeFormat.QR_CODE;
            return Task.FromResult(text == null ? null : new Result(text, System.Text.Encoding.UTF8.GetBytes(text), null, format));
        }

        public void Cancel() { }
    }

    public class ZXingScannerFragment : AndroidX.Fragment.App.Fragment
    {
    }
}

namespace ZXing.Net.Mobile.Android
{
    public static class PermissionsHandler
    {
        /// <summary>The camera permission is granted on the stand-in phone unless the phone denies it.</summary>
        public static bool NeedsPermissionRequest(Context context) => false;

        /// <summary>Hands the activity's permission answer to the scanner (the grant results are Android.Content.PM.Permission values).</summary>
        public static void OnRequestPermissionsResult<TPermission>(int requestCode, string[] permissions, TPermission[] grantResults) { }

        public static Task<bool> RequestPermissionsAsync(global::Android.App.Activity activity) => Task.FromResult(true);
    }
}
