// Stand-in of Android.Bluetooth.BluetoothDevice: so far only the type (poiclib's sources import
// Android.Bluetooth).
namespace Android.Bluetooth
{
    public class BluetoothDevice : Java.Lang.Object
    {
    }
}
