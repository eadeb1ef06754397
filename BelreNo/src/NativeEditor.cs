/*
 * Editor drawn by the platform's own text view.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class NativeEditor : Editor
    {
    }
}
