// Stand-in of Android.Bluetooth.LE.BluetoothLeScanner and ScanSettingsPhy.
namespace Android.Bluetooth.LE
{
    public class BluetoothLeScanner : Java.Lang.Object
    {
    }

    public enum ScanSettingsPhy
    {
    }
}
