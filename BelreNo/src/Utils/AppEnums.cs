/*
 * Enums that callers take in through "using static BelreNo.Utils.AppEnums".
 */
namespace BelreNo.Utils
{
    public static class AppEnums
    {
        /// <summary>
        /// Language value as AppPreferences keeps it: Id (Indonesian) is 0.
        /// </summary>
        public enum LanguageTypeEnum
        {
            Id = 0
        }
    }
}
