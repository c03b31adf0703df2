// Stand-in of Android.Bluetooth.BluetoothAdapter: on/off state and LE scans; each device the phone
// puts in range (StandIn.Phone.BleDevice) is reported to every running scan.
using System.Collections.Generic;
using System.Linq;

namespace Android.Bluetooth
{
    public class BluetoothAdapter : Java.Lang.Object
    {
        public interface ILeScanCallback
        {
            void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord);
        }

        internal static BluetoothAdapter Instance = new BluetoothAdapter();
        readonly List<ILeScanCallback> scans = new List<ILeScanCallback>();

        public static BluetoothAdapter DefaultAdapter => Instance;

        public bool IsEnabled { get; internal set; } = true;

        public bool Enable()
        {
            IsEnabled = true;
            return true;
        }

        public bool StartLeScan(ILeScanCallback callback)
        {
            if (!IsEnabled)
                return false;
            lock (scans)
                if (!scans.Contains(callback))
                    scans.Add(callback);
            // The devices already in range are reported from the Bluetooth stack's thread, after the call.
            System.Threading.Tasks.Task.Run(() =>
            {
                foreach (var device in StandIn.Phone.BleDevices.Where(d => d.InRange))
                {
                    lock (scans)
                        if (!scans.Contains(callback))
                            return;
                    callback.OnLeScan(device, device.Rssi, device.ScanRecord);
                }
            });
            return true;
        }

        public void StopLeScan(ILeScanCallback callback)
        {
            lock (scans)
                scans.Remove(callback);
        }

        internal void Announce(BluetoothDevice device)
        {
            List<ILeScanCallback> running;
            lock (scans)
                running = scans.ToList();
            foreach (var callback in running)
                callback.OnLeScan(device, device.Rssi, device.ScanRecord);
        }
    }
}
