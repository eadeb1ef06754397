/*
 * Screen names sent to analytics.
 */
namespace BelreNo.Helpers.Analytics
{
    public static class AnalyticConstant
    {
        public const string MAINPAGE = "MainPage";
    }
}
