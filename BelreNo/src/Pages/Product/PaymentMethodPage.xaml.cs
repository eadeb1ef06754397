/*
 * Shows the payment choices for a product and feeds the chosen one to the purchase detail view.
 * The constructor prepares the product's grouped payment methods and passes the product to the
 * page's view model. Each radio button carries a PaymentInfoViewModel as its value, and the scroll
 * view's bottom padding follows the detail view's height.
 */
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Utils;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentMethodPage : Controls.Bases.BaseContentPage
    {
        /// <summary>
        /// Yields null unless BindingContext is a PaymentMethodViewModel, so the constructor needs
        /// it set once InitializeComponent returns.
        /// </summary>
        private ViewModels.PaymentMethodViewModel ViewModel => this.BindingContext as ViewModels.PaymentMethodViewModel;

        public PaymentMethodPage(ViewModels.ProductInfoViewModel product)
        {
            InitializeComponent();
            // Runs before SetProduct, so the product's payment method groups are built before the
            // view model receives it.
            product.GenerateGroupPaymentMethod();
            this.ViewModel.SetProduct(product);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AnaltyticsService.TrackScreen("Payment Method", nameof(PaymentMethodPage));
        }

        private void OnPaymentCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var radioButton = sender as RadioButton;
            var payment = radioButton.Value as PaymentInfoViewModel;
            // The radio button's Value must be a PaymentInfoViewModel, or the detail view receives
            // null.
            viewPurchaseDetail.SelectedPayment = payment;
        }

        private void OnPurchaseDetailViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(viewPurchaseDetail.Height))
            {
                // Bottom padding equals the detail view's height; a height of 120 gives padding
                // 0,0,0,120 under the scroll content.
                scrollView.Padding = new Thickness(0d, 0d, 0d, viewPurchaseDetail.Height);
            }
        }

    }
}
