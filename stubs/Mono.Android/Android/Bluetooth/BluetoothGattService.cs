// Stand-in of Android.Bluetooth.BluetoothGattService: a service and its characteristics.
using System.Collections.Generic;
using System.Linq;

namespace Android.Bluetooth
{
    public class BluetoothGattService : Java.Lang.Object
    {
        readonly List<BluetoothGattCharacteristic> characteristics = new List<BluetoothGattCharacteristic>();

        public IList<BluetoothGattCharacteristic> Characteristics => characteristics;

        public BluetoothGattService(Java.Util.UUID uuid, GattServiceType serviceType)
        {
            Uuid = uuid;
            Type = serviceType;
        }

        public Java.Util.UUID Uuid { get; }

        public GattServiceType Type { get; }

        public bool AddCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            characteristic.Service = this;
            characteristics.Add(characteristic);
            return true;
        }

        public BluetoothGattCharacteristic GetCharacteristic(Java.Util.UUID uuid)
        {
            return characteristics.FirstOrDefault(c => c.Uuid.Equals(uuid));
        }
    }
}
