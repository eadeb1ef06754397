// Stands in for Xam.Plugin.DeviceInfo (Plugin.DeviceInfo): the phone that Xamarin.Essentials.DeviceInfo's stand-in describes.
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string Model { get; }
        string Version { get; }
        string Manufacturer { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }

    public class DeviceInfoImplementation : IDeviceInfo
    {
        public string Model => Xamarin.Essentials.DeviceInfo.Model;
        public string Version => Xamarin.Essentials.DeviceInfo.VersionString;
        public string Manufacturer => Xamarin.Essentials.DeviceInfo.Manufacturer;
    }
}
