/*
 * Entry with rounded corners; the corners are drawn by the platform, so it adds nothing here.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class RoundedEntry : Entry
    {
    }
}
