/*
 * The marketplace row of the dashboard: Load fetches the marketplace products and shows the row
 * only when there are some; See all opens the official store.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Dashboard.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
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
                IsVisible = products?.Any() == true;
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(Load));
            }
        }

        private void OnSeeAllTapped(object sender, EventArgs e)
        {
            Utils.NavigationService.ExecuteDeeplink(new Uri("http://market.example/officialstore"));
        }
    }
}
