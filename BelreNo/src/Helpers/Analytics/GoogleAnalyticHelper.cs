/*
 * Sends a screen view to Google Analytics (GoogleAnalyticService).
 */
namespace BelreNo.Helpers.Analytics
{
    public static class GoogleAnalyticHelper
    {
        public static void ScreenEvent(string screenName)
        {
            GoogleAnalyticService.TrackPage(screenName);
        }
    }
}
