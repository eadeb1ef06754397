/*
 * Lets the user pay part or all of a hybrid invoice. The constructor fills the labels from the
 * invoice's current due amount and sets the accepted range: 15000 is the minimum, and the maximum
 * is the larger of 15000 and the due amount. When the page appears, it loads payment methods into
 * MethodList, which feeds the picker. On submit, a valid amount pushes a confirmation page with a
 * PaymentDetail built from the invoice, the package name and the chosen method; an invalid amount
 * shows a toast naming the range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Controls.Bases;
using BelreNo.Models.Account.BillPayment;
using BelreNo.Models.Product;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HybridPaymentPage : BaseContentPage
    {
        private Models.Account.BillPayment.HybridInvoiceSummary Data;
        private string PackageName;
        /// <summary>
        /// Serves as the picker's ItemsSource. It stays empty until LoadData succeeds, and
        /// OnAppearing uses that emptiness to decide whether to fetch.
        /// </summary>
        public ObservableRangeCollection<PaymentInfo> MethodList = new ObservableRangeCollection<PaymentInfo>();

        private bool isLoading;

        public HybridPaymentPage(Models.Account.BillPayment.HybridInvoiceSummary _data, string _packageName)
        {
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                Data = _data;
                PackageName = _packageName;
                Title = TextResources.Payment;
                Icon = "ic_profile_credit";
                BindingContext = this;
                MSISDNLabel.Text = AppPreferences.GetMsisdn();
                BillLabel.Text = _data.CurrentDue.ToAmount().ToString("N0");
                MinPaymentValue.Text = 15000.ToString("N0");
                PaymentMethodPicker.ItemsSource = MethodList;
                SubmitButton.Clicked += (sender, e) =>
                {
                    SubmitPayment();
                };
                // For example, a due amount of 9000 shows 15,000 as the maximum and prefills
                // 15000, while a due amount of 40000 shows and prefills 40000. This keeps the
                // maximum from ever falling below the minimum.
                var bill = _data.CurrentDue.ToAmount();
                if (bill < 15000)
                {
                    MaxPaymentValue.Text = 15000.ToString("N0");
                    AmountEntry.Text = 15000.ToString();
                }
                else
                {
                    MaxPaymentValue.Text = bill.ToString("N0");
                    AmountEntry.Text = bill.ToString();
                }

            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "HybridPaymentPage");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Title = TextResources.Payment;
            // A later appearance does not fetch again once methods are loaded. A failed or null
            // fetch leaves the list empty, so the next appearance retries.
            if (MethodList.Count == 0)
                LoadData();
        }

        public bool IsLoading
        {
            get
            {
                return isLoading;
            }
            set
            {
                isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        private async void LoadData()
        {
            try
            {
                // Stops overlapping fetches. IsLoading is reset on each exit path: success, null
                // result and exception.
                if (IsLoading)
                {
                    return;
                }
                IsLoading = true;
                var tempPaymentMethod = new List<PaymentInfo>();
                var bodyResult = await Services.API.PaymentService.GetPaymentMethods();
                if (!(bodyResult is null))
                {
                    // Results are gathered first so that AddRange adds them to the bound
                    // collection in one call.
                    foreach (var (view, index) in bodyResult.Select((view, index) => (view, index)))
                    {
                        tempPaymentMethod.Add(view);
                    }
                    MethodList.AddRange(tempPaymentMethod);
                    // The first method is chosen only if the user has not already picked one.
                    if (PaymentMethodPicker.SelectedItem is null)
                    {
                        PaymentMethodPicker.SelectedIndex = 0;
                    }
                    IsLoading = false;
                }
                else
                {
                    Messenger.SendToast(TextResources.NoNetworkConnectionTryAgain);
                    IsLoading = false;
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "LoadData");
                IsLoading = false;
            }
        }

        private async void SubmitPayment()
        {
            try
            {
                decimal amount = 0;
                // If the text cannot be parsed, amount stays 0, which fails the minimum check and
                // leads to the toast.
                decimal.TryParse(AmountEntry.Text, out amount);
                // The upper bound is read back from the formatted MaxPaymentValue text, so it
                // matches what the user sees. Any conversion exception is caught and logged below.
                if(amount >= 15000 && amount <= Convert.ToDecimal(MaxPaymentValue.Text))
                {
                    var selectedMethod = PaymentMethodPicker.SelectedItem as PaymentInfo;
                    // The method is looked up again in MethodList by the selected item's Code.
                    // Credit and Bill are new, empty objects.
                    var body = new Models.Account.BillPayment.PaymentDetail
                    {
                        PackageName = PackageName,
                        Amount = amount,
                        TotalBill = Data.CurrentDue.ToAmount(),
                        Credit = new Models.Account.BillPayment.UserCredit(),
                        Bill = new Models.Account.BillPayment.Bill(),
                        HybridInvoice = Data,
                        PaymentMethod = MethodList.Where(x => x.Code == selectedMethod.Code).FirstOrDefault()
                    };
                    // The same empty Bill instance from the body is also passed as the second
                    // argument.
                    await Navigation.PushAsync(new PaymentConfirmationPage(body, body.Bill));
                }
                else
                {
                    // The toast message is filled with the displayed minimum and maximum labels.
                    Messenger.SendToast(string.Format(TextResources.PleaseInputPayment, MinPaymentValue.Text, MaxPaymentValue.Text));
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "SubmitPayment");
            }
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
