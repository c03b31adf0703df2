// Stand-in of Android.Bluetooth.BluetoothGattDescriptor: a descriptor's value.
using System.Collections.Generic;
namespace Android.Bluetooth
{
    public class BluetoothGattDescriptor : Java.Lang.Object
    {
        byte[] value;

        public static readonly IList<byte> EnableNotificationValue = new byte[] { 1, 0 };

        public BluetoothGattDescriptor(Java.Util.UUID uuid, GattDescriptorPermission permissions)
        {
            Uuid = uuid;
        }

        public Java.Util.UUID Uuid { get; }

        public BluetoothGattCharacteristic Characteristic { get; internal set; }

        public byte[] GetValue() => value;

        public bool SetValue(byte[] value)
        {
            this.value = value;
            return true;
        }
    }

    [System.Flags]
    public enum GattDescriptorPermission
    {
        Read = 1,
        Write = 16,
    }
}
