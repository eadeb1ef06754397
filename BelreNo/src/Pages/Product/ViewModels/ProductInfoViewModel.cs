/*
 * Wraps one ProductInfo for binding on the product pages, exposing decoded texts, price flags, tag
 * gradient colours and a running total that can include an optional add-on.
 * GenerateGroupPaymentMethod sorts the product's payments into six lists by code, and the user's
 * choice lands in SelectedPayment. GoToPaymentSelectionAction decides whether the buy button
 * follows a deeplink, a redirect link or the payment flow. ExecuteBuy then routes the purchase to
 * OTP confirmation, redemption, a fintech wallet, direct purchase, a virtual account or a gateway
 * web page. The inherited IsLoading flag keeps ExecuteBuy from running twice at once, and the
 * private selectedVendor and selectedPrice values feed every payment service call.
 */
using BelreNo.Models;
using BelreNo.Models.Product;
using BelreNo.Models.UseCase;
using BelreNo.Pages.Product.Popups;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using GradientStop = Xamarin.Forms.PancakeView.GradientStop;
using GradientStopCollection = Xamarin.Forms.PancakeView.GradientStopCollection;

namespace BelreNo.Pages.Product.ViewModels
{
    public class ProductInfoViewModel : BaseViewModel
    {
        /// <summary>
        /// The wrapped model. Only the parameterless constructor leaves it null, and only
        /// IsDeeplink, IsRedirectLink, GenerateGroupPaymentMethod and selectedVendor check for
        /// that.
        /// </summary>
        private readonly ProductInfo product;

        private bool isEnableBuy;
        private ProductInfoViewModel productAddOn;
        private PaymentInfoViewModel selectedPayment;
        private string displayPurchaseDetailName;
        private string totalPrice;
        private double cardWidth;
        private string categoryId;
        private string mainCategoryId;
        private string subcategoryId;
        private string subcategoryName;
        private bool isPurchaseBalance;

        private bool isFirst;
        private bool isLast;

        private bool isKikida;
        private bool isKikipu;
        /// <summary>
        /// Passed to the OTP confirmation popup in the KikiPu branch of ExecuteBuy.
        /// </summary>
        private string targetMsisdn;

        public string Id => product.Id;
        public string Name => product.Name;
        /// <summary>
        /// These four texts pass through HtmlDecode, so an empty or null source becomes "" and
        /// entities such as "&amp;amp;" become "&amp;".
        /// </summary>
        public string TitleDescription => HtmlDecode(product.TitleDescription);
        public string ContentDescription => HtmlDecode(product.ContentDescription);
        public string TitleHowTo => HtmlDecode(product.TitleHowTo);
        public string ContentHowTo => HtmlDecode(product.ContentHowTo);
        /// <summary>
        /// Prefixes the raw model string without reformatting, so "15.000" shows as "Rp15.000".
        /// </summary>
        public string Price => $"Rp{product.Price}";
        public string OriginalPrice => $"Rp{product.OriginalPrice}";
        /// <summary>
        /// Falls back to the localized Buy text when the product gives no button label.
        /// </summary>
        public string TextButton => StringHelper.IsEmpty(product.ButtonBuy) ? TextResources.Buy : product.ButtonBuy;
        public string TextAutoRenewable => IsAutoRenewable ? TextResources.Yes : TextResources.No;
        public string SelvirioPoint => product.SelvirioPoints;
        /// <summary>
        /// The model stores these flags as integers, and only the value 1 counts as true.
        /// </summary>
        public bool IsCampaign => product.IsCampaign == 1;
        public bool IsAutoRenewable => product.IsAutoRenewable == 1;
        public bool IsTransferable => product.IsTransferable == 1;
        /// <summary>
        /// True if either the subcategory id or the subcategory name matches its marker value, so
        /// either field alone is enough.
        /// </summary>
        public bool IsRfu => subcategoryId == "-99" || subcategoryName == "rfu";
        /// <summary>
        /// For RFU products the package detail shows only when ProductDetails is non-null and has
        /// at least one entry. All other products always show it.
        /// </summary>
        public bool ShowPackageDetail => IsRfu ? ProductDetails?.Any() ?? false : true;

        /// <summary>
        /// False when OriginalPrice is empty or exactly "0", otherwise true. The string is not
        /// parsed, so "0.000" still counts as a price.
        /// </summary>
        public bool HasPrice
        {
            get
            {
                if (StringHelper.IsEmpty(product.OriginalPrice))
                {
                    return false;
                }

                if (product.OriginalPrice.Equals("0"))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Strips "." and "," from both prices before parsing. For example, OriginalPrice "25.000"
        /// and Price "20.000" become 25000 and 20000, and the result is true. Equal prices give
        /// false.
        /// </summary>
        public bool HasDiscount
        {
            get
            {
                if (StringHelper.IsEmpty(product.Price) || product.Price.Equals("-"))
                {
                    return false;
                }

                if (StringHelper.IsEmpty(product.OriginalPrice) || product.OriginalPrice.Equals("0"))
                {
                    return false;
                }

                var originalPrice = product.OriginalPrice.Replace(".", string.Empty).Replace(",", string.Empty);
                var price = product.Price.Replace(".", string.Empty).Replace(",", string.Empty);

                // A value that is not numeric after stripping, or that overflows int, makes the
                // result false rather than throwing.
                if (!int.TryParse(originalPrice, out var originalPriceResult))
                {
                    return false;
                }

                if (!int.TryParse(price, out var priceResult))
                {
                    return false;
                }

                if (priceResult < originalPriceResult)
                {
                    return true;
                }

                return false;
            }
        }

        public bool IsEnableBuy { get { return isEnableBuy; } set { SetProperty(ref isEnableBuy, value); } }
        public TagInfo Tag => product.Tag;
        public ProductMetadata Metadata => product.Metadata;
        public UtmInfo Utm { get; set; }

        /// <summary>
        /// Returns an empty collection when there is no tag or the colour code is out of range.
        /// </summary>
        public GradientStopCollection TagBackgroundColor
        {
            get
            {
                var gradients = new GradientStopCollection();

                if (Tag is null)
                {
                    return gradients;
                }

                var tagColorCodeIndex = 0;
                // A code that does not parse leaves the index at 0, which the range check below
                // rejects.
                int.TryParse(Tag.BackgroundColorCode, out tagColorCodeIndex);

                // The tag code is 1-based. Code "2" selects ElementAt(1) of TAG_COLORS.
                if (tagColorCodeIndex < 1 || tagColorCodeIndex > AppConstant.TAG_COLORS.Count())
                {
                    return gradients;
                }

                var tagColorCodes = AppConstant.TAG_COLORS.ElementAt(tagColorCodeIndex - 1);

                // Spaces the stops evenly from 0. With three colours the offsets are 0, 1/3 and
                // 2/3, so the last stop sits before 1.
                for (int counter = 0; counter < tagColorCodes.Count; counter++)
                {
                    gradients.Add(new GradientStop
                    {
                        Color = tagColorCodes[counter],
                        Offset = 1f / tagColorCodes.Count * counter
                    });
                }

                return gradients;
            }
        }

        public Dictionary<string, ProductDetailInfo> ProductDetails => product.ProductDetails;

        public ProductInfoViewModel()
        {
        }

        /// <summary>
        /// The categoryId argument overrides the product's own CategoryId when given. TotalPrice
        /// starts as the raw price string, unformatted, until ProductAddOn is set.
        /// </summary>
        public ProductInfoViewModel(ProductInfo product,
                    string categoryId = null)
        {
            this.product = product;
            CategoryId = categoryId ?? product.CategoryId;
            DisplayPurchaseDetailName = product.Name;
            TotalPrice = product.Price;
        }

        #region Command
        /// <summary>
        /// Each read of these properties builds a new Command instance.
        /// </summary>
        public ICommand ProductDetailCommand => new Command(ProductDetailAction);
        public ICommand GoToPaymentSelectionCommand => new Command(GoToPaymentSelectionAction);
        public ICommand PurchaseConfirmationCommand => new Command(PurchaseConfirmationAction);
        /// <summary>
        /// Discards the PaymentStatusType that ExecuteBuy returns. Callers that need the outcome
        /// call ExecuteBuy directly.
        /// </summary>
        public ICommand BuyCommand => new Command(async () => await ExecuteBuy());
        #endregion

        public ProductInfoViewModel ProductAddOn
        {
            get => productAddOn;
            // Rebuilds the name and total from the base product on every set, so replacing one
            // add-on with another never appends twice.
            set
            {
                DisplayPurchaseDetailName = product.Name;

                if (value != null)
                {
                    // Example: base "Data 10GB" with add-on "Roaming" becomes "Data 10GB,
                    // Roaming".
                    DisplayPurchaseDetailName += $", {value.Name}";
                    // Sums both parsed amounts and formats them with the id-ID culture, which
                    // groups thousands with dots. For example, 15000 + 5000 becomes "20.000", and
                    // the TotalPrice getter then returns "Rp20.000".
                    TotalPrice = string.Format(CultureInfo.GetCultureInfo("id-ID"), "{0:N0}",
                        (StringHelper.ToAmount(product.Price) + StringHelper.ToAmount(value.Price)));
                }
                else
                {
                    // Clearing the add-on still reformats the base price the same way, so it no
                    // longer shows the raw string set by the constructor.
                    TotalPrice = string.Format(CultureInfo.GetCultureInfo("id-ID"), "{0:N0}",
                        StringHelper.ToAmount(product.Price));
                }

                // The name and total are assigned before the add-on field itself is stored.
                SetProperty(ref productAddOn, value);
            }
        }

        public PaymentInfoViewModel SelectedPayment { get => selectedPayment; set => SetProperty(ref selectedPayment, value); }
        public string DisplayPurchaseDetailName { get => displayPurchaseDetailName; set => SetProperty(ref displayPurchaseDetailName, value); }
        /// <summary>
        /// Adds the "Rp" prefix on read, so the stored value must not already contain it. An empty
        /// stored value reads as an empty string, not "Rp".
        /// </summary>
        public string TotalPrice { get => StringHelper.IsEmpty(totalPrice) ? string.Empty : $"Rp{totalPrice}"; set => SetProperty(ref totalPrice, value); }

        public double CardWidth { get => cardWidth; set => SetProperty(ref cardWidth, value); }
        public string CategoryId { get => categoryId; set => SetProperty(ref categoryId, value); }
        public string MainCategoryId { get => mainCategoryId; set => SetProperty(ref mainCategoryId, value); }
        public string SubcategoryId { get => subcategoryId; set => SetProperty(ref subcategoryId, value); }
        public string SubcategoryName { get => subcategoryName; set => SetProperty(ref subcategoryName, value); }

        public bool IsPurchaseBalance { get => isPurchaseBalance; set => SetProperty(ref isPurchaseBalance, value); }

        /// <summary>
        /// Set from outside. Nothing in this class reads these two flags.
        /// </summary>
        public bool IsFirst { get => isFirst; set => SetProperty(ref isFirst, value); }
        public bool IsLast { get => isLast; set => SetProperty(ref isLast, value); }
        
        #region KikiDa
        public bool IsKikida { get => isKikida; set => SetProperty(ref isKikida, value); }
        /// <summary>
        /// When true, ExecuteBuy takes the OTP popup branch and skips every payment method.
        /// </summary>
        public bool IsKikipu { get => isKikipu; set => SetProperty(ref isKikipu, value); }
        public string TargetMsisdn { get => targetMsisdn; set => SetProperty(ref targetMsisdn, value); }
        #endregion

        internal ProductInfo GetProduct()
        {
            return product;
        }

        /// <summary>
        /// The first vendor and that vendor's first price stand for the product in every payment
        /// service call. Either is null when its list is missing or empty.
        /// </summary>
        private VendorInfo selectedVendor => product?.Vendors?.FirstOrDefault();
        private PriceInfo selectedPrice => selectedVendor?.PriceList?.FirstOrDefault();

        #region Payment
        /// <summary>
        /// Plain auto-properties: GenerateGroupPaymentMethod replaces them without raising change
        /// notification.
        /// </summary>
        public List<PaymentInfoViewModel> ZenvezaPayments { get; set; } = new List<PaymentInfoViewModel>();
        public List<PaymentInfoViewModel> DigitalWalletPayments { get; set; } = new List<PaymentInfoViewModel>();
        public List<PaymentInfoViewModel> CreditCardPayments { get; set; } = new List<PaymentInfoViewModel>();
        public List<PaymentInfoViewModel> VirtualAccountPayments { get; set; } = new List<PaymentInfoViewModel>();
        public List<PaymentInfoViewModel> TransferBankPayments { get; set; } = new List<PaymentInfoViewModel>();
        public List<PaymentInfoViewModel> OtherPayments { get; set; } = new List<PaymentInfoViewModel>();

        internal void GenerateGroupPaymentMethod()
        {
            // Returns early when the product or its payment list is null or empty, which leaves
            // the previous lists in place.
            if (!product?.Payments?.Any() ?? true)
            {
                return;
            }

            // Fresh lists on each run keep repeated calls from duplicating entries.
            ZenvezaPayments = new List<PaymentInfoViewModel>();
            DigitalWalletPayments = new List<PaymentInfoViewModel>();
            CreditCardPayments = new List<PaymentInfoViewModel>();
            VirtualAccountPayments = new List<PaymentInfoViewModel>();
            TransferBankPayments = new List<PaymentInfoViewModel>();
            OtherPayments = new List<PaymentInfoViewModel>();

            foreach (var payment in product?.Payments)
            {
                // A null payment entry has a null Code and falls to the default branch.
                switch (payment?.Code)
                {
                    case "00":
                        // Only this group receives a Value, copied from the current balance at the
                        // time of grouping.
                        ZenvezaPayments.Add(new PaymentInfoViewModel(payment)
                        {
                            Icon = "ic_zenveza",
                            Value = InteractionData.Current.Balance
                        });
                        break;
                    // Several transfer-bank and virtual-account codes share the same icon name.
                    // The group is decided by the code, not the icon.
                    case "01":
                        CreditCardPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_payment" });
                        break;
                    case "02":
                        TransferBankPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_bank_mandiri" });
                        break;
                    case "03":
                        TransferBankPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_bank_bca" });
                        break;
                    case "04":
                        TransferBankPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_bank_cimb" });
                        break;
                    case "12":
                        TransferBankPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_bank_danamon" });
                        break;
                    case "13":
                        TransferBankPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_bank_permata" });
                        break;
                    case "14":
                        TransferBankPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_bank_muamalat" });
                        break;
                    case "16":
                        DigitalWalletPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_gopay" });
                        break;
                    case "17":
                        DigitalWalletPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_dana" });
                        break;
                    case "18":
                        DigitalWalletPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_ovo" });
                        break;
                    case "20":
                        VirtualAccountPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_bank_bca" });
                        break;
                    case "21":
                        VirtualAccountPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_bank_mandiri" });
                        break;
                    case "22":
                        VirtualAccountPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_bank_bri" });
                        break;
                    case "23":
                        VirtualAccountPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_bank_permata" });
                        break;
                    case "24":
                        DigitalWalletPayments.Add(new PaymentInfoViewModel(payment) { Icon = "ic_shopee_pay" });
                        break;
                    // Unlisted codes go to OtherPayments with no icon.
                    default:
                        OtherPayments.Add(new PaymentInfoViewModel(payment));
                        break;
                }
            }
        }

        #endregion Payment

        #region Action
        private void ProductDetailAction(object obj)
        {
            Utils.NavigationService.Push(new ProductDetailPage(this));
        }

        /// <summary>
        /// Checks are ordered: a deeplink wins over a redirect link, and the authenticated payment
        /// flow is reached only when neither applies. Any exception is logged instead of escaping
        /// this async void handler.
        /// </summary>
        private async void GoToPaymentSelectionAction(object obj)
        {
            try
            {
                if (IsDeeplink())
                {
                    // For the special category or a campaign, redemption runs first. Its result is
                    // not checked, so navigation happens even if it fails.
                    if (product.CategoryId == "-99" || IsCampaign)
                    {
                        await ExecuteRedeem();
                    }

                    // new Uri throws on a malformed DeeplinkUrl, and the catch below logs it.
                    Utils.NavigationService.ExecuteDeeplink(new Uri(product.DeeplinkUrl));
                    return;
                }

                if (IsRedirectLink())
                {
                    if (product.CategoryId == "-99" || IsCampaign)
                    {
                        await ExecuteRedeem();
                    }

                    // An IsInAppBrowser value of 1 opens the link in the app's own web view. Any
                    // other value hands it to the system browser.
                    if (product.IsInAppBrowser == 1)
                    {
                        await Utils.NavigationService.Push(new WebViewPage(product.RedirectUrl));
                    }
                    else
                    {
                        await Browser.OpenAsync(product.RedirectUrl, new BrowserLaunchOptions()
                        {
                            LaunchMode = BrowserLaunchMode.SystemPreferred,
                            TitleMode = BrowserTitleMode.Show
                        });
                    }

                    return;
                }

                // Unauthenticated users get a snackbar whose action opens the login page, not the
                // payment screen.
                if (AppPreferences.IsAuthenticated())
                {
                    await Utils.NavigationService.Push(new PaymentMethodPage(this));
                }
                else
                {
                    Messenger.SendSnackBar(TextResources.PleaseLoginUsingZenvezaNumberToContinue, TextResources.Login, () => { Utils.NavigationService.Push(new Authentication.LoginPage()); });
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        private void PurchaseConfirmationAction(object obj)
        {
            Utils.NavigationService.PushPopup(new PaymentConfirmationPopup(this));
        }

        /// <summary>
        /// Execute buy method.
        /// </summary>
        internal async Task<PaymentStatusType> ExecuteBuy()
        {
            // Re-entry guard. A second call while one is running returns Loading at once. This
            // return sits outside the try, so it does not reset IsLoading.
            if (IsLoading)
            {
                return PaymentStatusType.Loading;
            }

            try
            {
                IsLoading = true;
                // Waits one second after raising IsLoading, before any branch runs.
                await Task.Delay(1000);

                // KikiPu
                if (isKikipu)
                {
                    // Parses the "Rp"-prefixed display price. A result of zero or less ends with
                    // Failed, with no popup.
                    var price = StringHelper.ToAmount(Price);
                    if (price > 0)
                    {
                        var otpConfrimartionPopup = new OneTimePasswordConfirmationPopup(TargetMsisdn, price);
                        await Utils.NavigationService.PushPopup(otpConfrimartionPopup);
                        // Waits until the popup completes its Result task, then maps true to
                        // Success.
                        var otpResult = await otpConfrimartionPopup.Result;

                        return otpResult ? PaymentStatusType.Success : PaymentStatusType.Failed;
                    }

                    return PaymentStatusType.Failed;
                }

                var isSuccess = false;

                // A selected payment is required even for redemption, which reads
                // SelectedPayment.Payment.
                if (SelectedPayment is null)
                {
                    return PaymentStatusType.Failed;
                }
                else if (product.CategoryId == "-99" || IsCampaign)
                {
                    isSuccess = await ExecuteRedeem();
                }
                else if (SelectedPayment.IsFintechGateway)
                {
                    isSuccess = await ExecuteElectronicWallet();
                }
                else
                {
                    switch (SelectedPayment.Code)
                    {
                        // Codes 00 and 11 buy directly, 20 to 23 use virtual accounts, and
                        // anything else opens the payment gateway page.
                        case "00":
                        case "11":
                            isSuccess = await ExecutePurchase();
                            break;
                        case "20":
                        case "21":
                        case "22":
                        case "23":
                            isSuccess = await ExecuteVirtualAccount();
                            break;
                        default:
                            isSuccess = await ExecutePaymentGateway();
                            break;
                    }
                }

                return isSuccess ? PaymentStatusType.Success : PaymentStatusType.Failed;
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, "ExecuteBuy");
                return PaymentStatusType.Failed;
            }
            finally
            {
                // Runs for every return inside the try, including the KikiPu and missing-payment
                // exits, so the loading flag is cleared.
                IsLoading = false;
            }
        }

        private async Task<bool> ExecutePurchase()
        {
            try
            {
                // A null response means failure. Exceptions are logged here and also turned into
                // false.
                var purchasedProduct = await Services.API.PaymentService.Purchase(this, selectedVendor, selectedPrice, Utm);

                if (purchasedProduct is null)
                {
                    return false;
                }

                // When the response asks for a redirect, the product's own RedirectUrl opens, not
                // a URL from the response.
                if (purchasedProduct.IsRedirectUrl)
                {
                    await Browser.OpenAsync(product.RedirectUrl, new BrowserLaunchOptions
                    {
                        LaunchMode = BrowserLaunchMode.SystemPreferred,
                        TitleMode = BrowserTitleMode.Show
                    });
                }

                // Purchase tracking happens only after a non-null response, whether or not a
                // redirect was opened.
                AnaltyticsService.TrackPurchase(this);

                return true;
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, "ExecutePurchase");
                return false;
            }
        }

        private async Task<bool> ExecuteElectronicWallet()
        {
            try
            {
                var response = await Services.API.PaymentService.GetFintechPaymentInfo(this, selectedVendor, selectedPrice, null, Utm);

                if (response is null)
                {
                    return false;
                }

                // Only status "201" continues. Any other status shows the response message as a
                // toast and returns false.
                if (response.Status == "201")
                {
                    // Code 17 opens the deeplink in the in-app web view titled with the payment
                    // name, instead of launching an external app.
                    if (SelectedPayment.Code == "17")
                    {
                        await Utils.NavigationService.Push(new WebViewPage(response.Actions.DeeplinkUrl, SelectedPayment.Name));
                        return true;
                    }

                    var isSuccessLaunchApp = await OpenAppAsync(response.Actions.DeeplinkUrl);

                    if (isSuccessLaunchApp)
                    {
                        return true;
                    }

                    // If the wallet app could not be launched, the platform's store URL is opened,
                    // and the result is still false because no payment started.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        await OpenAppAsync(response.Actions.PlayStoreUrl);
                    }
                    else if (Device.RuntimePlatform == Device.iOS)
                    {
                        await OpenAppAsync(response.Actions.AppStoreUrl);
                    }

                    return false;
                }
                else
                {
                    Messenger.SendToast(response.Message);
                    return false;
                }

            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, "ExecuteElectronicWallet");
                return false;
            }
        }
        
        private async Task<bool> ExecuteRedeem()
        {
            try
            {
                // The local variable shadows the field, hence this.product. Only a null result
                // counts as failure.
                var product = await RecommendedForYouService.RedeemProduct(this.product, SelectedPayment.Payment, selectedVendor, selectedPrice, Utm);

                if (product is null)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, "ExecuteRedeem");
                return false;
            }
        }

        private async Task<bool> ExecuteVirtualAccount()
        {
            try
            {
                var response = await Services.API.PaymentService.GetVirtualAccountPaymentInfo(this, selectedVendor, selectedPrice, Utm);

                if (response is null)
                {
                    return false;
                }

                // Success means the returned Data was handed to the virtual-account info page.
                await Utils.NavigationService.Push(new VirtualAccountPaymentInfoPage(response.Data), false);

                return true;
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, "ExecuteVirtualAccount");
                return false;
            }
        }

        /// <summary>
        /// Builds the page URL by joining API_ENDPOINT with the generated path. It returns true
        /// once the page is pushed, whatever happens in the web view. With no try/catch here, an
        /// exception reaches ExecuteBuy's catch and becomes Failed.
        /// </summary>
        private async Task<bool> ExecutePaymentGateway()
        {
            await Utils.NavigationService.Push(new WebViewPage($"{AppConstant.API_ENDPOINT}{Services.API.PaymentService.GeneratePaymentGatewayUrl(this, selectedVendor, selectedPrice, Utm)}", SelectedPayment.Name));

            return true;
        }

        private bool IsRedirectLink()
        {
            if (product is null)
            {
                return false;
            }

            // Needs the redirect flag, a non-empty URL, and a URL other than the "-" placeholder.
            // All three must hold.
            return product.IsRedirectLink && !StringHelper.IsEmpty(product.RedirectUrl) && !product.RedirectUrl.Equals("-");
        }

        private bool IsDeeplink()
        {
            if (product is null)
            {
                return false;
            }

            // Any non-empty DeeplinkUrl counts. Its format is checked only later, when
            // GoToPaymentSelectionAction builds a Uri from it.
            return !StringHelper.IsEmpty(product.DeeplinkUrl);
        }
        #endregion

        private string HtmlDecode(string value)
        {
            return StringHelper.IsEmpty(value) ? "" : WebUtility.HtmlDecode(value);
        }

        /// <summary>
        /// Any exception from the native launcher becomes false, so callers treat an error and a
        /// refused launch the same way.
        /// </summary>
        private async Task<bool> OpenAppAsync(string url)
        {
            try
            {
                return await App.NativeHelper.LaunchApp(url);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
