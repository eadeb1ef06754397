/*
 * Summarizes a pending purchase from a product view model in a popup, then either closes it or
 * opens the payment result page for that same product.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentConfirmationPopup : PopupPage
    {
        private readonly ViewModels.ProductInfoViewModel product;

        public PaymentConfirmationPopup(ViewModels.ProductInfoViewModel product)
        {
            InitializeComponent();

            this.product = product;
            labelName.Text = product.DisplayPurchaseDetailName;
            // The view model must already have a payment selected, or this line throws.
            labelPaymentMethod.Text = product.SelectedPayment.Name;
            labelPrice.Text = product.TotalPrice;
        }

        void OnCancelClicked(object sender, EventArgs e)
        {
            Utils.NavigationService.RemovePopup(this);
        }

        async void OnPuchaseClicked(object sender, EventArgs e)
        {
            // The result page is pushed before this popup is removed and receives the same view
            // model.
            Utils.NavigationService.Push(new PaymentResultPage(product), true);
            await Utils.NavigationService.RemovePopup(this);
        }
    }
}
