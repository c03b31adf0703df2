// Stand-in of AndroidX.Core.Hardware.Fingerprint.FingerprintManagerCompat: the stand-in phone
// has no fingerprint reader.
using Android.Content;

namespace AndroidX.Core.Hardware.Fingerprint
{
    public class FingerprintManagerCompat : Java.Lang.Object
    {
        public static FingerprintManagerCompat From(Context context) => new FingerprintManagerCompat();

        public bool IsHardwareDetected => false;

        public bool HasEnrolledFingerprints => false;
    }
}
