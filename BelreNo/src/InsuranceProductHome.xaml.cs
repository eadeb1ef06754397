/*
 * Insurance category page: it passes the category to the ProductContentPage base, logs a page view
 * on each appearance, and opens a list, help or history page for the selected product.
 */
using System;
using Xamarin.Forms;

namespace BelreNo
{
    public class InsuranceProductHome : ProductContentPage
    {
        #region constructors
        public InsuranceProductHome() : base(ProductCategoryEnum.Insurance)
        {
            Icon = "ic_menu_market.png";
            Title = "Insurance Test";
        }

        #endregion

        #region Methods 
        protected override void OnAppearing()
        {
            base.OnAppearing();

            GoogleAnalyticService.TrackPage(this);
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the page is not popped.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// H5, H4 and H6 open an InsuranceProductList for that id, H8 opens the history help and H7
        /// the history; matching is case-sensitive and other ids do nothing.
        /// </summary>
        protected override async void ProductCustomDetailCommand(Product product)
        {
            if (product.ProductId.Equals("H5"))
            {
                await Navigation.PushAsync(new InsuranceProductList("H5"));
            }
            else if (product.ProductId.Equals("H4"))
            {
                await Navigation.PushAsync(new InsuranceProductList("H4"));
            }
            else if (product.ProductId.Equals("H6"))
            {
                await Navigation.PushAsync(new InsuranceProductList("H6"));
            }
            else if (product.ProductId.Equals("H8"))
            {
                await Navigation.PushAsync(new InsuranceHistoryHelp());
            }
            else if (product.ProductId.Equals("H7"))
            {
                await Navigation.PushAsync(new InsuranceHistory());
            }
        }

        /// <summary>
        /// Returns null instead of a dummy ProductResponse.
        /// </summary>
        protected override ProductResponse GetDummyResponse()
        {
            
             return null;
        }
        #endregion

    }
}
