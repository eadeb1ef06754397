/*
 * Tells whether the device is rooted.
 */
namespace BelreNo.Services.Apis.Interfaces
{
    public interface IRootCheck
    {
        bool CheckRootedDevice();
    }
}
