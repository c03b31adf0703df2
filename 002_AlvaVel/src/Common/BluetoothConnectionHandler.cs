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
    /// Vordergrunddienst für den Bluetooth-Notruftaster (V.ALRT, iTAG). Er verbindet den Taster über
    /// GATT (Rückrufe an GattClientObserver.Instance), schaltet nach der Dienstsuche die
    /// Tastenmeldungen ein und liest die Batterie. Alle 30 s schreibt er BTSTimer (daran erkennen
    /// BluetoothActivity und LocationUpdate2020, dass er läuft) und sucht den gekoppelten Taster
    /// (BTDeviceName) neu, solange keine Verbindung besteht. Eine getrennte Verbindung wird in BTDeviceDisconnect vermerkt.
    /// Ohne laufenden Dienst (new BluetoothConnectionHandler()) taugen nur die Schreibbefehle.
    /// </summary>
    [Service(Name = "eu.telrivio.AlvaVel.Common.BluetoothConnectionHandler", Exported = false)]
    public class BluetoothConnectionHandler : Service
    {
        private const string TAG = "BluetoothConnectionHandler";
        private const int NotifyID = 11;
        private const int TickMilliseconds = 30000;
        // Ein Verbindungsversuch ohne Antwort des Tasters gilt nach dieser Zeit als gescheitert.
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
        /// Startet einmal den 30-s-Zeitgeber; weitere Aufrufe (Start und Bindung) ändern nichts.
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
                    // Auch eine Verbindung, die vor dem Dienst ohne ihn aufgebaut wurde, zählt.
                    connected = (_gatt != null && _state != ProfileState.Disconnected) || GattClientObserver.gatt != null;
                }
                stale?.Close();

                // Neu gesucht wird nur ein schon gekoppelter Taster; das erste Koppeln läuft über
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
        /// Verbindet den Taster. Die Suche meldet ein Gerät mit jeder Werbung; solange dieses Gerät
        /// schon verbunden ist oder verbunden wird, bleibt der Aufruf ohne Wirkung.
        /// onConnectionChanged erhält jeden neuen Verbindungszustand.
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

        // Unter _syncLock aufzurufen. Die Verbindung ist beendet: auch ProcessQueueExecutor soll sie
        // nicht mehr verwenden.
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
        /// Schaltet die Meldungen aller meldefähigen Merkmale ein (beim V.ALRT die Tastenmeldungen,
        /// beim iTAG dessen Tastenmerkmal), außer der Batterie, und liest dann die Batterie. Die
        /// Aufträge laufen nacheinander über ProcessQueueExecutor, weil Android je Verbindung nur
        /// einen offenen GATT-Auftrag annimmt.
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
                // Als Java.Lang.Object übergeben: die Überladung für Merkmale füllt die Felder nicht,
                // die der Ausführer liest.
                ProcessQueueExecutor.addProcess(new ReadWriteCharacteristic(ProcessQueueExecutor.REQUEST_TYPE_READ_CHAR, gatt, (Java.Lang.Object)level));
            }

            if (ProcessQueueExecutor.processQueueTimer == null)
            {
                ProcessQueueExecutor.RunTimer();
            }
        }

        /// <summary>
        /// Schreibt value sofort in das Merkmal. Gibt false zurück, wenn Verbindung oder Merkmal
        /// fehlen oder der Bluetooth-Stapel den Auftrag ablehnt.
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
        /// Schreibt einen Wert in das App-Verifikationsmerkmal des Tasters, z. B.
        /// RESET_TURN_OFF_VALUE, um einen laufenden Gerätealarm zurückzusetzen.
        /// </summary>
        public bool AppVerification(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, byte[] value)
        {
            return writeCharacteristic(gatt, characteristic, value);
        }
    }

    /// <summary>
    /// Zugang zum Verbindungsdienst: solange BluetoothConnectionHandler läuft, ist es dessen Instanz,
    /// sonst eine eigene, die ohne Dienst verbindet.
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
