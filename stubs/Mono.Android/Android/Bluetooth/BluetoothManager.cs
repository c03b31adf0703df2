// Stand-in of Android.Bluetooth.BluetoothManager: hands out the phone's one adapter.
namespace Android.Bluetooth
{
    public class BluetoothManager : Java.Lang.Object
    {
        public BluetoothAdapter Adapter => BluetoothAdapter.DefaultAdapter;
    }
}
