/*
 * Code-behind for the reload page: the constructor builds the XAML view and binds it to a new
 * ReloadPageViewModel, which drives the voucher, transfer and authentication-code fields. Each
 * appearance logs a page view, and tapping an electronic reload tile opens that product's detail
 * page.
 */
using System;
using BelreNo.Controls;
using BelreNo.Pages.BasePages;
using BelreNo.Pages.Product;
using BelreNo.ViewModels.Pages.Accounts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Accounts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReloadPage : NewBasePage
	{
		public ReloadPage () : base(ProductCategoryEnum.Home)
		{
			InitializeComponent ();
			BindingContext = new ReloadPageViewModel ();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			GoogleAnalyticService.TrackPage(this);
		}

        void ProductClicked(object sender, System.EventArgs e)
        {
            var BaseButton = (sender as BaseButton);
            // Each tile's CommandParameter is bound to its whole item from ListProductVoucher, so
            // this cast yields the tapped product's view model.
            var product = BaseButton.CommandParameter as ProductViewModel;

            Navigation.PushAsync(new ProductDetailPage(product, false, null, ""));
        }

       
    }
}
