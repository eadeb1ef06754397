/*
 * The analytics calls of the call and SMS log upload (Page_CallandSMShistory): a page view goes to
 * Google Analytics as the app's other pages do, an event to App Center.
 */
namespace BelreNo.VNM_View
{
    public static class Analytics
    {
        public static void TrackPage(string title)
        {
            GoogleAnalyticService.TrackPage(title);
        }

        public static void TrackEvent(string name)
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(name);
        }
    }
}
