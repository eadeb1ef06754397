/*
 * Screen orientation asked of the device.
 */
namespace BelreNo.Enums
{
    public enum OrientationView
    {
        Potrait,
        Landscape
    }
}
