/*
 * Product page bound to the ZenvezaProduct category, with its own icon and an empty title; its
 * OnBackButtonPressed returns true, so back presses never leave it.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class ZenvezaProductPage : ProductContentPage
    {
        public ZenvezaProductPage() : base(ProductCategoryEnum.ZenvezaProduct)
        {
            Icon = (FileImageSource)"ic_menu_product.png";
            Title = "";
        }
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
