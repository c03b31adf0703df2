/*
 * Scans for Bluetooth LE devices through the adapter's LE scan callback. For each scanned device
 * whose name contains one of several markers, it stores the name in settings and, if the device is
 * not bonded, starts a connection. StartScan creates the static adapter through InitAdapter when
 * it is missing and registers this object as the callback. StopScan unregisters the same object.
 * Connections go through a handler that is taken from BluetoothClient.Instance the first time one
 * is needed and then reused. Connect opens a GATT link for V.ALRT devices, and DelDevice
 * disconnects that link and clears the stored name.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Java.Util;
using Android.Content;
using Xamarin.Essentials;
using Android.Runtime;
using Xamarin.Auth;
using Java.Interop;

namespace AlvaVel.Common
{
    /// <summary>
    /// Deriving from Java.Lang.Object lets Android accept this instance as an ILeScanCallback.
    /// </summary>
    class BlueToothDeviceManager : Java.Lang.Object, Android.Bluetooth.BluetoothAdapter.ILeScanCallback
    {
        private Android.Content.Context context;
        private Android.Bluetooth.LE.BluetoothLeScanner bluetoothLeScanner;
        /// <summary>
        /// Null until the first matching unbonded device arrives, then kept for every later
        /// connection made by this instance.
        /// </summary>
        private BluetoothConnectionHandler _connectionHandler;
        private readonly Android.Bluetooth.BluetoothManager _manager;
        private Android.Bluetooth.BluetoothGattCharacteristic _characteristic;
        /// <summary>
        /// Backed by the static v_adapter, so all instances share one adapter; StopScan reads it
        /// through the class name.
        /// </summary>
        public static Android.Bluetooth.BluetoothAdapter _adapter
        {
            get { return v_adapter; }
            set { v_adapter = value; }
        }
        private static Android.Bluetooth.BluetoothGattService gattService;

        /// <summary>
        /// Has no await, so the returned task is already complete with true; it resolves the
        /// adapter through the application context.
        /// </summary>
        public async Task<bool> InitAdapter()
        {
            context = Android.App.Application.Context;
            _adapter = ((Android.Bluetooth.BluetoothManager)context.GetSystemService(Android.Content.Context.BluetoothService)).Adapter;
            return true;
        }

        /// <summary>
        /// Callers cannot await this async void method; an exception from InitAdapter or
        /// StartLeScan ends the call here without reaching them.
        /// </summary>
        public async void StartScan()
        {
            try
            {
                if (_adapter == null)
                {
                    await InitAdapter();
                }
                // StopScan must pass this same instance for Android to match and remove the
                // callback.
                _adapter.StartLeScan(this);
            }
            catch (Exception e)
            {
            }
        }

        public async void StopScan()
        {
            try
            {
                // When the adapter was never set, no scan can be running, so nothing is stopped.
                if (BlueToothDeviceManager._adapter != null)
                {
                    BlueToothDeviceManager._adapter.StopLeScan(this);
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Android may call this for every advertisement, so one device can be handled many times.
        /// The name checks are separate ifs, so a name holding two markers, such as "F20 V.ALRT",
        /// runs both blocks. Devices without a name are skipped.
        /// </summary>
        public async void OnLeScan(Android.Bluetooth.BluetoothDevice device, int rssi, byte[] scanRecord)
        {
            Android.Bluetooth.BluetoothDevice Device = device;
            if (Device.Name != null)
            {
                BTutilitys BTUprog;
                if (Device.Name.Contains("Reserviert für weitere Geräte"))
                {
                    Console.WriteLine("Found BT-LE device with name: " + device.Name + " and MAC address: " + device.Address);
                    // Hier können Sie weitere Aktionen mit dem gefundenen Bluetooth-LE-Gerät durchführen
                    BTUprog = new BTutilitys();
                    BTUprog.Vsaveset("BTDeviceName", Device.Name);

                    // A bonded device only has its name stored; the connect and status steps below
                    // run only when it is not bonded.
                    bool bondended = false;
                    if (device.BondState == Android.Bluetooth.Bond.Bonded)
                    {
                        bondended = true;
                    }

                    if (bondended == false)
                    {
                        if (_connectionHandler != null)
                            _connectionHandler.Connect(device, OnConnectionChanged);

                        if (_connectionHandler == null)
                        {
                            var instance = BluetoothClient.Instance;
                            _connectionHandler = BluetoothClient.Instance.ConnectionHandler;
                            _connectionHandler.Connect(device, OnConnectionChanged);
                            // The one-second wait only happens on the first connection, before the
                            // status keys are written.
                            await Task.Delay(1000);
                        }

                        // These keys are written after the connection is requested, not after it
                        // succeeds.
                        BTUprog.Vsaveset("BTDeviceUserConnect", "0"); // bin nicht mehr im Pair-Modus
                        BTUprog.Vsaveset("BTStartup", "0");
                        BTUprog.Vsaveset("BTRStatus", "1");
                    }
                }

                if (Device.Name.Contains("F20"))
                {
                    Console.WriteLine("Found BT-LE device with name: " + device.Name + " and MAC address: " + device.Address);
                    // Hier können Sie weitere Aktionen mit dem gefundenen Bluetooth-LE-Gerät durchführen
                    BTUprog = new BTutilitys();
                    BTUprog.Vsaveset("BTDeviceName", Device.Name);

                    bool bondended = false;
                    if (device.BondState == Android.Bluetooth.Bond.Bonded)
                    {
                        bondended = true;
                    }

                    if (bondended == false)
                    {
                        if (_connectionHandler != null)
                            _connectionHandler.Connect(device, OnConnectionChanged);

                        if (_connectionHandler == null)
                        {
                            var instance = BluetoothClient.Instance;
                            _connectionHandler = BluetoothClient.Instance.ConnectionHandler;
                            _connectionHandler.Connect(device, OnConnectionChanged);
                            await Task.Delay(1000);
                        }
                        BTUprog.Vsaveset("BTDeviceUserConnect", "0"); // bin nicht mehr im Pair-Modus
                        BTUprog.Vsaveset("BTStartup", "0");
                        BTUprog.Vsaveset("BTRStatus", "1");
                    }
                }

                if (Device.Name.Contains("iTAG") || Device.Name.Contains("ITAG"))
                {
                    Console.WriteLine("Found BT-LE device with name: " + device.Name + " and MAC address: " + device.Address);
                    // Hier können Sie weitere Aktionen mit dem gefundenen Bluetooth-LE-Gerät durchführen
                    BTUprog = new BTutilitys();
                    BTUprog.Vsaveset("BTDeviceName", Device.Name);
                    // Only the iTAG block also stores the MAC address. Contains is case-sensitive,
                    // which is why both spellings are tested.
                    BTUprog.Vsaveset("BTDeviceMac", Device.Address);

                    bool bondended = false;
                    if (device.BondState == Android.Bluetooth.Bond.Bonded)
                    {
                        bondended = true;
                    }

                    if (bondended == false)
                    {
                        if (_connectionHandler != null)
                            _connectionHandler.Connect(device, OnConnectionChanged);

                        if (_connectionHandler == null)
                        {
                            var instance = BluetoothClient.Instance;
                            _connectionHandler = BluetoothClient.Instance.ConnectionHandler;
                            _connectionHandler.Connect(device, OnConnectionChanged);
                            await Task.Delay(1000);
                        }
                        BTUprog.Vsaveset("BTDeviceUserConnect", "0"); // bin nicht mehr im Pair-Modus
                        BTUprog.Vsaveset("BTStartup", "0");
                        BTUprog.Vsaveset("BTRStatus", "1");
                    }
                }


                if (Device.Name.Contains("V.ALRT"))
                {
                    Console.WriteLine("Found BT-LE device with name: " + device.Name + " and MAC address: " + device.Address);
                    // Hier können Sie weitere Aktionen mit dem gefundenen Bluetooth-LE-Gerät durchführen
                    BTUprog = new BTutilitys();
                    BTUprog.Vsaveset("BTDeviceName", Device.Name);

                    bool bondended = false;
                    if (device.BondState == Android.Bluetooth.Bond.Bonded)
                    {
                        bondended = true;
                    }

                    if (bondended == false)
                    {
                        string debug = await BTUprog.Vretrieveset("BTDeviceUserConnect");

                        bool BTStartup = false;
                        // Gives BTStartup true only when the stored value contains "1"; a missing
                        // value (null) leaves it false.
                        string BTStartup_ = await BTUprog.Vretrieveset("BTStartup");
                        if (BTStartup_ != null)
                        {
                            if (BTStartup_.Contains("1"))
                            {
                                BTStartup = true;
                            }
                        }

                        bool startpaarung = true;
                        if (startpaarung == true)
                        {
                            if (_connectionHandler != null)
                                _connectionHandler.Connect(device, OnConnectionChanged);
                        }

                        // The non-short-circuit | evaluates both flags; because startpaarung is
                        // true, this block always runs.
                        if (startpaarung | BTStartup)
                        {
                            if (_connectionHandler == null)
                            {
                                var instance = BluetoothClient.Instance;
                                _connectionHandler = BluetoothClient.Instance.ConnectionHandler;
                                _connectionHandler.Connect(device, OnConnectionChanged);
                                await Task.Delay(1000);
                            }
                            BTUprog.Vsaveset("BTDeviceUserConnect", "0"); // bin nicht mehr im Pair-Modus
                            BTUprog.Vsaveset("BTStartup", "0"); //Starte nicht mehr automatisch
                            BTUprog.Vsaveset("BTRStatus", "1");
                        }
                    }
                }

                string name = Device.Name;
            }
        }

        /// <summary>
        /// Disconnects only the GATT link that Connect opened on this instance. Any exception there
        /// is ignored, and the stored name is cleared either way.
        /// </summary>
        public async void DelDevice()
        {
            try
            {
                if (TGatt != null)
                {
                    TGatt.Disconnect();
                }
            }
            catch
            {
            }

            BTutilitys BTUprog = new BTutilitys();
            BTUprog.Vsaveset("BTDeviceName", null);
        }

        /// <summary>
        /// Passed to the connection handler. Only a Disconnected state closes the dialog; every
        /// other state is ignored.
        /// </summary>
        private void OnConnectionChanged(Android.Bluetooth.ProfileState profileState)
        {
            if (profileState == Android.Bluetooth.ProfileState.Disconnected)
                DialogView.CloseDialog(Android.App.Application.Context);
        }

        private void ShowDialog(string message)
        {
            DialogView.ShowDialog(message, Android.App.Application.Context);
        }

        /// <summary>
        /// Enable only starts switching the adapter on and returns before it is on, so true here
        /// does not mean Bluetooth is already on.
        /// </summary>
        public async Task<bool> SwitchBTOn()
        {
            // Bluetooth einschalten
            var _manager = (Android.Bluetooth.BluetoothManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.BluetoothService);
            Android.Bluetooth.BluetoothAdapter adapter = _manager.Adapter;
            if (!adapter.IsEnabled)
            {
                adapter.Enable();
            }

            return true;
        }

        /// <summary>
        /// Set only by Connect for V.ALRT devices and read by DelDevice.
        /// </summary>
        private Android.Bluetooth.BluetoothGatt TGatt;
        /// <summary>
        /// The device must have a non-null Name. Only names containing "V.ALRT" open a GATT
        /// connection; any other device leaves TGatt unchanged.
        /// </summary>
        public async void Connect(Android.Bluetooth.BluetoothDevice device)
        {
            if (device.Name.Contains("V.ALRT"))
            {
                // With autoConnect false, Android makes a direct connection attempt; GATT events
                // go to the shared GattClientObserver.Instance.
                TGatt = device.ConnectGatt(Android.App.Application.Context, false, GattClientObserver.Instance);
                BlueToothDeviceManager DM = new BlueToothDeviceManager();
                GattClientObserver GC = new GattClientObserver();
                // Uses the application context, so it does not depend on InitAdapter.
                var _manager = (Android.Bluetooth.BluetoothManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.BluetoothService);
                var _characteristc = VALRTConstants.CHAR_DETECTION_CONFIG;
                Android.Bluetooth.BluetoothGattService gattService = new Android.Bluetooth.BluetoothGattService(Java.Util.UUID.FromString("fffffff0-00f7-4000-b000-000000000000"), Android.Bluetooth.GattServiceType.Primary);
            }
        }

        private static Android.Bluetooth.BluetoothAdapter v_adapter;
        /// <summary>
        /// Uses one UUID for both the service and the characteristic lookup. GetService returns
        /// null when the service is absent, and the chained call then throws.
        /// </summary>
        public Android.Bluetooth.BluetoothGattCharacteristic GetCharacteristic(Android.Bluetooth.BluetoothGatt mGatt, Java.Util.UUID serviceUuid)
        {
            return mGatt.GetService(serviceUuid).GetCharacteristic(serviceUuid);
        }

        public Android.Bluetooth.BluetoothGattCharacteristic GetGattChar(Android.Bluetooth.BluetoothGatt mGatt, Java.Util.UUID serviceuuid, Java.Util.UUID charectersticuuid)
        {
            // Stores the service in the static gattService, which all instances share; the result
            // is null if the characteristic is absent.
            gattService = mGatt.GetService(serviceuuid);
            return gattService.GetCharacteristic(charectersticuuid);
        }

        /// <summary>
        /// Same lookup as GetCharacteristic, except that it also stores the service in the static
        /// field.
        /// </summary>
        public Android.Bluetooth.BluetoothGattCharacteristic GetGattCharSingle(Android.Bluetooth.BluetoothGatt mGatt, Java.Util.UUID serviceuuid)
        {
            gattService = mGatt.GetService(serviceuuid);
            return gattService.GetCharacteristic(serviceuuid);
        }
    }
}
