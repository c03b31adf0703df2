// Stand-in phone: its devices. The inputs the phone can be fed (location fixes, sensor events,
// Bluetooth LE devices and their notifications, incoming SMS, pushes, signal and SIMs) and the
// outputs of those devices, recorded in order (SMS sent, sounds, speech, vibration).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Bluetooth;

namespace StandIn
{
    public class SentSms
    {
        public string Number { get; set; }
        public string Text { get; set; }
        /// <summary>The SIM subscription the app chose (-1: the default SIM).</summary>
        public int SubscriptionId { get; set; }
        public override string ToString() => "SMS to " + Number + " (SIM " + SubscriptionId + "): " + Text;
    }

    public class PlayedSound
    {
        public string Source { get; set; }
        public float Volume { get; set; }
        public override string ToString() => "sound " + Source;
    }

    public class SpokenText
    {
        public string Text { get; set; }
        public string Language { get; set; }
        public override string ToString() => "speech (" + Language + "): " + Text;
    }

    public class BleWrite
    {
        public string Address { get; set; }
        public string Characteristic { get; set; }
        /// <summary>The descriptor written, or null for a characteristic write.</summary>
        public string Descriptor { get; set; }
        public byte[] Value { get; set; }
    }

    public class HubRegistration
    {
        public string HubPath { get; set; }
        public string ConnectionString { get; set; }
        public string RegistrationId { get; set; }
        public string PnsHandle { get; set; }
        public IList<string> Tags { get; set; }
        public override string ToString() => "hub " + HubPath + " registration " + PnsHandle + " tags " + string.Join(",", Tags);
    }

    public static partial class Phone
    {
        public static readonly List<SentSms> SmsSent = new List<SentSms>();
        public static readonly List<PlayedSound> SoundsPlayed = new List<PlayedSound>();
        public static readonly List<SpokenText> Spoken = new List<SpokenText>();
        /// <summary>Each vibration asked for, in milliseconds.</summary>
        public static readonly List<long> Vibrations = new List<long>();
        public static readonly List<BleWrite> BleWrites = new List<BleWrite>();

        static readonly List<BluetoothDevice> bleDevices = new List<BluetoothDevice>();

        /// <summary>The Bluetooth LE devices the phone knows (in range or gone).</summary>
        public static IReadOnlyList<BluetoothDevice> BleDevices
        {
            get
            {
                lock (bleDevices)
                    return bleDevices.ToList();
            }
        }

        /// <summary>Runs the action on the main (UI) thread, as the phone delivers its inputs.</summary>
        internal static void Post(Action action) => Android.OS.Looper.MainLooper.Post(action);

        internal static void RecordSms(string number, string text, int subscriptionId)
        {
            lock (SmsSent)
                SmsSent.Add(new SentSms { Number = number, Text = text, SubscriptionId = subscriptionId });
        }

        internal static void RecordSound(string source, float volume)
        {
            lock (SoundsPlayed)
                SoundsPlayed.Add(new PlayedSound { Source = source, Volume = volume });
        }

        internal static void RecordSpeech(string text, string language)
        {
            lock (Spoken)
                Spoken.Add(new SpokenText { Text = text, Language = language });
        }

        internal static void RecordBleWrite(BluetoothDevice device, Java.Util.UUID characteristic, Java.Util.UUID descriptor, byte[] value)
        {
            lock (BleWrites)
                BleWrites.Add(new BleWrite { Address = device.Address, Characteristic = characteristic?.ToString(), Descriptor = descriptor?.ToString(), Value = value?.ToArray() });
        }

        /// <summary>Clears the devices' inputs and outputs (at boot).</summary>
        internal static void ResetDevices()
        {
            lock (SmsSent) SmsSent.Clear();
            lock (SoundsPlayed) SoundsPlayed.Clear();
            lock (Spoken) Spoken.Clear();
            lock (Vibrations) Vibrations.Clear();
            lock (BleWrites) BleWrites.Clear();
            foreach (var device in BleDevices)
                BleGone(device.Address); // the connections of the phone's last run end
            lock (bleDevices) bleDevices.Clear();
            lock (PushTopics) PushTopics.Clear();
            lock (HubRegistrations) HubRegistrations.Clear();
            SmsRetrieverStarted = 0;
            lock (Purchases) Purchases.Clear();
            lock (BrowserOpened) BrowserOpened.Clear();
            lock (LocalBroadcasts) LocalBroadcasts.Clear();
            Network(true);
            PushToken = NewToken();
            BluetoothAdapter.Instance = new BluetoothAdapter();
            Android.Media.AudioManager.Reset();
            lock (Android.Gms.Location.FusedLocationProviderClient.Requests) Android.Gms.Location.FusedLocationProviderClient.Requests.Clear();
            Android.Gms.Location.FusedLocationProviderClient.Last = null;
            lock (Android.Hardware.SensorManager.Registered) Android.Hardware.SensorManager.Registered.Clear();
            lock (Android.Telephony.TelephonyManager.SignalListeners) Android.Telephony.TelephonyManager.SignalListeners.Clear();
            lock (Android.Telephony.TelephonyManager.Sims)
            {
                Android.Telephony.TelephonyManager.Sims.Clear();
                Android.Telephony.TelephonyManager.Sims[0] = Android.Telephony.SimState.Ready;
            }
            Android.Telephony.TelephonyManager.Level = 4;
        }

        // ---- Pushes ----

        /// <summary>The phone's push (FCM) token, made once per boot.</summary>
        public static string PushToken { get; private set; } = NewToken();

        /// <summary>The push topics the app is subscribed to.</summary>
        public static readonly List<string> PushTopics = new List<string>();

        /// <summary>The Notification Hub registrations the app holds, in order.</summary>
        public static readonly List<HubRegistration> HubRegistrations = new List<HubRegistration>();

        /// <summary>How often the app started the SMS retriever.</summary>
        public static int SmsRetrieverStarted { get; internal set; }

        static string NewToken() => "standin-fcm-" + Guid.NewGuid().ToString("N");

        internal static void SubscribeTopic(string topic, bool subscribe)
        {
            lock (PushTopics)
            {
                PushTopics.Remove(topic);
                if (subscribe)
                    PushTopics.Add(topic);
            }
        }

        internal static void RecordHubRegistration(WindowsAzure.Messaging.NotificationHub hub, WindowsAzure.Messaging.Registration registration)
        {
            lock (HubRegistrations)
            {
                HubRegistrations.RemoveAll(r => r.HubPath == hub.NotificationHubPath && r.PnsHandle == registration.PNSHandle);
                HubRegistrations.Add(new HubRegistration
                {
                    HubPath = hub.NotificationHubPath,
                    ConnectionString = hub.ConnectionString,
                    RegistrationId = registration.RegistrationId,
                    PnsHandle = registration.PNSHandle,
                    Tags = registration.Tags.ToList(),
                });
            }
        }

        internal static void RemoveHubRegistrations(WindowsAzure.Messaging.NotificationHub hub)
        {
            lock (HubRegistrations)
                HubRegistrations.RemoveAll(r => r.HubPath == hub.NotificationHubPath);
        }

        static IEnumerable<Type> MessagingServices()
        {
            return AppTypes
                .Where(t => !t.IsAbstract && typeof(Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom(t));
        }

        /// <summary>A push with these data pairs (and an optional notification): each messaging service of the app gets it.</summary>
        public static void Push(IDictionary<string, string> data, string title = null, string body = null, string from = null)
        {
            var message = new Firebase.Messaging.RemoteMessage(from, new Dictionary<string, string>(data ?? new Dictionary<string, string>()), title, body);
            foreach (var type in MessagingServices())
                ((Firebase.Messaging.FirebaseMessagingService)Activator.CreateInstance(type, true)).OnMessageReceived(message);
        }

        // ---- Store, browser, device ----

        /// <summary>The purchases the store reports: none unless a test sets one (Purchase).</summary>
        public static readonly List<(Plugin.InAppBilling.ItemType Type, Plugin.InAppBilling.InAppBillingPurchase Purchase)> Purchases = new List<(Plugin.InAppBilling.ItemType, Plugin.InAppBilling.InAppBillingPurchase)>();

        /// <summary>A test's own purchase: the store reports it from then on, with its signed data (the
        /// purchase as JSON) and a signature. No Play signing key is here, so the signature is random bytes.</summary>
        public static void Purchase(string productId, Plugin.InAppBilling.ItemType type = Plugin.InAppBilling.ItemType.InAppPurchase)
        {
            string id = Guid.NewGuid().ToString("N"), token = Guid.NewGuid().ToString("N");
            lock (Purchases)
                Purchases.Add((type, new Plugin.InAppBilling.InAppBillingPurchase
                {
                    Id = id,
                    ProductId = productId,
                    TransactionDateUtc = DateTime.UtcNow,
                    PurchaseToken = token,
                    State = Plugin.InAppBilling.PurchaseState.Purchased,
                    OriginalJson = System.Text.Json.JsonSerializer.Serialize(new { orderId = id, productId, purchaseState = 0, purchaseToken = token }),
                    Signature = Convert.ToBase64String(System.Security.Cryptography.RandomNumberGenerator.GetBytes(256)),
                }));
        }

        /// <summary>The pages the app opened in the browser, in order.</summary>
        public static readonly List<string> BrowserOpened = new List<string>();

        /// <summary>The in-app (LocalBroadcastManager) broadcasts, in order.</summary>
        public static readonly List<Android.Content.Intent> LocalBroadcasts = new List<Android.Content.Intent>();

        /// <summary>The app's build (versionCode) and version (versionName), as its manifest gives them.</summary>
        public static string AppBuild { get; set; } = "1";
        public static string AppVersion { get; set; } = "1.0";

        static string deviceId;

        /// <summary>The device id (ANDROID_ID): made once per data folder and kept there.</summary>
        public static string DeviceId
        {
            get
            {
                if (DataFolder == null)
                    return deviceId ??= Guid.NewGuid().ToString("N").Substring(0, 16);
                var file = System.IO.Path.Combine(DataFolder, "android_id");
                if (!System.IO.File.Exists(file))
                    System.IO.File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
                return System.IO.File.ReadAllText(file).Trim();
            }
        }

        /// <summary>The network: access and profiles (Connectivity.ConnectivityChanged fires on the main thread).</summary>
        public static void Network(bool on, bool wifi = true)
        {
            var profiles = new List<Xamarin.Essentials.ConnectionProfile>();
            if (on)
                profiles.Add(wifi ? Xamarin.Essentials.ConnectionProfile.WiFi : Xamarin.Essentials.ConnectionProfile.Cellular);
            OnMain(() => Xamarin.Essentials.Connectivity.Set(on ? Xamarin.Essentials.NetworkAccess.Internet : Xamarin.Essentials.NetworkAccess.None, profiles));
        }

        // ---- Location ----

        /// <summary>A location fix: reaches the fused location clients.</summary>
        public static void Location(double latitude, double longitude, double altitude = 0, string provider = "gps")
        {
            var location = new Android.Locations.Location(provider)
            {
                Latitude = latitude,
                Longitude = longitude,
                Altitude = altitude,
                Accuracy = 5,
                Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            };
            Android.Gms.Location.FusedLocationProviderClient.Deliver(location);
        }

        /// <summary>Turns a location provider ("gps", "network") on or off.</summary>
        public static void LocationProvider(string provider, bool enabled)
        {
            Android.Locations.LocationManager.SetProvider(provider, enabled);
        }

        // ---- Sensors ----

        /// <summary>A sensor event with its values (x, y, z, ...).</summary>
        public static void Sensor(Android.Hardware.SensorType type, params float[] values)
        {
            Android.Hardware.SensorManager.Deliver(type, values, DateTime.UtcNow.Ticks * 100);
        }

        // ---- Telephony ----

        /// <summary>The signal level, 0 (none) to 4 (great).</summary>
        public static void Signal(int level)
        {
            Android.Telephony.TelephonyManager.SetSignal(level);
        }

        /// <summary>The state of a SIM slot (slot 0 is Ready, the others Absent at first).</summary>
        public static void Sim(int slot, Android.Telephony.SimState state)
        {
            lock (Android.Telephony.TelephonyManager.Sims)
                Android.Telephony.TelephonyManager.Sims[slot] = state;
        }

        /// <summary>An incoming SMS: broadcast as android.provider.Telephony.SMS_RECEIVED.</summary>
        public static void ReceiveSms(string from, string text)
        {
            var intent = new Android.Content.Intent(Android.Provider.Telephony.Sms.Intents.SmsReceivedAction);
            intent.Extras.Values[Android.Telephony.SmsMessage.PdusExtra] = new[] { new Android.Telephony.SmsMessage(from, text, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) };
            SendBroadcast(intent);
        }

        // ---- Bluetooth LE ----

        /// <summary>A Bluetooth LE device comes in range (or is found again): running scans see it.</summary>
        public static BluetoothDevice BleDevice(string name, string address, bool bonded = false)
        {
            BluetoothDevice device;
            lock (bleDevices)
            {
                device = bleDevices.FirstOrDefault(d => d.Address == address);
                if (device == null)
                    bleDevices.Add(device = new BluetoothDevice(name, address));
            }
            device.Name = name;
            device.InRange = true;
            if (bonded)
                device.BondState = Bond.Bonded;
            BluetoothAdapter.Instance.Announce(device);
            return device;
        }

        /// <summary>Gives a device a GATT service with characteristics (each with the client config descriptor 2902).</summary>
        public static void BleService(string address, string serviceUuid, params string[] characteristicUuids)
        {
            var device = FindBle(address);
            var service = new BluetoothGattService(Java.Util.UUID.FromString(serviceUuid), GattServiceType.Primary);
            foreach (var uuid in characteristicUuids)
            {
                var characteristic = new BluetoothGattCharacteristic(Java.Util.UUID.FromString(uuid),
                    GattProperty.Read | GattProperty.Write | GattProperty.Notify, GattPermission.Read | GattPermission.Write);
                characteristic.AddDescriptor(new BluetoothGattDescriptor(Java.Util.UUID.FromString("00002902-0000-1000-8000-00805f9b34fb"),
                    GattDescriptorPermission.Read | GattDescriptorPermission.Write));
                service.AddCharacteristic(characteristic);
            }
            lock (device.Services)
            {
                device.Services.RemoveAll(s => s.Uuid.Equals(service.Uuid));
                device.Services.Add(service);
            }
        }

        /// <summary>The device sets a characteristic's value (a read answers it) and notifies its connections.</summary>
        public static void BleNotify(string address, string serviceUuid, string characteristicUuid, params byte[] value)
        {
            var device = FindBle(address);
            var service = device.Services.FirstOrDefault(s => s.Uuid.Equals(Java.Util.UUID.FromString(serviceUuid)))
                ?? throw new ArgumentException("no service " + serviceUuid + " on " + address);
            var characteristic = service.GetCharacteristic(Java.Util.UUID.FromString(characteristicUuid))
                ?? throw new ArgumentException("no characteristic " + characteristicUuid + " on " + address);
            characteristic.SetValue(value);
            List<BluetoothGatt> connections;
            lock (device.Connections)
                connections = device.Connections.ToList();
            foreach (var gatt in connections)
                gatt.Changed(characteristic);
        }

        /// <summary>The device goes out of range: its connections report Disconnected.</summary>
        public static void BleGone(string address)
        {
            var device = FindBle(address);
            device.InRange = false;
            List<BluetoothGatt> connections;
            lock (device.Connections)
                connections = device.Connections.ToList();
            foreach (var gatt in connections)
                gatt.SetState(ProfileState.Disconnected, GattStatus.Failure);
        }

        static BluetoothDevice FindBle(string address)
        {
            lock (bleDevices)
                return bleDevices.FirstOrDefault(d => d.Address == address) ?? throw new ArgumentException("no BLE device " + address);
        }
    }
}
