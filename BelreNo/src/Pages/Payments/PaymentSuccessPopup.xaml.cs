/*
 * Shows the purchased product's price in a popup. Pressing OK closes the open popups, then removes
 * the first PaymentSelectionPage from the current navigation stack, if there is one, so back
 * navigation skips it.
 */
using System;
using System.Linq;
using BelreNo.Utils.Helpers;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentSuccessPopup : PopupPage
    {
        public PaymentSuccessPopup(ProductVendorPrice product)
        {
            InitializeComponent ();
            // A null product leaves the label text null.
            priceLabel.Text = product?.Price;
        }

        private async void OkClicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationService.PopToRootPopupPage();

                // Only the first matching page is removed.
                var paymentPage = NavigationService.CurrentPage.Navigation.NavigationStack.FirstOrDefault(x => x is PaymentSelectionPage);

                if (paymentPage != null)
                {
                    NavigationService.CurrentPage.Navigation.RemovePage(paymentPage);
                }
            }
            catch (Exception exception)
            {
                // Exceptions are caught here because an async void handler cannot pass them to a
                // caller.
                MessageHelper.Console(exception, false);
            }
        }
    }
}
