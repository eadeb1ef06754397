/*
 * Runs the postpaid bill payment form. The constructor fills the labels and a default amount from
 * the passed payment detail. OnAppearing loads the payment methods into the picker once. The
 * submit button checks the amount and a chosen method, writes both into the same payment detail
 * object, and pushes the confirmation page with it and the bill.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using BelreNo.Localization;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentDetailPage : ContentPage
    {
        PaymentDetail _paymentDetail;
        Bill _bill;
        /// <summary>
        /// Used as the picker's ItemsSource. It stays empty until LoadData adds to it, and
        /// OnAppearing uses that emptiness to decide whether to load.
        /// </summary>
        public ObservableRangeCollection<PaymentMethodResponse> MethodList = new ObservableRangeCollection<PaymentMethodResponse>();

        public PaymentDetailPage(PaymentDetail paymentDetail, Bill bill)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            _bill = bill;
            Title = TextResources.Payment;
            Icon = (FileImageSource)ImageSource.FromFile("ic_profile_credit");

            BindingContext = this;
            _paymentDetail = paymentDetail;

            MSISDNLabel.Text = App.Identity.Msisdn;
            BillLabel.Text = _paymentDetail.TotalBill.ToString("N0");
            MinPaymentValue.Text = 15000.ToString("N0");

            PaymentMethodPicker.ItemsSource = MethodList;

            SubmitButton.Clicked += (sender, e) =>
            {
                SubmitPayment();
            };

            //set default values
            decimal totalBill = _paymentDetail.TotalBill;
            // Bills under the 15000 minimum are raised to it: a bill of 9000 gives a max and
            // amount of 15,000, while a bill of 42000 gives 42,000 for both.
            if(totalBill < 15000)
            {
                MaxPaymentValue.Text = 15000.ToString("N0");
                AmountEntry.Text = 15000.ToString();
            }
            else
            {
                MaxPaymentValue.Text = totalBill.ToString("N0");
                AmountEntry.Text = totalBill.ToString();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Title = TextResources.Payment;
            GoogleAnalyticService.TrackPage(this);
            // The load happens only while the list is empty, so coming back to this page does not
            // fetch the methods again.
            if (MethodList.Count == 0)
                LoadData();
        }

        async void LoadData()
        {
            activityLayout.LoadingStart();

            // Get Payment Method
            await TaskHelper.OnSuccess(PaymentService.GetPaymentMethods(), (List<PaymentMethodResponse> paymentMethodResult) =>
            {
                List<PaymentMethodResponse> list = new List<PaymentMethodResponse>();

                // The picker is changed on the main thread, and any exception there is only
                // logged.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        foreach (var data in paymentMethodResult.Select((view, index) => new { view, index }))
                        {
                            list.Add(data.view);

                            // The method chosen earlier is preselected by matching MethodCode; a
                            // null PaymentMethod matches nothing.
                            if (data.view.MethodCode == _paymentDetail.PaymentMethod?.MethodCode)
                            {
                                PaymentMethodPicker.SelectedItem = data.view;
                            }
                        }
                        MethodList.AddRange(list);
                        if (PaymentMethodPicker.SelectedItem == null)
                        {
                            // Falls back to the first method when no earlier choice matched.
                            PaymentMethodPicker.SelectedIndex = 0;
                        }
                    }
                    catch (Exception ex) {
                        DebugHelper.WriteLine("PaymentDetailPage LoadData() MainThread ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                });
            });

            activityLayout.LoadingFinish();
        }

        async void SubmitPayment()
        {
            decimal inputAmount = default(decimal);
            // Text that fails to parse leaves 0, which fails the minimum check below and shows the
            // toast.
            decimal.TryParse(AmountEntry.Text, out inputAmount);

            // The range is inclusive. The max comes back from its N0 text, so "42,000" converts to
            // 42000 under the current culture.
            if (inputAmount >= 15000 && inputAmount <= Convert.ToDecimal(MaxPaymentValue.Text))
            {
                PaymentMethodResponse selectedMethod = (PaymentMethodPicker.SelectedItem as PaymentMethodResponse);
                if (selectedMethod == null)
                {
                    // With no method selected, the method returns without any message.
                    return;
                }
                _paymentDetail.PackageName = "Postpaid Payment";
                _paymentDetail.Amount = inputAmount;
                // Stores the MethodList entry that shares the selected MethodCode.
                _paymentDetail.PaymentMethod = MethodList.Where(x => x.MethodCode == selectedMethod.MethodCode).FirstOrDefault();
                //analytic
                GoogleAnalyticService.TrackEvent(this, "Bill", "Payment Method", selectedMethod.MethodName);
                await Navigation.PushAsync(new PaymentConfirmationPage(_paymentDetail, _bill));
            }
            else
            {
                App.Toast.SendToast(string.Format(TextResources.PleaseInputPayment, MinPaymentValue.Text, MaxPaymentValue.Text));
            }

        }
    }
}
