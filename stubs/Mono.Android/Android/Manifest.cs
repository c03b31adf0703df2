// Stand-in of Android.Manifest: the permission names the app asks for.
namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessBackgroundLocation = "android.permission.ACCESS_BACKGROUND_LOCATION";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";
            public const string ActivityRecognition = "android.permission.ACTIVITY_RECOGNITION";
            public const string BatteryStats = "android.permission.BATTERY_STATS";
            public const string BindJobService = "android.permission.BIND_JOB_SERVICE";
            public const string BindNotificationListenerService = "android.permission.BIND_NOTIFICATION_LISTENER_SERVICE";
            public const string BindQuickSettingsTile = "android.permission.BIND_QUICK_SETTINGS_TILE";
            public const string BindVoiceInteraction = "android.permission.BIND_VOICE_INTERACTION";
            public const string Bluetooth = "android.permission.BLUETOOTH";
            public const string BluetoothAdmin = "android.permission.BLUETOOTH_ADMIN";
            public const string BluetoothPrivileged = "android.permission.BLUETOOTH_PRIVILEGED";
            public const string BodySensors = "android.permission.BODY_SENSORS";
            public const string CallPhone = "android.permission.CALL_PHONE";
            public const string Camera = "android.permission.CAMERA";
            public const string DevicePower = "android.permission.DEVICE_POWER";
            public const string ForceBack = "android.permission.FORCE_BACK";
            public const string Internet = "android.permission.INTERNET";
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
            public const string ReceiveBootCompleted = "android.permission.RECEIVE_BOOT_COMPLETED";
            public const string ReceiveSms = "android.permission.RECEIVE_SMS";
            public const string RequestIgnoreBatteryOptimizations = "android.permission.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS";
            public const string SendSms = "android.permission.SEND_SMS";
            public const string SetAlwaysFinish = "android.permission.SET_ALWAYS_FINISH";
            public const string SignalPersistentProcesses = "android.permission.SIGNAL_PERSISTENT_PROCESSES";
            public const string UseBiometric = "android.permission.USE_BIOMETRIC";
            public const string UseFingerprint = "android.permission.USE_FINGERPRINT";
            public const string WakeLock = "android.permission.WAKE_LOCK";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string WriteUserDictionary = "android.permission.WRITE_USER_DICTIONARY";
        }
    }
}
