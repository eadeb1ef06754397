/*
 * Language value as AppPreferences keeps it: EN (English) is 1.
 */
namespace BelreNo.Models.Product
{
    public enum LanguageType
    {
        EN = 1
    }
}
