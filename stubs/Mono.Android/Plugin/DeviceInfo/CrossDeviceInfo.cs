// Stand-in of Plugin.DeviceInfo: the phone's device id (StandIn.Phone.DeviceId).
namespace Plugin.DeviceInfo
{
    public interface IDeviceInfo
    {
        string Id { get; }
    }

    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }

    class DeviceInfoImplementation : IDeviceInfo
    {
        public string Id => StandIn.Phone.DeviceId;
    }
}
