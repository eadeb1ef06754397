/*
 * Row heights of the call and SMS history lists.
 */
namespace BelreNo.VNM_View
{
    public static class ListViewHelper
    {
        public static int callListRowHeight => 60;
        public static int smsListRowHeight => 60;
    }
}
