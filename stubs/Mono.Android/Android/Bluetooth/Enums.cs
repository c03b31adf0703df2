// Stand-in of the Android.Bluetooth enums the app names (values as on Android).
namespace Android.Bluetooth
{
    public enum GattStatus
    {
        Success = 0,
        ReadNotPermitted = 2,
        WriteNotPermitted = 3,
        InsufficientAuthentication = 5,
        RequestNotSupported = 6,
        InvalidOffset = 7,
        InvalidAttributeLength = 13,
        InsufficientEncryption = 15,
        ConnectionCongested = 143,
        Failure = 257,
    }

    public enum ProfileState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
    }

    public enum Bond
    {
        None = 10,
        Bonded = 12,
    }

    public enum GattFormat
    {
        Uint8 = 17,
    }

    public enum GattConnectionPriority
    {
        Balanced = 0,
    }

    public enum GattServiceType
    {
        Primary = 0,
    }

    [System.Flags]
    public enum GattProperty
    {
        Read = 2,
        Write = 8,
        Notify = 16,
    }

    [System.Flags]
    public enum GattPermission
    {
        Read = 1,
        Write = 16,
    }
}
