/*
 * Identifiers of the device and its SIM, resolved through DependencyService as
 * App.DeviceIdentifier.
 */
namespace BelreNo
{
    public interface IDeviceIdentifier
    {
        string GetNetworkOperatorName();
        string GetIMEI();
        string GetMSISDN();
        string GetIMSI();
        string GetIndentifier();
        string GetIpAddress();
        string GetVersion();
    }
}
