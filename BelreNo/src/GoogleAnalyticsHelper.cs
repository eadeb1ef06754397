/*
 * Sends an event without a label to Google Analytics (GoogleAnalyticService).
 */
namespace BelreNo
{
    public static class GoogleAnalyticsHelper
    {
        public static void logEvent(string category, string action)
        {
            GoogleAnalyticService.TrackEvent(null, category, action, string.Empty);
        }
    }
}
