// Stand-in of Android.Bluetooth.BluetoothGattCharacteristic: a value with its descriptors.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Bluetooth
{
    public class BluetoothGattCharacteristic : Java.Lang.Object
    {
        readonly List<BluetoothGattDescriptor> descriptors = new List<BluetoothGattDescriptor>();
        byte[] value;

        public BluetoothGattCharacteristic(Java.Util.UUID uuid, GattProperty properties, GattPermission permissions)
        {
            Uuid = uuid;
            Properties = properties;
            Permissions = permissions;
        }

        public Java.Util.UUID Uuid { get; }

        public GattProperty Properties { get; }

        public GattPermission Permissions { get; }

        public BluetoothGattService Service { get; internal set; }

        public bool AddDescriptor(BluetoothGattDescriptor descriptor)
        {
            descriptor.Characteristic = this;
            descriptors.Add(descriptor);
            return true;
        }

        public BluetoothGattDescriptor GetDescriptor(Java.Util.UUID uuid)
        {
            return descriptors.FirstOrDefault(d => d.Uuid.Equals(uuid));
        }

        public byte[] GetValue() => value;

        public bool SetValue(byte[] value)
        {
            this.value = value;
            return true;
        }

        /// <summary>The little-endian number of the given format at offset, or null past the value's end.</summary>
        public int? GetIntValue(GattFormat formatType, int offset)
        {
            int size = (int)formatType & 0xF;
            if (value == null || offset + size > value.Length)
                return null;
            long n = 0;
            for (int i = size - 1; i >= 0; i--)
                n = (n << 8) | value[offset + i];
            bool signed = ((int)formatType & 0x20) != 0;
            if (signed && (n & (1L << (size * 8 - 1))) != 0)
                n -= 1L << (size * 8);
            return (int)n;
        }
    }
}
