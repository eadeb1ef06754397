/*
 * Shows the postpaid bill summary for the user's number and leads on to a payment detail page.
 * Each time the page appears, LoadData fetches bill info, fills the amount labels, keeps the bill
 * and writes it into the payment detail given to the constructor. The pay button goes forward only
 * once that data exists, and IsLoading, bound through the page itself, keeps fetches from
 * overlapping.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BillPayment = BelreNo.Models.Account.BillPayment;
using BelreNo.Services.API;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPage : Controls.Bases.BaseContentPage
    {
        private BillPayment.PaymentDetail _paymentDetail;
        private BillPayment.Bill _bill;
        private bool isLoading;
        public bool IsLoading
        {
            get => isLoading;
            set
            { 
                isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }
        public PaymentPage(BillPayment.PaymentDetail paymentDetail)
        {
            InitializeComponent();

            Title = "3Pascabayar";
            Icon = (FileImageSource)"ic_bill_info_profile";

            BindingContext = this;
            MSISDNLabel.Text = Utils.AppPreferences.GetMsisdn();

            _paymentDetail = paymentDetail;

            PayButton.Clicked += (sender, e) =>
            {
                PayBill();
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoadData();
        }

        private async void LoadData()
        {
            // A fetch still running when the page reappears makes this call return at once rather
            // than start a second request.
            if (IsLoading) return;
            IsLoading = true;

            var paymentBill = await Services.API.BillService.PostpaidInfo();

            if (paymentBill != null)
            {
                _bill = paymentBill;
                var lastBill = paymentBill.AmountInvoice + paymentBill.AmountOver;

                decimal overPaymentCalculated = 0;

                // The difference equals minus AmountInvoice, so the result is positive only for a
                // negative invoice: invoice -5000 and over 0 give lastBill -5000 and 5000 here,
                // while invoice 100000 gives 0.
                if ((paymentBill.AmountOver-lastBill) > 0)
                {
                    overPaymentCalculated = paymentBill.AmountOver - lastBill;
                }

                // Label writes run on the UI thread, and IsLoading is cleared only after they
                // finish, so a new load cannot start midway.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        LastBillLabel.Text = lastBill.ToString("N0");

                        OverPaymentLabel.Text = paymentBill.AmountOver.ToString("N0");
                        OverPaymentCalculatedLabel.Text = overPaymentCalculated.ToString("N0");

                        TotalBillLabel.Text = paymentBill.AmountInvoice.ToString("N0");

                        _paymentDetail.Bill = paymentBill;
                        _paymentDetail.TotalBill = paymentBill.AmountInvoice;

                        IsLoading = false;
                    }
                    catch (Exception e)
                    {
                        Logger.SendExecption(e, "LoadData", true, null);
                        IsLoading = false;
                    }
                });
            }
            else
            {
                // Clearing the flag on a null result lets the next appearance try again.
                IsLoading = false;
            }
        }
        
        private async void PayBill()
        {
            try
            {
                // Taps made before a bill has loaded do nothing.
                if (_paymentDetail != null && _bill != null)
                {
                    await Navigation.PushAsync(new PaymentDetailPage(_paymentDetail, _bill));
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "PayBill", true, null);
            }
        }

        void OnBackClicked(object sender, System.EventArgs e)
        {
            Utils.NavigationService.Pop(true);
        }
        void HomeIconClicekd(object sender, System.EventArgs e)
        {
            Utils.NavigationService.BackToHome();
        }
    }
}
