/*
 * Shows the phone number and bill total, loads payment methods into a picker and passes an updated
 * PaymentDetail to PaymentConfirmationPage. The constructor fixes the allowed amount range from
 * the bill. OnAppearing loads the method list only while it is still empty, and IsLoading stops a
 * second load from starting before the first finishes. Choosing a fintech gateway method clears
 * IsShow, skips the amount range check and sets the amount to the bill total.
 */
using BelreNo.Models.Account.BillPayment;
using BelreNo.Models.Product;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Localization;
using Xamarin.CommunityToolkit.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Xamarin.CommunityToolkit.Extensions;
using BelreNo.Controls.Bases;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentDetailPage : BaseContentPage
    {
        private Models.Account.BillPayment.PaymentDetail _paymentDetail;
        private Models.Account.BillPayment.Bill _bill;
        private bool isLoading;
        /// <summary>
        /// Bound through BindingContext = this; it is true unless the selected method is a fintech
        /// gateway.
        /// </summary>
        public bool IsShow
        {
            get => isShow;
            set
            {
                isShow = value;
                OnPropertyChanged();
            }
        }

        public bool IsLoading
        {
            get => isLoading;
            set
            {
                isLoading = value;
                OnPropertyChanged();
            }
        }

		public ObservableRangeCollection<PaymentInfo> MethodList = new ObservableRangeCollection<PaymentInfo>();
        bool isShow = true;
        public PaymentDetailPage(Models.Account.BillPayment.PaymentDetail paymentDetail, Models.Account.BillPayment.Bill bill)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            _bill = bill;
            this.Title = TextResources.Payment;
            this.Icon = (FileImageSource)"ic_profile_credit";
            // The page is its own binding source, so IsShow and IsLoading notify the XAML through
            // OnPropertyChanged.
            BindingContext = this;
            _paymentDetail = paymentDetail;
            MSISDNLabel.Text = AppPreferences.GetMsisdn();
            BillLabel.Text = _paymentDetail.TotalBill.ToString("N0");
            MinPaymentValue.Text = 15000.ToString("N0");
            PaymentMethodPicker.ItemsSource = MethodList;
            SubmitButton.Clicked += (sender, e) => SubmitPayment();

            decimal amountB = 0;
            amountB = _paymentDetail.TotalBill;
            // The upper bound never falls below the 15000 minimum. For a bill of 8000, both the
            // bound and the prefilled amount are 15000. For a bill of 120000, they are "120,000"
            // and "120000".
            if(amountB < 15000)
            {
                MaxPaymentValue.Text = 15000.ToString("N0");
                AmountEntry.Text = 15000.ToString();
            }
            else
            {
                MaxPaymentValue.Text = amountB.ToString("N0");
                AmountEntry.Text = amountB.ToString();
            }
          
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.Title = TextResources.Payment;
            // Return visits reuse the already filled list instead of fetching it again.
            if (MethodList.Count == 0)
                LoadData();
        }

        private async void LoadData()
        {
            var items = new List<PaymentInfo>();

            if (IsLoading)
                return;

            IsLoading = true;
            var result = await Services.API.PaymentService.GetPaymentMethods();

            // The picker and the observable collection are changed on the UI thread. Any exception
            // there resets IsLoading and is logged.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    foreach (var view in result.Select((view, index) => new { view, index }))
                    {
                        items.Add(view.view);

                        // Preselects the method whose code matches the one already stored on the
                        // payment detail, if there is one.
                        if (view.view.Code == _paymentDetail.PaymentMethod?.Code)
                            PaymentMethodPicker.SelectedItem = view.view;
                    }

                    MethodList.AddRange(items);
                    // With no match, the first method becomes the selection.
                    if (PaymentMethodPicker.SelectedItem == null)
                        PaymentMethodPicker.SelectedIndex = 0;
                    // The &= can only clear IsShow here and never sets it back to true.
                    this.IsShow &= !(PaymentMethodPicker.SelectedItem as PaymentInfo).IsFintechGateway;
                    IsLoading = false;
                }
                catch (Exception ex)
                {
                    IsLoading = false;

                    Logger.SendExecption(ex, nameof(LoadData));
                }
            });
        }


        private async void SubmitPayment()
        {
      

            decimal amount = 0;
            // Text that cannot be parsed leaves amount at 0, which then fails the range check
            // unless the method is a fintech gateway.
            decimal.TryParse(AmountEntry.Text, out amount); 

            var selectedMethod = PaymentMethodPicker.SelectedItem as PaymentInfo;
            if (selectedMethod == null)
            {
                return;
            }

            // MaxPaymentValue.Text holds the N0-formatted upper bound and is parsed back into a
            // decimal. Fintech gateways bypass the range check entirely.
            if ((amount >= Convert.ToDecimal(15000) && amount <= Convert.ToDecimal(MaxPaymentValue.Text))  || selectedMethod.IsFintechGateway)
            {
                _paymentDetail.PackageName = "Postpaid Payment";
                _paymentDetail.Amount = amount;
                if (selectedMethod.IsFintechGateway)
                {
                    decimal total = 0;
                    // Formatting with N0 and parsing again rounds the bill total to whole units.
                    // If parsing fails, the entered amount is kept.
                    if (decimal.TryParse(_paymentDetail.TotalBill.ToString("N0"), out total))
                        _paymentDetail.Amount = total;
                }
              
                // Stores the matching instance from MethodList, not the picker's selected object.
                _paymentDetail.PaymentMethod = MethodList.Where(x => x.Code == selectedMethod.Code).FirstOrDefault();
                await Navigation.PushAsync(new PaymentConfirmationPage(_paymentDetail, _bill));
            }
            else
            {
                // The toast fills the localized message with the displayed minimum and maximum.
                Messenger.SendToast(string.Format(TextResources.PleaseInputPayment, MinPaymentValue.Text, MaxPaymentValue.Text));
            }
        }

        void Handle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Updates IsShow whenever the picker selection changes, so it follows the gateway flag
            // of the current method.
            if ((PaymentMethodPicker.SelectedItem as PaymentInfo).IsFintechGateway)
            {
                IsShow = false;
                return;
            }
            IsShow = true;
        }

        private void OnBackClicked(object sender, EventArgs e)
        {
            Utils.NavigationService.Pop(true);
        }

        private void HomeIconClicekd(object sender, EventArgs e)
        {
            Utils.NavigationService.BackToHome();
        }

    }
}
