/*
 * Shows a package payment summary and, when the buy button is tapped, opens a web view on a
 * payment gateway URL built from the payment detail, the bill and the signed-in identity. The URL
 * is built once here and captured by the click handler.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentConfirmationPage : ContentPage
    {
        public PaymentConfirmationPage(PaymentDetail paymentDetail, Bill bill)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            Title = Localization.TextResources.Payment;

            Icon = "ic_profile_credit";
            BindingContext = this;

            PackageNameLabel.Text = paymentDetail.PackageName;
            // N0 adds group separators and drops decimals, e.g. 150000 shows as 150,000 under
            // en-US.
            PriceLabel.Text = paymentDetail.Amount.ToString("N0");
            PaymentMethodLabel.Text = paymentDetail.PaymentMethod.MethodName;
            // A non-null HybridInvoice picks the hybrid gateway path and the hybrid email.
            var userType = paymentDetail.HybridInvoice != null ? "hybrid" : "postpaid";

            // The int casts drop fractions, so 150000.75 is sent as 150000.00; a null email is
            // sent empty and a null account number as "-".
            var paymentUrl = $"{Constant.PAYMENT_GATEWAY_URL}/{userType}?AMOUNT={(int)paymentDetail.TotalBill}.00&AMOUNTPAID={(int)paymentDetail.Amount}.00&PAYMENTMETHODCODE={paymentDetail.PaymentMethod.MethodCode}&NAME={"you"}&EMAIL={Uri.EscapeDataString((userType == "hybrid" ? App.Identity.Profile.EmailHybrid : App.Identity.Profile.Email) ?? "")}&MSISDN={App.Identity.Msisdn}&SECRET_KEY={App.Identity.SecretKey}&SUBSCRIBERTYPE={App.Identity.SubscriberType}&ACCOUNTNUMBER={Uri.EscapeDataString(bill.AccountNumber ?? "-")}";

            BuyButton.Clicked += async (sender, e) =>
            {
                await Navigation.PushAsync(new WebViewPage(paymentUrl, false));
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The title is set again on each appearance, not only in the constructor.
            Title = Localization.TextResources.Payment;

            GoogleAnalyticService.TrackPage(this);
        }
    }
}
