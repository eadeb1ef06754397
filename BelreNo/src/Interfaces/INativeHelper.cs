/*
 * What the shared code asks of the device: screen size, OS version, identifiers, the push token,
 * the privacy-policy address, opening another app, orientation and the running culture. Each
 * platform registers an implementation with DependencyService; App.NativeHelper returns it.
 */
using System.Globalization;
using System.Threading.Tasks;
using BelreNo.Enums;

namespace BelreNo.Interfaces
{
    public interface INativeHelper
    {
        double GetDisplayScreenWidth { get; }
        double GetDisplayScreenHeight { get; }
        int OSVersion { get; }
        string UniqueIdentifier { get; }
        bool IsLowDevice { get; }
        string FirebaseToken { get; }
        string GetDeviceManufacturer { get; }
        string PrivacyUrl { get; }

        double GetDeviceWidth();
        Task<string> GetFirebaseToken();
        Task<bool> LaunchApp(string url);
        void RequestOrientation(OrientationView orientation);
        void SetCulture(CultureInfo culture);
    }
}
