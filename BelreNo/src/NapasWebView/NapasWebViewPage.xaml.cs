/*
 * Shows a payment web page for a top-up or postpaid bill payment and watches for its outcome. The
 * first time the page appears, it requests an order id from the account service, fetches the HTML
 * for that order and loads it into the web view. The outcome is detected two ways. Each navigation
 * downloads the navigated URL and scans its HTML, and a timer polls the payment-status service
 * every minute. Both paths feed NapasChecker, which chooses a message, shows an alert, pops to the
 * root page and disposes the timer. The timer and the TimedOutTimes counter are shared by the
 * polling and the checker, so an unresolved status ends as a timeout after six polls.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Helpers;
using BelreNo.Localization;
using BelreNo.Account;
using Plugin.GoogleAnalytics;
using System.Threading.Tasks;

namespace BelreNo.NapasWebView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NapasWebViewPage : ContentPage
    {
        public const string E_TOPUP = "E_TOPUP";
        public const string POSTPAID_DEPOSIT = "POSTPAID_DEPOSIT";
        public const string POSTPAID_BILL_PAYMENT = "POSTPAID_BILL_PAYMENT";
        NapasWebView NapasWebView;
        string orderId;
        double amount;
        string phonenumber;
        string trxType;
        double parsedbillAmount;
        /// <summary>
        /// Hidden result-flag element in the payment HTML; NapasChecker fills {0} with 0 to 4 to
        /// test for the processing, success, failed, canceled and not-found states.
        /// </summary>
        const string NAPAS_VALUE_CHECKER_FORMAT = "<input type=\"hidden\" id=\"trxResultFlag\" value=\"{0}\">";
        /// <summary>
        /// Number of polls after which an unrecognized status is reported as a timeout; with the
        /// one-minute interval that is about six minutes.
        /// </summary>
        const int TIMEOUT_LIMIT_TIMES = 6;
        TimeSpan TIMEOUT_TIME { get { return TimeSpan.FromMinutes(1); } }
        Plugin.GoogleAnalytics.Timer TimeoutTimer;
        int TimedOutTimes;

        /// <summary>
        /// The url argument is never read; the source is set later by LoadNapasWebView. Navigated
        /// is attached before any source is set, so every page load gets checked.
        /// </summary>
        public NapasWebViewPage(string url, bool useBack = false)
        {
            InitializeComponent();
            if (useBack)
                nav.SetBackIcon();
            NavigationPage.SetHasNavigationBar(this, false);

            this.NapasWebView = new NapasWebView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            this.NapasWebView.Navigated += NapasWebView_Navigated;
            NavigationPage.SetTitleIcon(this, null);
            // TIMEOUT_TIME is passed as both the first delay and the repeat interval for
            // CheckPaymentStatus.
            TimeoutTimer = new Plugin.GoogleAnalytics.Timer(CheckPaymentStatus, null, TIMEOUT_TIME, TIMEOUT_TIME);
            TimedOutTimes = 0;
            Content = NapasWebView;
        }
        /// <summary>
        /// Chains with a null url and stores the amount, phone and type for LoadNapasWebView.
        /// </summary>
        public NapasWebViewPage(double amount, string phone, string trxType = E_TOPUP) : this(null)
        {
            this.amount = amount;
            this.trxType = trxType;
            phonenumber = phone;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The null-source check limits loading to the first appearance, so returning to the
            // page does not create a new order.
            if (NapasWebView.Source == null)
                await APIHelper.Execute(LoadNapasWebView);
        }

        async Task LoadNapasWebView()
        {
            // Only a subscriber type that lowercases to "prepaid" gets an E_TOPUP order; any other
            // value takes the postpaid path.
            if (App.Identity?.SubscriberType?.ToLower() == "prepaid")
                orderId = (await AccountService.GetOrderIdNapas(E_TOPUP, amount, phonenumber)).orderId;

            else
            {
                var totalOutStanding = App.Identity.Profile?.CreditLimit;
                totalOutStanding = App.totaloutstndingbalance;

                // Example: "VND 1,250,000" has its letters and spaces removed, giving "1,250,000",
                // then its commas removed, giving "1250000", which parses to 1250000. Any value
                // containing "-" is sent as 0.
                if (totalOutStanding != null)
                {
                    string parsedbillAmount1 = Regex.Replace(totalOutStanding, "[A-Za-z ]", "");
                    parsedbillAmount1 = parsedbillAmount1.Replace(",", "");
                    string minus = "-";
                    if (parsedbillAmount1.Contains(minus))
                    {
                        parsedbillAmount = 0;
                    }
                    else
                    {
                        parsedbillAmount = double.Parse(parsedbillAmount1);
                    }

                    var postPaigBaallance = await AccountService.GetOrderIdNapasPostpaid(POSTPAID_BILL_PAYMENT, amount, parsedbillAmount, phonenumber);
                    orderId = postPaigBaallance.orderId;
                }
                else
                {
                    // With no outstanding balance known, the bill amount is sent as 0.
                    var postPaigBaallance = await AccountService.GetOrderIdNapasPostpaid(POSTPAID_BILL_PAYMENT, amount, 0, phonenumber);
                    orderId = postPaigBaallance.orderId;

                }
            }


            // Without an order id, the web view keeps a null source, so the next appearance tries
            // again.
            if (!StringHelpers.IsEmpty(orderId))
            {
                string napasHTML = null;
                await APIHelper.Execute(async () =>
                {
                    // The service result's string form is used as the HTML. Empty HTML leaves
                    // Source null, so OnAppearing reloads it later.
                    napasHTML = (await AccountService.PassPrderIOdForNapasView(orderId)).ToString().Replace("/static/assets/image/loading.gif", "loading.gif");
                    if (!StringHelpers.IsEmpty(napasHTML))
                    {
                        HtmlWebViewSource source = new HtmlWebViewSource { Html = napasHTML };
                        NapasWebView.Source = source;
                    }
                });
            }
        }

        /// <summary>
        /// Timer callback. It disposes the timer once this page has left the navigation stack. The
        /// count is raised before the request, so the sixth poll ends as a timeout even when the
        /// response is null or its status is unrecognized.
        /// </summary>
        private async void CheckPaymentStatus(object state)
        {
            if (!Navigation.NavigationStack.Any(c => c == this))
            {
                TimeoutTimer.Dispose();
                return;
            }
            TimedOutTimes++;
            ContactUsDetail response = await AccountService.CheckPaymentStatus(orderId);
            if (response != null)
                NapasChecker(response.status, true);
        }

        /// <summary>
        /// Downloads the navigated URL again with a new HttpClient and checks it with processing
        /// reporting on. Download errors are swallowed, which leaves the polling timer to find the
        /// result.
        /// </summary>
        async void NapasWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                string html;
                using (var client = new HttpClient())
                    html = await client.GetStringAsync(e.Url);
                if (!StringHelpers.IsEmpty(html))
                    NapasChecker(html, false);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Branches are tested in order and the first match wins; text containing both "FAIL" and
        /// "SUCCESS" counts as success. The timeout branch is reached only when no state marker
        /// matched.
        /// </summary>
        void NapasChecker(string text, bool bypassProcessing = true)
        {
            string message = String.Empty;
            bool isSuccessful = false;
            // Only the navigation check can report processing; polls pass bypassProcessing true,
            // so a PROCESSING status falls through to the later checks.
            if ((text.Contains(string.Format(NAPAS_VALUE_CHECKER_FORMAT, "0")) || text.Contains("PROCESSING")) && !bypassProcessing)
            {
                message = TextResources.YourTransactionIsBeingProcessed;
            }
            else if (text.Contains(string.Format(NAPAS_VALUE_CHECKER_FORMAT, "1")) || text.Contains("SUCCESS"))
            {
                isSuccessful = true;
                message = TextResources.YourTransactionIsCompleted;
                // Success also swaps the main page for a new RootPage on the UI thread.
                App.IsFromNapas = true;
                Device.BeginInvokeOnMainThread(() => Application.Current.MainPage = new RootPage());
            }
            else if (text.Contains(string.Format(NAPAS_VALUE_CHECKER_FORMAT, "2")) || text.Contains("FAIL"))
                message = TextResources.YourTransactionCouldNotBeProcessed;
            else if (text.Contains(string.Format(NAPAS_VALUE_CHECKER_FORMAT, "3")) || text.Contains("CANCELED"))
                message = TextResources.YourTransactionHasBeenCanceled;
            else if (text.Contains(string.Format(NAPAS_VALUE_CHECKER_FORMAT, "4")) || text.Contains("NOT_FOUND"))
                message = TextResources.TransactionNotFound;
            else if (text.Contains("TIME_OUT") || TimedOutTimes >= TIMEOUT_LIMIT_TIMES)
                message = TextResources.NapasTimeOut;

            // An empty message leaves the page open and the timer running.
            if (!StringHelpers.IsEmpty(message))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (isSuccessful)
                    {
                        await LoadingHelper.ShowLoading();
                        await LoadingHelper.HideLoading();
                    }
                    await DisplayAlert(string.Empty, message, TextResources.OK);
                    await Navigation.PopToRootAsync();
                });
                // The timer is disposed straight away rather than after the alert, so no further
                // poll can fire while the alert is showing.
                if (TimeoutTimer != null)
                    TimeoutTimer.Dispose();
            }
        }
    }
}
