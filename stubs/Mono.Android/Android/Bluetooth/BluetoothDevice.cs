// Stand-in of Android.Bluetooth.BluetoothDevice: a device the phone put in range, with its GATT
// services; ConnectGatt opens a connection that reports through the app's callback.
using System.Collections.Generic;
using Android.Content;

namespace Android.Bluetooth
{
    public class BluetoothDevice : Java.Lang.Object
    {
        internal readonly List<BluetoothGattService> Services = new List<BluetoothGattService>();
        internal readonly List<BluetoothGatt> Connections = new List<BluetoothGatt>();

        internal BluetoothDevice(string name, string address)
        {
            Name = name;
            Address = address;
        }

        public string Name { get; internal set; }

        public string Address { get; }

        public Bond BondState { get; internal set; } = Bond.None;

        internal int Rssi { get; set; } = -60;

        internal byte[] ScanRecord { get; set; } = new byte[0];

        /// <summary>Whether the device answers a connection (the phone can take it out of range).</summary>
        internal bool InRange { get; set; } = true;

        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback)
        {
            var gatt = new BluetoothGatt(this, callback);
            lock (Connections)
                Connections.Add(gatt);
            gatt.Connect();
            return gatt;
        }

        public override string ToString() => Address;
    }
}
