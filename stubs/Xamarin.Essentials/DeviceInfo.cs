// Stands in for Xamarin.Essentials AppInfo, VersionTracking, DeviceInfo and DeviceDisplay: one app version, and a plain
// generic Android phone.
namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string VersionString => "1.0.0";
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => AppInfo.VersionString;
    }

    public static class DeviceInfo
    {
        public static string Model => "Android Phone";
        public static string Manufacturer => "Generic";
        public static string VersionString => "11";
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        // 1080 x 1920 pixels at density 3: a 360 x 640 screen in device-independent units.
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 1920, 3);
    }
}
