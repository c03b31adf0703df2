// Stand-in of Android.Bluetooth.BluetoothGatt: a connection to a stand-in device. Its answers
// (connection state, services discovered, reads, writes) reach the app's BluetoothGattCallback on
// another thread, as from the Bluetooth stack; every write is recorded in StandIn.Phone.BleWrites.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Android.Bluetooth
{
    public class BluetoothGatt : Java.Lang.Object
    {
        readonly BluetoothGattCallback callback;
        internal readonly HashSet<BluetoothGattCharacteristic> Notifying = new HashSet<BluetoothGattCharacteristic>();

        internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback)
        {
            Device = device;
            this.callback = callback;
        }

        public BluetoothDevice Device { get; }

        internal ProfileState ConnectionState { get; private set; } = ProfileState.Disconnected;

        public IList<BluetoothGattService> Services => ConnectionState == ProfileState.Connected ? Device.Services.ToList() : new List<BluetoothGattService>();

        void Answer(System.Action<BluetoothGattCallback> call)
        {
            if (callback != null)
                Task.Run(() => call(callback));
        }

        internal void SetState(ProfileState state, GattStatus status)
        {
            ConnectionState = state;
            Answer(c => c.OnConnectionStateChange(this, status, state));
        }

        public bool Connect()
        {
            if (Device.InRange && BluetoothAdapter.Instance.IsEnabled)
                SetState(ProfileState.Connected, GattStatus.Success);
            return true;
        }

        public void Disconnect()
        {
            if (ConnectionState != ProfileState.Disconnected)
                SetState(ProfileState.Disconnected, GattStatus.Success);
        }

        public void Close()
        {
            ConnectionState = ProfileState.Disconnected;
            lock (Device.Connections)
                Device.Connections.Remove(this);
        }

        public bool DiscoverServices()
        {
            if (ConnectionState != ProfileState.Connected)
                return false;
            Answer(c => c.OnServicesDiscovered(this, GattStatus.Success));
            return true;
        }

        public BluetoothGattService GetService(Java.Util.UUID uuid)
        {
            return Services.FirstOrDefault(s => s.Uuid.Equals(uuid));
        }

        public bool RequestConnectionPriority(GattConnectionPriority connectionPriority) => ConnectionState == ProfileState.Connected;

        public bool ReadCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            if (characteristic == null || ConnectionState != ProfileState.Connected)
                return false;
            Answer(c => c.OnCharacteristicRead(this, characteristic, GattStatus.Success));
            return true;
        }

        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            if (characteristic == null || ConnectionState != ProfileState.Connected)
                return false;
            StandIn.Phone.RecordBleWrite(Device, characteristic.Uuid, null, characteristic.GetValue());
            Answer(c => c.OnCharacteristicWrite(this, characteristic, GattStatus.Success));
            return true;
        }

        public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            if (descriptor == null || ConnectionState != ProfileState.Connected)
                return false;
            StandIn.Phone.RecordBleWrite(Device, descriptor.Characteristic?.Uuid, descriptor.Uuid, descriptor.GetValue());
            Answer(c => c.OnDescriptorWrite(this, descriptor, GattStatus.Success));
            return true;
        }

        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable)
        {
            if (characteristic == null)
                return false;
            lock (Notifying)
            {
                if (enable)
                    Notifying.Add(characteristic);
                else
                    Notifying.Remove(characteristic);
            }
            return true;
        }

        /// <summary>The device changed a characteristic's value: the app hears it (on the caller's thread) when it asked for notifications of it.</summary>
        internal void Changed(BluetoothGattCharacteristic characteristic)
        {
            bool notifying;
            lock (Notifying)
                notifying = Notifying.Contains(characteristic);
            if (ConnectionState == ProfileState.Connected && notifying)
                callback?.OnCharacteristicChanged(this, characteristic);
        }
    }
}
