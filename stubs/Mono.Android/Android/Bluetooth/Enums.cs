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
        Disconnecting = 3,
    }

    public enum Bond
    {
        None = 10,
        Bonding = 11,
        Bonded = 12,
    }

    public enum GattFormat
    {
        Uint8 = 17,
        Uint16 = 18,
        Uint32 = 20,
        Sint8 = 33,
        Sint16 = 34,
        Sint32 = 36,
    }

    public enum GattConnectionPriority
    {
        Balanced = 0,
        High = 1,
        LowPower = 2,
    }

    public enum GattServiceType
    {
        Primary = 0,
        Secondary = 1,
    }

    [System.Flags]
    public enum GattProperty
    {
        Broadcast = 1,
        Read = 2,
        WriteNoResponse = 4,
        Write = 8,
        Notify = 16,
        Indicate = 32,
    }

    [System.Flags]
    public enum GattPermission
    {
        Read = 1,
        Write = 16,
    }
}
