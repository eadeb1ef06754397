/*
 * Loads the card layout, sizes it from the platform's screen width, then binds the product so the
 * layout's bindings fill in.
 */
using BelreNo.Interfaces;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class ProductTextView : ExtendedFrame
    {
        public ProductTextView(ProductViewModel product)
        {
            InitializeComponent();
            // If the width lookup throws, the product is never bound.
            try
            {
                // Example: a screen width of 400 gives (400 - 20) * 0.7 = 266.
                var width = (DependencyService.Get<INativeHelper>().GetDisplayScreenWidth - 20) * 0.7; 
                WidthRequest = width;
                BindingContext = product;
            }
            catch (System.Exception e)
            {
                MessageHelper.ShowConsole(e, false);
            }
        }
    }
}
