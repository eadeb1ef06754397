/*
 * Shows a confirmation popup for a product purchase and, once the user confirms, routes the
 * purchase to one of several payment flows. The flow is chosen from the insurance flag, the
 * product's category and campaign values, and the selected payment method's code and Rest flag.
 * The constructor stores the selection and fills the labels. PositiveClicked calls Buy, which
 * guards against repeated taps with isBuyTapped, disables both buttons and awaits the matching
 * Execute method. Several flows close every popup, remove any PaymentSelectionPage from the
 * navigation stack, then open a web page, external app, store page or success popup. Buy's finally
 * block re-enables the buttons and logs analytics whatever the outcome.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BelreNo.Controls.Popups;
using BelreNo.Controls.Popups.PaymentMethods;
using BelreNo.Localization;
using BelreNo.Payment;
using BelreNo.Utils;
using BelreNo.Utils.Enums;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Interfaces;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentConfirmationPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Analytics service resolved from the dependency service in the constructor; Buy's finally
        /// logs every confirm attempt through it with the payment method name.
        /// </summary>
        readonly IFacebookAnalytic facebookAnalytic;
        /// <summary>
        /// Set from product.campaign only when that has a value, true when it equals 1. A true
        /// value sends Buy to the redeem flow ahead of any payment method check.
        /// </summary>
        bool isCampaign = false;
        /// <summary>
        /// Re-entry guard for Buy: while true, a further call skips all payment branches. Each
        /// Execute method and Buy's finally set it back to false.
        /// </summary>
        bool isBuyTapped = false;
        BelreNo.Product product;
        ProductVendor selectedVendor;
        ProductVendorPrice selectedVendorPrice;
        ProductPayment selectedPayment;
        /// <summary>
        /// Static, so one value is shared by every instance. Buy's finally sets it to true after
        /// any confirm attempt, and nothing in this class sets it back.
        /// </summary>
        public static bool isRecentPurchased = false;
        /// <summary>
        /// When true, Buy ignores every other branch and passes insuranceCreateRequest to
        /// ExecuteInsurancePayment. The request defaults to null for ordinary purchases.
        /// </summary>
        bool isInsurance = false;
        InsuranceCreateRequest insuranceCreateRequest;
        /// <summary>
        /// Stores the selection and fills the three labels, so product, selectedVendorPrice and
        /// selectedPayment must not be null here. selectedVendor is only stored, but the payment
        /// flows dereference it later.
        /// </summary>
        public PaymentConfirmationPopup(BelreNo.Product product, ProductVendor selectedVendor, ProductVendorPrice selectedVendorPrice, ProductPayment selectedPayment, bool isInsurance = false, InsuranceCreateRequest insuranceCreateRequest = null)
        {
            InitializeComponent();
            facebookAnalytic = DependencyService.Get<IFacebookAnalytic>();
            // Sizes the popup frame to 60% of the display height; for example, a height of 800
            // gives 480.
            frameLayout.HeightRequest = App.NativeHelper.GetDisplayScreenHeight * .6;
            this.product = product;
            this.selectedVendor = selectedVendor;
            this.selectedVendorPrice = selectedVendorPrice;
            this.selectedPayment = selectedPayment;
            this.isInsurance = isInsurance;
            this.insuranceCreateRequest = insuranceCreateRequest;
            labelProductName.Text = product.ProductName;
            labelProductPrice.Text = selectedVendorPrice.Price;
            labelPaymentSelected.Text = selectedPayment.MethodName;
        }

        /// <summary>
        /// Cancel button handler; closes this popup without starting any payment.
        /// </summary>
        async void NegativeClicked(object sender, EventArgs e)
        {
            await NavigationService.RemovePopupPage(this);
        }

        /// <summary>
        /// Confirm button handler; all the work happens in Buy.
        /// </summary>
        async void PositiveClicked(object sender, EventArgs e)
        {
            await Buy();
        }

        /// <summary>
        /// Exceptions thrown by a flow are caught and logged here, and the finally block runs
        /// whether a flow ran, failed or was skipped by the guard.
        /// </summary>
        public async Task Buy()
        {
            try
            {
                if (!isBuyTapped)
                {
                    isBuyTapped = true;
                    // Shows the spinner and disables both buttons, so neither confirm nor cancel
                    // can be tapped while a flow is running.
                    loadingIndicator.IsRunning = isBuyTapped;
                    cancelButton.IsEnabled = okButton.IsEnabled = !isBuyTapped;
                    // When campaign is null, isCampaign keeps whatever value it already had.
                    if (product.campaign.HasValue)
                    {
                        isCampaign = product.campaign.Value == 1;
                    }
                   
                    // Branch order matters. Insurance wins over everything. Next, a CategoryId of
                    // "-99" or a campaign routes to redeem before any payment method code is
                    // examined.
                    if (isInsurance)
                    {
                        await ExecuteInsurancePayment(insuranceCreateRequest);
                    }
                    else if (product.CategoryId == "-99" || isCampaign)
                    {
                        await ExecuteRfuRedeem();
                    }
                    else if (selectedPayment.MethodCode == "00" || selectedPayment.MethodCode == "11")
                    {
                        await ExecutePurchaseBalance();
                    }
                    else if (selectedPayment.MethodCode == "20" || selectedPayment.MethodCode == "21" || selectedPayment.MethodCode == "22" || selectedPayment.MethodCode == "23")
                    {
                        // Codes "20" to "23" hand off to a bottom sheet bound to a view model
                        // carrying product, code, vendor id and plan name. All popups, this one
                        // included, are closed before the sheet is pushed.
                        PaymentMethodBottomSheet page = new PaymentMethodBottomSheet(selectedPayment.MethodCode, product);
                        page.BindingContext = new PaymentMethodViewModel()
                        {
                            ProductDetail = product,
                            PaymentMethod = selectedPayment.MethodCode,
                            SelectedVendor = selectedVendor.VendorId,
                            ServicePlanName = selectedVendorPrice.PlanName
                        };
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
                        await NavigationService.PushPopup(page);
                    }
                    //Payment fintech
                    else if (selectedPayment.Rest)
                    {
                        await ExecutePaymentEwallet();
                    }
                    else
                    {
                        await ExecutePurchaseCreditCard();

                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; the user sees no message from this catch.
                MessageHelper.Console(ex);
            }
            finally
            {
                // Runs even when the guard skipped every branch or a flow threw.
                isRecentPurchased = true;
                isBuyTapped = false;
                loadingIndicator.IsRunning = isBuyTapped;
                cancelButton.IsEnabled = okButton.IsEnabled = !isBuyTapped;
                // Fire-and-forget work off the UI thread: refreshes home profile info, reloads the
                // profile into App.Identity, then reports "CPA" product performance. The popup
                // does not wait for any of it.
                Task.Run(async () =>
                {
                    await App.Identity.UpdateHomeProfileInfo();
                    await TaskHelper.OnSuccess(AccountService.GetProfile(), (obj) =>
                    {
                        App.Identity.Update(obj);
                    }, false, false);
                    await ProductService.ProductPerformance(product.ProductId, "CPA");
                });
                facebookAnalytic.LogPurchase(new ProductViewModel(product), selectedPayment.MethodName);
                // Without UTM data, checkout is tracked by product name and MSISDN; with UTM data,
                // the UTM source and short link are tracked instead.
                if (product?.Utm == null)
                {
                    GoogleAnalyticService.TrackProductPerformance(product?.ProductName,
                                                                         "Checkout", App.Identity?.Msisdn);
                }
                else
                {
                    GoogleAnalyticService.TrackUTMSource(product?.Utm?.UtmSource, product?.LinkShortener, "Checkout");
                }
            }
        }
        /// <summary>
        /// Asks the server whether the MSISDN is active for this product, returning true only for
        /// Status true with Code 1. Status false with Code 500 shows the server message in a popup
        /// titled "Sorry" for English users and "Maaf" otherwise. Any other combination, or a null
        /// response, shows a diagnostic toast and returns false.
        /// </summary>
        private async Task<bool> IsMsisdnActive(string productId)
        {
            CheckMSISDNResponse response = await AccountService.CekMSISDNActiveStatus(productId);
            if(response!=null){
                if (response.Status == false && response.Code == 500)
                {
                    if (App.Identity.Language == UserLanguage.English)
                    {
                        await Navigation.PushPopupAsync(new MessagePopup(response.Message, "Sorry"));
                    }
                    else
                    {
                        await Navigation.PushPopupAsync(new MessagePopup(response.Message, "Maaf"));
                    }
                    return false;
                }
                else if (response.Status == true && response.Code == 1)
                {
                    return true;
                }
                else
                {
                    ToastHelper.SendToast("CheckMSISDNStatus - result is wrong. Status = " + response.Status.ToString() + " Code " + response.Code.ToString());               
                    return false;
                }
            }
            else
            {
                ToastHelper.SendToast("CheckMSISDNStatus - Server Response null");
                return false;
            }
        }
        /// <summary>
        /// After the active check passes, builds a gateway URL and opens it in a WebViewPage. The
        /// URL carries product, amount, a fresh GUID transaction id, MSISDN, vendor, plan, method
        /// code, categories, device, UTM fields and IMEI. Only the product name, plan and category
        /// names are URI-escaped; the other values are appended as they are.
        /// </summary>
        private async Task ExecutePurchaseCreditCard()
        {
            try
            {
                if (await IsMsisdnActive(product.ProductId))
                {
                    // The amount is the displayed price upper-cased, stripped of "IDR", "RP", dots
                    // and spaces, with ".00" appended. For example, "Rp 15.000" becomes "RP
                    // 15.000", then "15000", then "15000.00".
                    string purchaseLink = Constant.PAYMENT_GATEWAY_URL + "/product?" +
                                   "PRODUCTNAME=" + Uri.EscapeDataString(product.ProductName ?? string.Empty) +
                                   "&AMOUNT=" + selectedVendorPrice.Price.ToUpper().Replace("IDR", "").Replace("RP", "").Replace(".", "").Replace(" ", "") + ".00" +
                                   "&TRANSIDMERCHANT=" + Guid.NewGuid() +
                                   "&NAME=you" +
                                   "&EMAIL=you@mail.com" +
                                   "&MSISDN=" + App.Identity.Msisdn +
                                   "&PRODUCTID=" + product.ProductId +
                                   "&VENDORID=" + selectedVendor.VendorId +
                                   "&SERVICEPLAN=" + Uri.EscapeDataString(selectedVendorPrice.PlanName ?? string.Empty) +
                                   "&PAYMENTMETHODCODE=" + selectedPayment.MethodCode +
                                   "&SUBCATEGORY=" + Uri.EscapeDataString(product.SubCategoryName ?? string.Empty) +
                                   "&CATEGORY=" + Uri.EscapeDataString(product.CategoryName ?? string.Empty) +
                                   "&DEVICE=" + App.DeviceInfo.Model +
                                   "&UTM=" + product.Utm?.Utm +
                                   "&UTMSOURCE=" + product.Utm?.UtmSource +
                                   "&UTMCAMPAIGN=" + product.Utm?.UtmCampaign +
                                   "&UTMCONTENT=" + product.Utm?.UtmContent +
                                   "&UTMMEDIUM=" + product.Utm?.UtmMedium +
                                   "&UTMTERM=" + product.Utm?.UtmTerm +
                                   "&IMEI=" + App.Identity?.Imei;
                    GoogleAnalyticService.TrackPurchase(product);

                    // Closes every open popup, including this one, before navigating.
                    if (PopupNavigation.Instance.PopupStack != null && PopupNavigation.Instance.PopupStack.Any())
                    {
                        await PopupNavigation.Instance.PopAllAsync();
                    }
                    // Removes the payment selection page from the stack, so backing out of the web
                    // page skips past it.
                    var paymentPage = NavigationService.CurrentPage.Navigation.NavigationStack.FirstOrDefault(x => x is PaymentSelectionPage);
                    if (paymentPage != null)
                    {
                        NavigationService.CurrentPage.Navigation.RemovePage(paymentPage);
                    }
                    await App.Root?.Detail?.Navigation.PushAsync(new WebViewPage(purchaseLink));
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
            finally
            {
                // Clears the guard even when the active check fails or navigation throws.
                isBuyTapped = false;
            }
        }

        /// <summary>
        /// Returns without a further message when the MSISDN is not active, because IsMsisdnActive
        /// has already informed the user. Otherwise it requests a fintech payment with an empty
        /// PaymentDetailRequest. A non-null response goes to ProcessResponsePaymentGatewayFintech;
        /// a null one shows a service-problem toast.
        /// </summary>
        async Task ExecutePaymentEwallet()
        {
            try
            {
                if (!await IsMsisdnActive(product.ProductId))
                {
                    return;
                }
                GoPayResponse result = await PaymentService.PaymentGatewayFintech(selectedPayment.MethodCode, selectedVendorPrice.PlanName, selectedVendor.VendorId, product, new PaymentDetailRequest());
                if (result != null)
                    await ProcessResponsePaymentGatewayFintech(result);
                else
                    App.Toast.SendToast(TextResources.MessageServiceProblemTryAgain);
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
            finally
            {
                isBuyTapped = false;
            }
        }

        /// <summary>
        /// Only Status "201" counts as success; any other status shows the response message as a
        /// toast. On success, method code "17" opens the deeplink in an in-app WebViewPage. Other
        /// codes try to launch the deeplink as an external app and fall back to the store page when
        /// the launch returns false. Any exception on the success path also falls back to the store
        /// page, and purchase tracking is then skipped.
        /// </summary>
        async Task ProcessResponsePaymentGatewayFintech(GoPayResponse result)
        {
            if (result.Status == "201")
            {
                try
                {
                    if(selectedPayment.MethodCode == "17")
                    {
                        // Both navigation branches clear popups and drop the payment selection
                        // page, so the user returns past it.
                        await Navigation.PopAllPopupAsync();
                        var paymentPage = NavigationService.CurrentPage.Navigation.NavigationStack.FirstOrDefault(x => x is PaymentSelectionPage);
                        if (paymentPage != null)
                        {
                            NavigationService.CurrentPage.Navigation.RemovePage(paymentPage);
                        }
                        App.Root?.RootDetail?.Navigation.PushAsync(new BelreNo.WebViewPage(result.Actions.DeeplinkUrl, false));
                    }
                    else if (await App.NativeHelper.LaunchApp(result.Actions.DeeplinkUrl))
                    {
                        await Navigation.PopAllPopupAsync();
                        var paymentPage = NavigationService.CurrentPage.Navigation.NavigationStack.FirstOrDefault(x => x is PaymentSelectionPage);
                        if (paymentPage != null)
                        {
                            NavigationService.CurrentPage.Navigation.RemovePage(paymentPage);
                        }
                    }
                    else
                    {
                        // OpenStore itself returns early when Actions is null.
                        OpenStore(result?.Actions);
                    }
                    GoogleAnalyticService.TrackPurchase(product);
                }
                catch
                {
                    OpenStore(result?.Actions);
                }
            }
            else
            {
                App.Toast.SendToast(result.Message);
            }
        }

        /// <summary>
        /// Buys through ProductService.Purchase. On Status true it tracks the purchase, closes
        /// popups and shows PaymentSuccessPopup. If the response asks for a redirect with a
        /// non-empty link, it also opens that link outside the app. Any other result shows the
        /// server message, or a connection-problem text when the result or its message is missing.
        /// </summary>
        async Task ExecutePurchaseBalance()
        {
            try
            {
                // ExecuteInsurancePayment also reaches this call, so balance-paid insurance uses
                // the same purchase endpoint.
                var result = await ProductService.Purchase(product, selectedVendor, selectedVendorPrice, selectedPayment);
                if (result?.Status == true)
                {
                    GoogleAnalyticService.TrackPurchase(product);
                    if (PopupNavigation.Instance.PopupStack != null && PopupNavigation.Instance.PopupStack.Any())
                    {
                        await PopupNavigation.Instance.PopAllAsync();
                    }
                    await App.Root?.Detail?.Navigation?.PushPopupAsync(new PaymentSuccessPopup(selectedVendorPrice));

                    if (result.isRedirectToLink && !StringHelpers.IsEmpty(result.RedirectToLink))
                    {
                        GoogleAnalyticService.TrackEvent(this, AnalyticTag.URL.ToString(), "URL Clicked", result.RedirectToLink);
                        Device.OpenUri(new Uri(result.RedirectToLink));
                    }
                }
                else
                {
                    App.Toast.SendToast(result == null || StringHelpers.IsEmpty(result.Message) ? TextResources.Message_ConnectionProblem_TryAgain : result.Message);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
            finally
            {
                isBuyTapped = false;
            }
        }
        /// <summary>
        /// Redeems the product. Pull-notification products call RedeemPullNotification with the
        /// product id, the value 1 and UTM data; all others call RedeemRecommended with the full
        /// selection. A failed or null result shows a toast only when a message exists, so a null
        /// result gives the user no feedback.
        /// </summary>
        async Task ExecuteRfuRedeem()
        {
            try
            {
                RedeemResponse result = null;
                if (product.IsPullNotifProduct)
                    result = await ProductService.RedeemPullNotification(product.ProductId, 1, product.Utm);
                else
                    result = await ProductService.RedeemRecommended(product, selectedVendor, selectedVendorPrice, selectedPayment);
                if (result != null && result.Status == true)
                {
                    if (PopupNavigation.Instance.PopupStack != null && PopupNavigation.Instance.PopupStack.Any())
                    {
                        await PopupNavigation.Instance.PopAllAsync();
                    }

                    #region[GOOGLE ANALYTIC TRACK EVENT]
                    GoogleAnalyticService.TrackEvent(this, "Product", "Payment Vendor", selectedVendor?.VendorName);
                    GoogleAnalyticService.TrackEvent(this, "Product", "Purchase Confirmed", product?.ProductName);
                    GoogleAnalyticService.TrackEvent(this, "Product", "Category Confirmed", product?.CategoryName);
                    // This inner try keeps a failure in the UTM tracking from stopping the success
                    // navigation below.
                    try
                    {
                        if (product.Utm == null)
                        {
                            GoogleAnalyticService.TrackProductPerformance(product?.ProductName, "Checkout", App.Identity.Msisdn);
                        }
                        else
                        {
                            GoogleAnalyticService.TrackUTMSource(product?.Utm.UtmSource, product?.LinkShortener, "Checkout");
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageHelper.Console(ex);
                    }
                    GoogleAnalyticService.TrackPurchase(product);
                    #endregion
                    // With isRedirectToLink set, only the external link opens (when non-empty); no
                    // success popup or home refresh follows.
                    if (result.isRedirectToLink)
                    {
                        if (!StringHelpers.IsEmpty(result.RedirectToLink))
                        {
                            GoogleAnalyticService.TrackEvent(this, AnalyticTag.URL.ToString(), "URL Clicked", result.RedirectToLink);
                            Device.OpenUri(new Uri(result.RedirectToLink));
                        }
                    }
                    else
                    {
                        try
                        {
                            // When the detail stack shows a product detail or category page, it
                            // pops to the root page without animation before the success popup is
                            // shown.
                            if (App.Root?.RootDetail?.CurrentPage is ProductDetailPage || App.Root?.RootDetail?.CurrentPage is ProductCategoryPage || App.Root?.RootDetail?.CurrentPage is ProductPage.ProductCategoryLightPage)
                            {
                                await ((Application.Current.MainPage as RootPage)?.Detail?.Navigation?.PopToRootAsync(false));
                            }
                            await App.Root?.Detail?.Navigation?.PushPopupAsync(new PaymentSuccessPopup(selectedVendorPrice));

                            // Refreshes the home product list after a recommended redeem;
                            // pull-notification redeems skip this.
                            if (!product.IsPullNotifProduct)
                                App.Root?.homePage?.ProductListView_Refreshing(null, null);
                        }
                        catch (Exception ex)
                        {
                            MessageHelper.Console(ex);
                        }
                    }
                }
                else if (!StringHelpers.IsEmpty(result?.Message))
                {
                    ToastHelper.SendToast(result.Message);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
            finally
            {
                isBuyTapped = false;
            }
        }

        /// <summary>
        /// Opens the store URL for the current platform: PlayStoreUrl on Android, AppStoreUrl on
        /// iOS, and nothing on other platforms. The check passes if either URL is non-empty. If the
        /// current platform's URL is null or empty, the Uri constructor throws, and the exception
        /// is logged.
        /// </summary>
        void OpenStore(Actions actions)
        {
            try
            {
                if (actions == null) return;
                if (!StringHelpers.IsEmpty(actions.PlayStoreUrl) || !StringHelpers.IsEmpty(actions.AppStoreUrl))
                {
                    if (Device.RuntimePlatform == "Android")
                        Device.OpenUri(new Uri(actions.PlayStoreUrl));
                    else if (Device.RuntimePlatform == "iOS")
                        Device.OpenUri(new Uri(actions.AppStoreUrl));
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
        /// <summary>
        /// Awaits a task with IsBusy set, skipping it entirely if the token is already cancelled. A
        /// TaskCanceledException is logged and clears busy, and an AggregateException is unwrapped
        /// first. Any other failure is logged and clears busy. No exception is rethrown, so callers
        /// cannot see whether the task failed.
        /// </summary>
        protected async Task RunTask(Task task, bool handleException = true, bool lockNavigation = true, CancellationTokenSource token = null, [System.Runtime.CompilerServices.CallerMemberName] string caller = "")
        {
            if (token != null && token.IsCancellationRequested)
                return;
            Exception exception = null;
            try
            {
                UpdateIsBusy(true, lockNavigation);

                await task;

                UpdateIsBusy(false);
            }
            catch (TaskCanceledException tcEx)
            {
                MessageHelper.Console(tcEx);
                UpdateIsBusy(false);
            }
            catch (AggregateException aex)
            {
                var ex = aex.InnerException;
                // Follows InnerException links to the deepest one: an AggregateException wrapping
                // A, which wraps B, leads to only B being logged.
                while (ex.InnerException != null)
                    ex = ex.InnerException;
                exception = ex;
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            if (exception != null)
            {
                MessageHelper.Console(exception);

                UpdateIsBusy(false);
            }
        }
        /// <summary>
        /// Creates the insurance order first and stops with a toast if the response or its Data is
        /// null; purchase tracking happens before any payment runs. Routing then mirrors Buy, with
        /// differences. The bottom sheet gets ExtPaymentUrl with "/api/v1/" removed. Rest methods
        /// reuse the gateway response embedded in the create response, without an MSISDN check. The
        /// fallback opens BASE_API plus ExtPaymentUrl in a WebViewPage.
        /// </summary>
        async Task ExecuteInsurancePayment(InsuranceCreateRequest request)
        {
            try
            {
                var createInsResponse = await InsuranceService.CreateInsurance(request);
                if (createInsResponse == null)
                {
                    ToastHelper.SendToast("Response from server null");
                    return;
                }
                if (createInsResponse.Data == null)
                {
                    ToastHelper.SendToast("Data from server null");
                    return;
                }
                GoogleAnalyticService.TrackPurchase(product);

                if (selectedPayment.MethodCode == "00" || selectedPayment.MethodCode == "11")
                {
                    await ExecutePurchaseBalance();
                }
                else if (selectedPayment.MethodCode == "20" || selectedPayment.MethodCode == "21" || selectedPayment.MethodCode == "22" || selectedPayment.MethodCode == "23")
                {
                    PaymentMethodBottomSheet page = new PaymentMethodBottomSheet(selectedPayment.MethodCode, product);
                    page.BindingContext = new PaymentMethodViewModel()
                    {
                        ProductDetail = product,
                        IsInsurance = true,
                        InsuranceUrl = createInsResponse.Data.ExtPaymentUrl.Replace("/api/v1/", string.Empty),
                        PaymentMethod = selectedPayment.MethodCode,
                        SelectedVendor = selectedVendor.VendorId,
                        ServicePlanName = selectedVendorPrice.PlanName
                    };
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
                    await NavigationService.PushPopup(page);
                }
                //Payment fintech
                else if (selectedPayment.Rest)
                {
                    await ProcessResponsePaymentGatewayFintech(createInsResponse.Data.ExtPaymentRestResponse);
                }
                else
                {
                    var url = Constant.BASE_API + createInsResponse.Data.ExtPaymentUrl;
                    if (PopupNavigation.Instance.PopupStack != null && PopupNavigation.Instance.PopupStack.Any())
                    {
                        await PopupNavigation.Instance.PopAllAsync();
                    }

                    var paymentPage = NavigationService.CurrentPage.Navigation.NavigationStack.FirstOrDefault(x => x is PaymentSelectionPage);
                    if (paymentPage != null)
                    {
                        NavigationService.CurrentPage.Navigation.RemovePage(paymentPage);
                    }
                    await App.Root?.Detail?.Navigation.PushAsync(new WebViewPage(url));
                }
                
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
            finally
            {
                isBuyTapped = false;
            }
        }

        /// <summary>
        /// Sets the page's IsBusy from the first argument; lockNavigation is accepted but does not
        /// change what happens.
        /// </summary>
        void UpdateIsBusy(bool isBusy, bool lockNavigation = true)
        {
            IsBusy = isBusy;
        }

        /// <summary>
        /// Returning false does not cancel the hardware back press, so the default back handling
        /// applies to this popup.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

    }
}
