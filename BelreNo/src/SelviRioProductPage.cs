/*
 * Product page bound to the SelviRio category, with its own tab icon.
 */
using Xamarin.Forms;

namespace BelreNo
{   
    public class SelviRioProductPage : ProductContentPage
    {
        public SelviRioProductPage() : base(ProductCategoryEnum.SelviRio)
        {
            Icon = (FileImageSource)"ic_selvirio.png";
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks back as handled, so the page stays.
            return true;
        }
    }
}
