/*
 * Shows a bill payment summary and, when the buy button is tapped, sends the payment one of three
 * ways based on the chosen method's code and gateway flag. A virtual-account request opens an info
 * page with its data. A fintech gateway request returns links to an external app or a store page.
 * Any other method opens a web page built from a query string. Whether the payment detail carries
 * a hybrid invoice decides the "hybrid" or "postpaid" label, and that label picks which stored
 * email is sent.
 */
using BelreNo.Controls.Bases;
using BelreNo.Extensions;
using BelreNo.Models.Account.BillPayment;
using BelreNo.Models.Product;
using BelreNo.Pages.Product;
using BelreNo.Services;
using BelreNo.Services.API;
using BelreNo.Services.API.Response;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using TransactionFintechAction = BelreNo.Actions;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentConfirmationPage : BaseContentPage
    {
        /// <summary>
        /// paymentDetail and its PaymentMethod are read right away, so they must not be null; bill
        /// is first read when the button is tapped.
        /// </summary>
        public PaymentConfirmationPage(Models.Account.BillPayment.PaymentDetail paymentDetail, Models.Account.BillPayment.Bill bill)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            Title = Localization.TextResources.Payment;
            this.Icon = "ic_profile_credit";
            BindingContext = this;

            PackageNameLabel.Text = paymentDetail.PackageName;
            // "N0" adds group separators and no decimals in the current culture, so 150000 shows
            // as "150,000" under an English culture.
            PriceLabel.Text = paymentDetail.Amount.ToString("N0");
            PaymentMethodLabel.Text = paymentDetail.PaymentMethod.Name;

            // The label is fixed once here and reused by the handler for the URL path and the
            // email choice.
            string method = paymentDetail.HybridInvoice != null ? "hybrid" : "postpaid";

            BuyButton.Clicked += async (sender, e) =>
            {
                // The URL is built on every tap, even when the web page is not the branch taken.
                // Amounts are cast to int, dropping the fraction before ".00" is appended, so
                // 12345.67 becomes "12345.00". An empty name becomes "you", a null email becomes
                // empty and a null account number becomes "_". Only the name, email and account
                // number are escaped.
                string id = $"{AppConstant.PAYMENT_GATEWAY_URL}/{method}"
                + "?AMOUNT=" + ((int)paymentDetail.TotalBill) + ".00"
                + "&AMOUNTPAID=" + ((int)paymentDetail.Amount) + ".00"
                + "&PAYMENTMETHODCODE=" + paymentDetail.PaymentMethod.Code
                + "&NAME=" + Uri.EscapeDataString(string.IsNullOrEmpty(AppPreferences.GetSubscriberName()) ? "you" : AppPreferences.GetSubscriberName())
                + "&EMAIL=" + Uri.EscapeDataString((method == "hybrid" ? AppPreferences.GetHybridEmail() : AppPreferences.GetEmail()) ?? "")
                + "&MSISDN=" + AppPreferences.GetMsisdn()
                + "&SECRET_KEY=" + await AppPreferences.GetSecretKey()
                + "&SUBSCRIBERTYPE=" + AppPreferences.GetSubscriberType()
                + "&ACCOUNTNUMBER=" + Uri.EscapeDataString(bill.AccountNumber ?? "_");

                // Codes 20 to 23 are checked before the gateway flag, so a method with one of
                // these codes takes this path even if IsFintechGateway is set.
                if (paymentDetail.PaymentMethod.Code == "20" ||
                paymentDetail.PaymentMethod.Code == "21" ||
                paymentDetail.PaymentMethod.Code == "22" ||
                paymentDetail.PaymentMethod.Code == "23")
                {
                    // Both helpers are async void, so the handler does not wait for them to
                    // finish.
                    ExecuteVirtualPaymentMethods(paymentDetail, bill);
                }
                else if (paymentDetail.PaymentMethod.IsFintechGateway)
                {
                    ExecutePayment(paymentDetail, bill);
                }
                else
                {
                    await Navigation.PushAsync(new WebViewPage(id));
                }
            };
        }

        /// <summary>
        /// A null response does nothing. Status "201" opens the returned deeplink, and any other
        /// status shows the response message as a toast.
        /// </summary>
        private async void ExecutePayment(Models.Account.BillPayment.PaymentDetail paymentDetail, Models.Account.BillPayment.Bill bill)
        {
            string method = paymentDetail.HybridInvoice != null ? "hybrid" : "postpaid";

            TransactionPostpaidInfo transactionPostpaidInfo = new TransactionPostpaidInfo
            {
                AccountNumber = bill.AccountNumber,
                Amount = paymentDetail.Amount.ToString(),
                BillAmount = paymentDetail.TotalBill.ToString(),
                Email = method == "hybrid" ? AppPreferences.GetHybridEmail() : AppPreferences.GetEmail(),
                Name = AppPreferences.GetSubscriberName(),
            };

            var json = await Services.API.PaymentService.PostpaidGatewayFintech(paymentDetail.PaymentMethod.Code, transactionPostpaidInfo);

            if (json != null)
            {
                if (json.Status == "201")
                {
                    try
                    {
                        // Code "17" shows the deeplink in an in-app web view instead of handing it
                        // to another app.
                        if (paymentDetail?.PaymentMethod?.Code == "17")
                        {
                            await Utils.NavigationService.Push(new WebViewPage(json.Actions.DeeplinkUrl), true);
                            return;

                        }


                        // TryOpenAsync returns false when nothing on the device can open the URL.
                        // The store URL for the current platform is then tried, and other
                        // platforms get no fallback.
                        if (!await OpenAppAsync(json.Actions.DeeplinkUrl))
                        {
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                await OpenAppAsync(json.Actions.PlayStoreUrl);
                            }
                            else if (Device.RuntimePlatform == Device.iOS)
                            {
                                await OpenAppAsync(json.Actions.AppStoreUrl);
                            }
                        }
                    }
                    catch
                    {
                        // Any exception above, such as a null Actions, falls back to opening a
                        // store URL directly. OpenStore accepts a null argument.
                        OpenStore(json?.Actions);
                    }
                }
                else
                {
                    Messenger.SendToast(json.Message);
                }
            }
        }

        private async Task<bool> OpenAppAsync(string url) => await Launcher.TryOpenAsync(url);

        /// <summary>
        /// Requests payment details for the virtual-account codes and pushes a page showing the
        /// returned data.
        /// </summary>
        private async void ExecuteVirtualPaymentMethods(Models.Account.BillPayment.PaymentDetail paymentDetail, Models.Account.BillPayment.Bill bill)
        {
            string method = paymentDetail.HybridInvoice != null ? "hybrid" : "postpaid";

            TransactionPostpaidInfo transactionPostpaidInfo = new TransactionPostpaidInfo
            {
                AccountNumber = bill.AccountNumber,
                Amount = paymentDetail.Amount.ToString(),
                BillAmount = paymentDetail.TotalBill.ToString(),
                Email = method == "hybrid" ? AppPreferences.GetHybridEmail() : AppPreferences.GetEmail(),
                Name = AppPreferences.GetSubscriberName(),
            };

            // IsBusy is set before the await and cleared after it, so a tap during a pending
            // request returns here without sending a second one.
            if (IsBusy)
                return;

            IsBusy = true;

            // BillAmount goes before Amount, and both are strings from the default ToString of
            // each value.
            var jsonVa = await Services.API.PaymentService.PostpaidPaymentGateway(transactionPostpaidInfo.BillAmount ,transactionPostpaidInfo.Amount, paymentDetail.PaymentMethod.Code, transactionPostpaidInfo.Email, bill.AccountNumber);

            if (jsonVa != null)
            {
                if (jsonVa.Status)
                {
                    await Utils.NavigationService.Push(new VirtualAccountPaymentInfoPage(jsonVa.Data), true);
                }
                else
                {
                    Messenger.SendToast(jsonVa.Message);
                }
            }
            else
            {
                // A null response is reported as a network connection problem.
                Messenger.SendToast(Localization.TextResources.CheckZenvezaNetworkConnection);
            }
            IsBusy = false;
        }

        /// <summary>
        /// The check passes when either store URL is non-null and its IsEmpty extension returns
        /// false. The URL opened then depends only on the platform. If that platform's URL is null,
        /// new Uri throws and the empty catch swallows it.
        /// </summary>
        private void OpenStore(TransactionFintechAction actions)
        {
            try
            {
                if (actions != null)
                {
                    if (actions.PlayStoreUrl?.IsEmpty() == false
                    || actions.AppStoreUrl?.IsEmpty() == false)
                    {
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            Device.OpenUri(new Uri(actions.PlayStoreUrl));
                        }
                        else if (Device.RuntimePlatform == Device.iOS)
                        {
                            Device.OpenUri(new Uri(actions.AppStoreUrl));
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The title is set again each time the page appears, for example after returning from
            // a pushed page.
            Title = Localization.TextResources.Payment;
        }

        void OnBackClicked(System.Object sender, System.EventArgs e)
        {
            Utils.NavigationService.Pop();
        }

        void HomeIconClicekd(System.Object sender, System.EventArgs e)
        {
            Utils.NavigationService.BackToHome();
        }
    }
}
