/*
 * The marketplace products of the home screen; hidden while there are none. A tap opens the
 * product's page in a web view.
 */
using System;
using BelreNo.Models.Product;
using Xamarin.Forms;

namespace BelreNo.Pages.Dashboard.Views
{
    public partial class WelratraMarketProductView : StackLayout
    {
        public WelratraMarketProductView()
        {
            InitializeComponent();
        }

        internal async void Load(bool useCache)
        {
            try
            {
                var products = (await Services.API.ProductService.GetMarketplaceProducts(useCache))?.Data;
                BindableLayout.SetItemsSource(layoutProducts, products);
                IsVisible = products?.Count > 0;
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(Load));
            }
        }

        private void OnProductTapped(object sender, EventArgs e)
        {
            var url = ((sender as BindableObject)?.BindingContext as ProductMarketplaceInfo)?.Url;
            if (url != null) Utils.NavigationService.Push(new WebViewPage(url, null), true);
        }
    }
}
