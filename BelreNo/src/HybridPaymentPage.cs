/*
 * Shows a payment form for a hybrid invoice and hands a filled PaymentDetail to
 * PaymentConfirmationPage. The constructor fills the labels and sets the allowed range: the floor
 * is 15000 and the ceiling is the current due, raised to 15000 when the due is lower. The amount
 * field starts at that ceiling. OnAppearing loads the payment methods into MethodList, which feeds
 * the picker, and SubmitPayment checks the amount against the range before navigating. Every
 * exception is caught and logged through DebugHelper.
 */
using System.Linq;
using BelreNo.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HybridPaymentPage : ContentPage
    {
        #region Property
        private HybridInvoiceSummary Data;
        private string PackageName;
        /// <summary>
        /// Item source of PaymentMethodPicker; OnAppearing loads methods only while it is empty.
        /// </summary>
        public ObservableRangeCollection<PaymentMethodResponse> MethodList = new ObservableRangeCollection<PaymentMethodResponse>();
        #endregion

        #region Constructor
        public HybridPaymentPage(HybridInvoiceSummary _data, string _packageName)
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

                MSISDNLabel.Text = App.Identity.Msisdn;
                BillLabel.Text = _data.CurrentDue.ToAmount().ToString("N0");
                MinPaymentValue.Text = 15000.ToString("N0");
                PaymentMethodPicker.ItemsSource = MethodList;
                SubmitButton.Clicked += (sender, e) => SubmitPayment();

                // For a due of 9000 the ceiling and the prefilled amount become 15000; for a due
                // of 40000 both become 40000.
                var value = _data.CurrentDue.ToAmount();
                if (value < 15000)
                {
                    MaxPaymentValue.Text = 15000.ToString("N0");
                    AmountEntry.Text = 15000.ToString();
                }
                else
                {
                    MaxPaymentValue.Text = value.ToString("N0");
                    AmountEntry.Text = value.ToString();
                }
            }
            catch (System.Exception _e)
            {
                DebugHelper.WriteLine("HybridPaymentPage HybridPaymentPage() ===> " + _e.Message + "\n" + _e.StackTrace, true);
            }
        }
        #endregion

        #region Method
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Title = TextResources.Payment;
            GoogleAnalyticService.TrackPage(this);
            // This guard keeps the list from being fetched and appended again when the page
            // reappears, for example after returning from the confirmation page.
            if (MethodList.Count == 0)
                LoadData();
        }

        private async void LoadData()
        {
            try
            {
                activityLayout.LoadingStart();

                var items = new System.Collections.Generic.List<PaymentMethodResponse>();
                var dataList = await PaymentService.GetPaymentMethods();

                // A null result counts as a connection problem, and ShowError gets LoadData as its
                // retry action.
                if (dataList != null)
                {
                    // Copies every returned method into items in order so that one AddRange
                    // updates the picker.
                    foreach (var item in dataList.Select((view, index) => new { view, index }))
                        items.Add(item.view);

                    MethodList.AddRange(items);

                    // Picks the first method only when nothing is selected yet, so a selection
                    // made earlier is kept.
                    if (PaymentMethodPicker.SelectedItem == null)
                        PaymentMethodPicker.SelectedIndex = 0;

                    activityLayout.LoadingFinish();
                }
                else
                    activityLayout.ShowError(TextResources.Message_ConnectionProblem, false, LoadData);
            }
            catch (System.Exception _e)
            {
                DebugHelper.WriteLine("HybridPaymentPage LoadData() ===> " + _e.Message + "\n" + _e.StackTrace, true);
                activityLayout.ShowError(TextResources.Message_ConnectionProblem, false, LoadData);
            }
        }

        private async void SubmitPayment()
        {
            try
            {
                // If the text does not parse, amount stays 0, fails the 15000 floor and leads to
                // the toast.
                decimal.TryParse(AmountEntry.Text, out var amount);

                // The ceiling is read back from the N0-formatted label. With a ceiling of 40000,
                // an amount of 20000 passes, while 12000 or 50000 shows the toast.
                if (amount >= 15000 && amount <= System.Convert.ToDecimal(MaxPaymentValue.Text))
                {
                    var selectedMethod = PaymentMethodPicker.SelectedItem as PaymentMethodResponse;

                    // The method is looked up again in MethodList by MethodCode. Credit and Bill
                    // are new empty objects, and the same Bill is also passed as the second
                    // argument.
                    var paymentDetail = new PaymentDetail
                    {
                        PackageName = PackageName,
                        Amount = amount,
                        TotalBill = Data.CurrentDue.ToAmount(),
                        Credit = new UserCredit(),
                        Bill = new Bill(),
                        HybridInvoice = Data,
                        PaymentMethod = MethodList.Where(x => x.MethodCode == selectedMethod.MethodCode).FirstOrDefault()
                    };

                    // Records the chosen method name before the confirmation page is pushed.
                    GoogleAnalyticService.TrackEvent(this, "Bill", "Payment Method", selectedMethod.MethodName);
                    await Navigation.PushAsync(new PaymentConfirmationPage(paymentDetail, paymentDetail.Bill));
                }
                else
                    App.Toast.SendToast(string.Format(TextResources.PleaseInputPayment, MinPaymentValue.Text, MaxPaymentValue.Text));
            }
            catch (System.Exception _e)
            {
                DebugHelper.WriteLine("HybridPaymentPage SubmitPayment() ===> " + _e.Message + "\n" + _e.StackTrace, true);
            }
        }
        #endregion
    }
}
