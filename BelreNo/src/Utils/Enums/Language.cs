/*
 * Language value kept by AppPreferences and sent in requests (SettingsViewModel stores 0 for "id"
 * and 1 for "en"): ID, Indonesian, is 0.
 */
namespace BelreNo.Utils.Enums
{
    public enum Language
    {
        ID = 0
    }
}
