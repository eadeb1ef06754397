/*
 * Product page for the NCO category, giving the base page its category and setting the menu icon
 * and title.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class NCOPage : ProductContentPage
    {
        public NCOPage() : base(ProductCategoryEnum.NCO)
        {
            Icon = "ic_nco.png";
            Title = "Welratra Market";
        }

        /// <summary>
        /// Returning true reports the press as handled, so Xamarin.Forms keeps this page shown.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true; // Back Button disabled
        }
    }
}
