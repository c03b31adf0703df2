using Android.Bluetooth;

namespace AlvaVel.Common
{
    // The events of GattClientObserver: this is how each GATT callback is passed on to subscribers.
    public delegate void ServicesDiscoveredEventHandler(BluetoothGatt gatt, GattStatus status);
    public delegate void ConnectionStateChangedEventHandler(BluetoothGatt gatt, GattStatus status, ProfileState newState);
    public delegate void CharacteristicValueChangedEventHandler(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic);
    public delegate void CharacteristicWrittenEventHandler(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status);
    public delegate void DescriptorWrittenEventHandler(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status);
    public delegate void CharacteristicReadEventHandler(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status);
}
