/*
 * Colours the cash-loan pop-up list draws with.
 */
using Xamarin.Forms;

namespace BelreNo.Resources
{
    public static class Colors
    {
        public static readonly Color MidAqua = Color.FromHex("#66CDAA");
        public static readonly Color White = Color.White;
    }
}
