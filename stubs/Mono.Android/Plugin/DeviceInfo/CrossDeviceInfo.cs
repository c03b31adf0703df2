// Stand-in of Plugin.DeviceInfo: the phone's device id (StandIn.Phone.DeviceId) and model.
namespace Plugin.DeviceInfo
{
    public interface IDeviceInfo
    {
        string Id { get; }
        string Model { get; }
        string Version { get; }
    }

    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }

    class DeviceInfoImplementation : IDeviceInfo
    {
        public string Id => StandIn.Phone.DeviceId;
        public string Model => "StandIn";
        public string Version => "10";
    }
}
