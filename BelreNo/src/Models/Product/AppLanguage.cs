/*
 * Language value as AppPreferences keeps it: ID (Indonesian) is 0.
 */
namespace BelreNo.Models.Product
{
    public enum AppLanguage
    {
        ID = 0
    }
}
