/*
 * Column header of the call and SMS history lists; headerType names the column a list is sorted by.
 */
using Xamarin.Forms;

namespace BelreNo.VNM_View
{
    public class HeaderLayout : Grid
    {
        public enum headerType
        {
            number,
            startDateTime,
            duration
        }
    }
}
