/*
 * App mode valued as UserAppMode: Live, the full (Normal) mode, is 1.
 */
namespace BelreNo.Models.Settings
{
    public enum AppModeEnum
    {
        Live = 1
    }
}
