/*
 * Shows the outcome of a product purchase or a voucher redemption: each constructor starts the
 * matching view-model action, then starts two looping pulse animations. A shared run counter is
 * bumped on each start and on disappearing, so loops from an earlier run stop themselves. The
 * button handlers either go home or go home and switch tabs. For vouchers, the back button's text
 * follows the payment status.
 */
using BelreNo.Controls.Bases;
using BelreNo.Pages.Dashboard;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Utils;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentResultPage : BaseContentPage
    {
        /// <summary>
        /// Set only by the voucher constructor; it changes the back button's behaviour and label.
        /// </summary>
        private bool isVoucher;
        private bool isAnimating;
        /// <summary>
        /// Generation counter for the animation loops. A start sets it to 1, for example;
        /// disappearing then makes it 2, so loops holding 1 end after their current cycle.
        /// </summary>
        private int animationRun;
        /// <summary>
        /// The constructors dereference this right after InitializeComponent, so the binding
        /// context must already be a PaymentResultViewModel by then.
        /// </summary>
        private PaymentResultViewModel ViewModel => BindingContext as PaymentResultViewModel;

        public PaymentResultPage(ProductInfoViewModel product)
        {
            InitializeComponent();

            ViewModel.Product = product;
            ViewModel.ExecutePurchase();

            StartAnimatation();
        }

        public PaymentResultPage(string voucherNumber)
        {
            InitializeComponent();

            isVoucher = true;
            ViewModel.VoucherCode = voucherNumber;
            // A voucher has no product, so a blank one with loading off and an empty price is
            // assigned.
            ViewModel.Product = new ProductInfoViewModel
            {
                IsLoading = false,
                TotalPrice = string.Empty
            };
            ViewModel.ExecuteVoucherRedeem();

            StartAnimatation();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AnaltyticsService.TrackScreen("Payment Result", "PaymentResultPage");
            // The constructor covers the first appearance; this restarts the loops only after
            // OnDisappearing has stopped them.
            if (!isAnimating)
                StartAnimatation();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            isAnimating = false;
            animationRun++;
        }

        private async void StartAnimatation()
        {
            isAnimating = true;
            // The second pulse starts 375 ms after the first, but only if no disappear or restart
            // has changed the run in between.
            var run = ++animationRun;
            AnimatePulseOne();
            await Task.Delay(375);
            if (run != animationRun)
                return;
            AnimatePulseTwo();
        }

        private async void AnimatePulseOne()
        {
            var run = animationRun;
            viewPulse1.ScaleTo(3, 750);
            viewPulse1.FadeTo(0, 750);
            // Each cycle scales and fades for 750 ms, resets at 1000 ms and pauses 500 ms, so each
            // pulse repeats every 1.5 s.
            await Task.Delay(1000);
            viewPulse1.Scale = 1;
            viewPulse1.Opacity = 1;
            await Task.Delay(500);
            if (run != animationRun)
                return;
            AnimatePulseOne();
        }

        private async void AnimatePulseTwo()
        {
            var run = animationRun;
            viewPulse2.ScaleTo(3, 750);
            viewPulse2.FadeTo(0, 750);
            await Task.Delay(1000);
            viewPulse2.Scale = 1;
            viewPulse2.Opacity = 1;
            await Task.Delay(500);
            if (run != animationRun)
                return;
            AnimatePulseTwo();
        }

        private void OnBackToHomeClicked(object sender, EventArgs e)
        {
            // A failed voucher redemption only removes this page instead of returning home.
            if (isVoucher && !ViewModel.PaymentStatus)
            {
                Utils.NavigationService.Remove(this);
                return;
            }

            Utils.NavigationService.BackToHome();
            (Utils.NavigationService.TabbedPage.Children[0] as DashboardPage).RefreshSummaryProfile();
        }

        private void OnBuyPackageClicked(object sender, EventArgs e)
        {
            Utils.NavigationService.BackToHome();
            Utils.NavigationService.TabbedPage.SwitchTab(1);
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only voucher pages relabel the back button.
            if (isVoucher)
                buttonBack.Text = ViewModel.PaymentStatus ? Localization.TextResources.BackToDashboard : Localization.TextResources.Back;
        }
    }
}
