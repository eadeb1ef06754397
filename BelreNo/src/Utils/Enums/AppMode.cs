/*
 * App mode kept by AppPreferences, valued as UserAppMode: Normal (the full app) is 1.
 */
namespace BelreNo.Utils.Enums
{
    public enum AppMode
    {
        Normal = 1
    }
}
