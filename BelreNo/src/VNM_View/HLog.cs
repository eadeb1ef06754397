/*
 * Log of the history pages.
 */
namespace BelreNo.VNM_View
{
    public static class HLog
    {
        public static void Show(string message)
        {
            DebugHelper.WriteLine(message, true);
        }
    }
}
