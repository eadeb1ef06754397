/*
 * Xamarin.Forms page that hands the WelratraMarket category to its ProductContentPage base and
 * sets its icon and title.
 */
using Xamarin.Forms;

namespace BelreNo {
    /// <summary>
    /// Page for the WelratraMarket product type.
    /// </summary>
    public class WelratraMarketPage : ProductContentPage {
        public WelratraMarketPage() : base (ProductCategoryEnum.WelratraMarket) {
            Icon = "ic_menu_market.png"; Title = "Welratra Market";
        }
        protected override async void OnAppearing() {
            base.OnAppearing();
        }
        protected override bool OnBackButtonPressed() {
            // Returning true marks the back press as handled, so it doesn't pop this page.
            return true;
        }
    }
}
