using Xamarin.Forms;

namespace BelreNo.Controls.Bases
{
    public class BaseGrid : Grid
    {
    }
}
