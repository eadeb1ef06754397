/*
 * Code-behind for the payment chooser: header taps send their markup group number to the view
 * model, method buttons send their bound payment item to run, and the transfer option opens a
 * number popup for signed-in users or offers login to guests. Every handler reads the view model
 * back from BindingContext, which the constructor sets.
 */
using System;
using BelreNo.Localization;
using BelreNo.Pages.BasePages;
using BelreNo.Pages.Payments;
using BelreNo.Pages.Payments.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Payments
{
    public partial class PaymentSelectionPage : NewBasePage
    {
        PaymentSelectionPageViewModel viewModel { get => BindingContext as PaymentSelectionPageViewModel; }

        public PaymentSelectionPage(BelreNo.Product product, ProductVendor vendor) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            BindingContext = new PaymentSelectionPageViewModel(product, vendor);
        }
        void GroupTapped(object sender, EventArgs e)
        {
            var paymentGroup = (e as TappedEventArgs).Parameter as string;
            // int.Parse throws on a missing or non-numeric parameter; each header in the markup
            // passes a fixed digit, such as "2" for e-wallet.
            viewModel.ChangeSelectedBox(int.Parse(paymentGroup));
        }
        void BaseButton_Clicked(object sender, EventArgs e)
        {
            // CommandParameter is bound to the whole repeater row, so this is the ProductPayment
            // that row shows.
            var paymentGroup = (sender as Button).CommandParameter as ProductPayment;
            viewModel.ExecutePayment(paymentGroup);
        }

        async public void TransferPackageClicked(object sender, EventArgs ea)
        {
            try
            {
                viewModel.ChangeSelectedBox(5);
                _ = (TappedEventArgs)ea;
                if (App.Identity.IsAuthenticated)
                {
                    await Navigation.PushPopupAsync(new AddNumberPopUp(viewModel.Product));
                }
                else
                {
                    // True only when the user picks Yes.
                    if (await App.Root.RootDetail.DisplayAlert(TextResources.Sorry, TextResources.PleaseLogin, TextResources.Yes, TextResources.No))
                    {
                        NavigationService.OpenLoginPage();
                    }

                    return;
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductDetailPage TransferPackageClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
    }
}
