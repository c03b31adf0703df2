using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Util;
using AlvaVel.Helpers;
using AlvaVel.Services;

namespace AlvaVel.Common
{
    /// <summary>
    /// Foreground service for the Bluetooth emergency button (V.ALRT, iTAG). It connects the button over
    /// GATT (callbacks to GattClientObserver.Instance), switches on the button notifications after the
    /// service discovery and reads the battery. Every 30 s it writes BTSTimer (by which
    /// BluetoothActivity and LocationUpdate2020 tell that it is running) and searches for the paired button
    /// (BTDeviceName) again as long as there is no connection. A lost connection is noted in BTDeviceDisconnect.
    /// Without the running service (new BluetoothConnectionHandler()) only the write commands are of use.
    /// </summary>
    [Service(Name = "eu.telrivio.AlvaVel.Common.BluetoothConnectionHandler", Exported = false)]
    public class BluetoothConnectionHandler : Service
    {
        private const string TAG = "BluetoothConnectionHandler";
        private const int NotifyID = 11;
        private const int TickMilliseconds = 30000;
        // A connection attempt without an answer from the button counts as failed after this time.
        private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(60);

        private IBinder binder;
        private System.Threading.Timer _timer;
        private BlueToothDeviceManager _scanner;
        private bool _scanning;
        private BluetoothGatt _gatt;
        private ProfileState _state = ProfileState.Disconnected;
        private DateTime _connectStarted;
        private Action<ProfileState> _onConnectionChanged;
        private bool _subscribed;
        private readonly object _syncLock = new object();

        public override void OnCreate()
        {
            base.OnCreate();
            BluetoothClient.Instance.ConnectionHandler = this;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            ForegroundNotice.Start(this, NotifyID, "Bluetooth-Notruftaster wird überwacht.");
            _ = ServiceBinderStartServices();
            return StartCommandResult.Sticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            binder = new BlueToothLEBinder(this);
            return binder;
        }

        public override void OnDestroy()
        {
            _timer?.Dispose();
            _timer = null;
            StopScan();
            lock (_syncLock)
            {
                _gatt?.Disconnect();
            }
            if (BluetoothClient.Instance.ConnectionHandler == this)
            {
                BluetoothClient.Instance.ConnectionHandler = null;
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Starts the 30 s timer once; further calls (start and bind) change nothing.
        /// </summary>
        public async Task<bool> ServiceBinderStartServices()
        {
            lock (_syncLock)
            {
                if (_timer == null)
                {
                    _timer = new System.Threading.Timer(OnTick, null, 0, TickMilliseconds);
                }
            }
            await Task.Delay(1);
            return true;
        }

        private async void OnTick(object state)
        {
            utilitys _Utils = new utilitys();
            try
            {
                await _Utils.Vsaveset("BTSTimer", DateTime.UtcNow.Ticks.ToString());

                string active = await _Utils.Vretrieveset("BTDeviceActive");
                if (active == null || !active.Contains("1"))
                {
                    Log.Info(TAG, "BTDeviceActive aus, Dienst endet");
                    StopSelf();
                    return;
                }

                bool connected;
                BluetoothGatt stale = null;
                lock (_syncLock)
                {
                    if (_gatt != null && _state == ProfileState.Connecting && DateTime.UtcNow - _connectStarted > ConnectTimeout)
                    {
                        stale = _gatt;
                        _state = ProfileState.Disconnected;
                        ForgetGatt();
                    }
                    // A connection that was set up before the service, without it, counts too.
                    connected = (_gatt != null && _state != ProfileState.Disconnected) || GattClientObserver.gatt != null;
                }
                stale?.Close();

                // Only an already paired button is searched for again; the first pairing goes through
                // BluetoothActivity.
                string BTDeviceName = await _Utils.Vretrieveset("BTDeviceName");
                bool paired = !string.IsNullOrEmpty(BTDeviceName) && !BTDeviceName.Contains("***NO DEVICE***");
                if (!connected && paired)
                {
                    StartScan();
                }
            }
            catch (Exception e)
            {
                Log.Info(TAG, e.Message);
            }
        }

        private void StartScan()
        {
            lock (_syncLock)
            {
                if (_scanning)
                {
                    return;
                }
                _scanning = true;
                _scanner = _scanner ?? new BlueToothDeviceManager();
            }
            _scanner.StartScan();
        }

        private void StopScan()
        {
            BlueToothDeviceManager scanner;
            lock (_syncLock)
            {
                if (!_scanning)
                {
                    return;
                }
                _scanning = false;
                scanner = _scanner;
            }
            scanner.StopScan();
        }

        /// <summary>
        /// Connects the button. The scan reports a device with every advertisement; as long as this device
        /// is already connected or being connected, the call has no effect.
        /// onConnectionChanged receives every new connection state.
        /// </summary>
        public void Connect(BluetoothDevice device, Action<ProfileState> onConnectionChanged)
        {
            lock (_syncLock)
            {
                _onConnectionChanged = onConnectionChanged;
                if (_gatt != null && _state != ProfileState.Disconnected)
                {
                    return;
                }
                if (!_subscribed)
                {
                    GattClientObserver.Instance.ConnectionStateChanged += OnConnectionStateChanged;
                    GattClientObserver.Instance.ServicesDiscovered += OnServicesDiscovered;
                    _subscribed = true;
                }
                _state = ProfileState.Connecting;
                _connectStarted = DateTime.UtcNow;
                _gatt = device.ConnectGatt(Android.App.Application.Context, false, GattClientObserver.Instance);
                GattClientObserver.gatt = _gatt;
            }
        }

        // To be called under _syncLock. The connection has ended: ProcessQueueExecutor must not use it
        // any more either.
        private void ForgetGatt()
        {
            if (GattClientObserver.gatt == _gatt)
            {
                GattClientObserver.gatt = null;
            }
            _gatt = null;
        }

        private async void OnConnectionStateChanged(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            Action<ProfileState> callback;
            lock (_syncLock)
            {
                if (gatt != _gatt)
                {
                    return;
                }
                _state = newState;
                callback = _onConnectionChanged;
                if (newState == ProfileState.Disconnected)
                {
                    ForgetGatt();
                }
            }

            if (newState == ProfileState.Connected)
            {
                StopScan();
                gatt.DiscoverServices();
            }
            else if (newState == ProfileState.Disconnected)
            {
                gatt.Close();
                utilitys _Utils = new utilitys();
                await _Utils.Vsaveset("BTDeviceDisconnect", DateTime.UtcNow.Ticks.ToString());
            }
            callback?.Invoke(newState);
        }

        /// <summary>
        /// Switches on the notifications of all characteristics that can notify (on the V.ALRT the button
        /// notifications, on the iTAG its button characteristic), except the battery, and then reads the battery. The
        /// requests run one after another through ProcessQueueExecutor, because Android accepts only
        /// one open GATT request per connection.
        /// </summary>
        private void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            if (status != GattStatus.Success || gatt != _gatt)
            {
                return;
            }
            foreach (BluetoothGattService service in gatt.Services)
            {
                if (VALRTConstants.SERVICE_BATTERY_LEVEL.Equals(service.Uuid))
                {
                    continue;
                }
                foreach (BluetoothGattCharacteristic characteristic in service.Characteristics)
                {
                    if ((characteristic.Properties & GattProperty.Notify) == 0)
                    {
                        continue;
                    }
                    gatt.SetCharacteristicNotification(characteristic, true);
                    BluetoothGattDescriptor descriptor = characteristic.GetDescriptor(VALRTConstants.CLIENT_CHARACTERISTIC_CONFIG);
                    if (descriptor != null)
                    {
                        descriptor.SetValue(BluetoothGattDescriptor.EnableNotificationValue.ToArray());
                        ProcessQueueExecutor.addProcess(new ReadWriteCharacteristic(ProcessQueueExecutor.REQUEST_TYPE_WRITE_DESCRIPTOR, gatt, (Java.Lang.Object)descriptor));
                    }
                }
            }

            BluetoothGattService battery = gatt.GetService(VALRTConstants.SERVICE_BATTERY_LEVEL);
            BluetoothGattCharacteristic level = battery?.GetCharacteristic(VALRTConstants.CHAR_BATTERY_LEVEL);
            if (level != null)
            {
                // Passed as Java.Lang.Object: the overload for characteristics does not fill the fields
                // that the executor reads.
                ProcessQueueExecutor.addProcess(new ReadWriteCharacteristic(ProcessQueueExecutor.REQUEST_TYPE_READ_CHAR, gatt, (Java.Lang.Object)level));
            }

            if (ProcessQueueExecutor.processQueueTimer == null)
            {
                ProcessQueueExecutor.RunTimer();
            }
        }

        /// <summary>
        /// Writes value to the characteristic at once. Returns false when the connection or the characteristic
        /// is missing or the Bluetooth stack refuses the request.
        /// </summary>
        public bool writeCharacteristic(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, byte[] value)
        {
            if (gatt == null || characteristic == null)
            {
                return false;
            }
            characteristic.SetValue(value);
            return gatt.WriteCharacteristic(characteristic);
        }

        /// <summary>
        /// Writes a value to the button's app verification characteristic, e.g.
        /// RESET_TURN_OFF_VALUE to reset a running device alarm.
        /// </summary>
        public bool AppVerification(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, byte[] value)
        {
            return writeCharacteristic(gatt, characteristic, value);
        }
    }

    /// <summary>
    /// Access to the connection service: while BluetoothConnectionHandler runs, it is its instance,
    /// otherwise an own one that connects without the service.
    /// </summary>
    public class BluetoothClient
    {
        private static readonly BluetoothClient instance = new BluetoothClient();
        public static BluetoothClient Instance => instance;

        private BluetoothConnectionHandler connectionHandler;
        private readonly object _syncLock = new object();

        public BluetoothConnectionHandler ConnectionHandler
        {
            get
            {
                lock (_syncLock)
                {
                    return connectionHandler ?? (connectionHandler = new BluetoothConnectionHandler());
                }
            }
            set
            {
                lock (_syncLock)
                {
                    connectionHandler = value;
                }
            }
        }
    }
}
