/*
 * Code-behind for a purchase-balance page that loads vouchers through its binding-context view
 * model when constructed. Clicking a voucher view makes it the single selected one and builds the
 * page's product from that voucher. The page also pushes a transfer page and resizes its layout's
 * bottom padding to follow the detail view's height.
 */
using BelreNo.Controls.Bases;
using BelreNo.Pages.Product.Views;
using BelreNo.Utils;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamanimation;


namespace BelreNo.Pages.Product
{
    public partial class PurchaseBalancePage : BaseContentPage
    {
        /// <summary>
        /// Evaluates to null whenever BindingContext is not a PurchaseBalanceViewModel.
        /// </summary>
        ViewModels.PurchaseBalanceViewModel ViewModel => BindingContext as ViewModels.PurchaseBalanceViewModel;

        public PurchaseBalancePage()
        {
            InitializeComponent();

            // Called after InitializeComponent, because ViewModel is read from BindingContext.
            ViewModel.LoadVouchers();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AnaltyticsService.TrackScreen("Purchase Balance", "PurchaseBalancePage");
        }

        private void OnVoucherClicked(object sender, ClickedEventArgs e)
        {
            if (sender is BalanceInfoSquareView b)
            {
                // Clears every voucher before marking the clicked view, so only one remains
                // selected.
                foreach (var i in ViewModel.Vouchers)
                    i.IsSelected = false;
                b.IsSelected = true;
                // The voucher comes from the view's CommandParameter, and IsPurchaseBalance flags
                // the product for this flow.
                ViewModel.Product = new ViewModels.ProductInfoViewModel((b.CommandParameter as ViewModels.VoucherViewModel).Product, null) { IsPurchaseBalance = true };
            }
        }

        private void OnTransferPulsaClicked(object sender, System.EventArgs e)
        {
            Utils.NavigationService.Push(new TransferBalancePage(), true);
        }

        private void OnPurchaseDetailViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(viewPurchaseDetail.Height))
            {
                // Only the bottom inset changes, so a detail height of 120 gives Thickness(0, 0,
                // 0, 120).
                layout.Padding = new Thickness(0, 0, 0, viewPurchaseDetail.Height);
            }
        }
    }
}
