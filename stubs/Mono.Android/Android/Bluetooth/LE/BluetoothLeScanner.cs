// Stand-in of Android.Bluetooth.LE.BluetoothLeScanner and ScanSettingsPhy.
namespace Android.Bluetooth.LE
{
    public class BluetoothLeScanner : Java.Lang.Object
    {
    }

    public enum ScanSettingsPhy
    {
        Le1m = 1,
        Le2m = 2,
        LeCoded = 3,
        AllSupported = 255,
    }
}
