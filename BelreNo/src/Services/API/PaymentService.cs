/*
 * Sends the app's payment calls for product purchases, unsubscription and postpaid bills, all
 * through the inherited Post and Get helpers with relative paths. Request values come from the
 * selected product view model, vendor, price plan and optional UTM data, plus stored preferences
 * such as the secret key, MSISDN and language. Posted calls carry request objects, while gateway
 * calls put everything into query strings, and product gateway queries get a new GUID as the
 * merchant transaction id. Menu category names are derived from category ids by one shared private
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BelreNo.Models;
using BelreNo.Models.Product;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Services.API.Requests;
using BelreNo.Services.API.Response;
using BelreNo.Utils;
using TransactionFintech = BelreNo.GoPayResponse;
using BelreNo.Utils.Helpers;
using Xamarin.Essentials;

namespace BelreNo.Services.API
{
    public class PaymentService : ApiService
    {
        /// <summary>
        /// Awaits the stored secret key before building the request, then posts it to the purchase
        /// endpoint. MenuCategoryName is not read from the product but derived from CategoryId, so
        /// "2" gives "Music". When utm is left null, every UTM field is sent as null.
        /// </summary>
        public static async Task<ProductPurchased> Purchase(ProductInfoViewModel product, VendorInfo selectedVendor,
            PriceInfo selectedPrice, UtmInfo utm = null)
        {

            var requestPayment = new PurchaseProductRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                ProductId = product?.Id,
                CategoryId = product?.CategoryId,
                MainCategoryId = product?.MainCategoryId,
                MenuSubcategoryId = product.SubcategoryId,
                MenuCategoryName = GetCategoryNameById(product.CategoryId),
                MenuSubcategoryName = product.SubcategoryName,
                PaymentMethod = product.SelectedPayment?.Code,
                VendorId = selectedVendor?.Id,
                ServicePlan = selectedPrice?.PlanName,
                ProductAddOnId = product.ProductAddOn?.Id,
                AddOnMenuCategory = product.ProductAddOn?.CategoryId,
                AddOnMenuSubCategory = product.ProductAddOn?.SubcategoryId,
                Utm = utm?.Utm,
                UtmSource = utm?.UtmSource,
                UtmMedium = utm?.UtmMedium,
                UtmCampaign = utm?.UtmCampaign,
                UtmContent = utm?.UtmContent,
                UtmTerm = utm?.UtmTerm
            };

            return await Post<ProductPurchased>("purchase/purchase-product", requestPayment);
        }

        /// <summary>
        /// Builds the same product fields as Purchase, plus the MSISDN and the optional postpaid
        /// info. It posts them to the loader endpoint that PostpaidGatewayFintech also uses, and
        /// reads the reply through the TransactionFintech alias.
        /// </summary>
        public static async Task<TransactionFintech> GetFintechPaymentInfo(ProductInfoViewModel product, VendorInfo selectedVendor,
                   PriceInfo selectedPrice, TransactionPostpaidInfo postpaidInfo = null, UtmInfo utm = null)
        {

            var requestPayment = new FintechPaymentRequest
            {
                Msisdn = AppPreferences.GetMsisdn(),
                SecretKey = await AppPreferences.GetSecretKey(),
                ProductId = product.Id,
                CategoryId = product.CategoryId,
                MainCategoryId = product?.MainCategoryId,
                MenuSubcategoryId = product.SubcategoryId,
                MenuCategoryName = GetCategoryNameById(product.CategoryId),
                MenuSubcategoryName = product.SubcategoryName,
                PaymentMethod = product.SelectedPayment?.Code,
                VendorId = selectedVendor?.Id,
                ServicePlan = selectedPrice?.PlanName,
                ProductAddOnId = product.ProductAddOn?.Id,
                AddOnMenuCategory = product.ProductAddOn?.CategoryId,
                AddOnMenuSubCategory = product.ProductAddOn?.SubcategoryId,
                PostpaidInfo = postpaidInfo,
                Utm = utm?.Utm,
                UtmSource = utm?.UtmSource,
                UtmMedium = utm?.UtmMedium,
                UtmCampaign= utm?.UtmCampaign,
                UtmContent= utm?.UtmContent,
                UtmTerm= utm?.UtmTerm
            };

            return await Post<TransactionFintech>("payment-gateway/rest/loader", requestPayment);
        }

        /// <summary>
        /// Does a GET to the URL from GeneratePaymentGatewayUrl. That URL embeds a fresh GUID, so
        /// every call is a new merchant transaction.
        /// </summary>
        public static Task<ApiResponse<VirtualAccountInfo>> GetVirtualAccountPaymentInfo(ProductInfoViewModel product,
            VendorInfo selectedVendor, PriceInfo selectedPrice, UtmInfo utm = null)
        {
            return Get<ApiResponse<VirtualAccountInfo>>(
                GeneratePaymentGatewayUrl(product, selectedVendor, selectedPrice, utm));
        }

        /// <summary>
        /// Only the product name, plan name, category name and subcategory name go through
        /// Uri.EscapeDataString. Each is guarded with ?? "" because that method rejects null. Other
        /// values go in raw, and null ones render as empty text. LANGUAGE is cast to int, so an
        /// enum member with value 1 is sent as "1". Two calls yield two different TRANSIDMERCHANT
        /// values.
        /// </summary>
        public static string GeneratePaymentGatewayUrl(ProductInfoViewModel product, VendorInfo selectedVendor,
            PriceInfo selectedPrice, UtmInfo utm = null)
        {
            return $"payment-gateway/product?MSISDN={AppPreferences.GetMsisdn()}&NAME=you&EMAIL=you@mail.com&IMEI={App.NativeHelper.UniqueIdentifier}&LANGUAGE={((int) AppPreferences.GetLanguage())}&DEVICE={DeviceInfo.Model}&TRANSIDMERCHANT={Guid.NewGuid()}&PRODUCTID={product?.Id}&PRODUCTNAME={Uri.EscapeDataString(product?.Name ?? "")}&PAYMENTMETHODCODE={product?.SelectedPayment?.Code}&AMOUNT={StringHelper.ToAmount(product.Price)}&VENDORID={selectedVendor?.Id}&SERVICEPLAN={Uri.EscapeDataString(selectedPrice?.PlanName ?? "")}&CATEGORY={product?.CategoryId}&MENUIDSOURCE={product?.MainCategoryId}&SUBCATEGORY={product?.SubcategoryId}&CATEGORYNAME={Uri.EscapeDataString(GetCategoryNameById(product?.CategoryId) ?? "")}&SUBCATEGORYNAME={Uri.EscapeDataString(product?.SubcategoryName ?? "")}&PRODUCTADDONID={product?.ProductAddOn?.Id}&ADDONCATEGORY={product?.ProductAddOn?.CategoryId}&ADDONSUBCATEGORY={product?.ProductAddOn?.SubcategoryId}&UTM={utm?.Utm}&UTMSOURCE={utm?.UtmSource}&UTMCAMPAIGN={utm?.UtmCampaign}&UTMCONTENT={utm?.UtmContent}&UTMMEDIUM={utm?.UtmMedium}&UTMTERM={utm?.UtmTerm}";
        }
        
        /// <summary>
        /// Reuses the by-id request shape and fills only the secret key and product id. It posts
        /// that to the unsubscribe endpoint, and the reply uses the same ProductPurchased type as
        /// Purchase.
        /// </summary>
        public static async Task<ProductPurchased> Unsubscribe(string productId)
        {
            var request = new GetProductByIdRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                ProductId = productId
            };
            
            return await Post<ProductPurchased>("purchase/unsubscribe-product", request);
        }

        /// <summary>
        /// Maps category ids to fixed menu names, so "1" gives "Movie". Ids with no case, such as
        /// "3" or "8", fall to the default name. A null id does too, because a switch on a null
        /// string takes the default branch.
        /// </summary>
        private static string GetCategoryNameById(string categoryId)
        {
            switch (categoryId)
            {
                case "0":
                    return "Home";
                case "1":
                    return "Movie";
                case "2":
                    return "Music";
                case "4":
                    return "Game";
                case "5":
                    return "NCO";
                case "6":
                    return "WelratraMarket";
                case "7":
                    return "SelviRio";
                case "9":
                    return "Insurance";
                default:
                    return "ZenvezaProduct";
            }
        }

        /// <summary>
        /// This is a plain GET with no parameters. The body is read directly as a list, not wrapped
        /// in ApiResponse like the gateway calls.
        /// </summary>
        public static Task<List<PaymentInfo>> GetPaymentMethods()
        {
            return Get<List<PaymentInfo>>("profile/postpaid/payment-method");
        }

        /// <summary>
        /// Uses the same product gateway path as GeneratePaymentGatewayUrl, but the caller passes
        /// the payment method code, vendor id and plan name directly. StringHelper.IsEmpty turns
        /// empty product fields into empty strings. Only the product name and plan name are
        /// escaped, and DEVICE and UTM are sent with no value.
        /// </summary>
        public static Task<ApiResponse<VirtualAccountInfo>> GetPaymentMethodDetails(ProductInfoViewModel product, string paymentMethod, string vendorId, string planName)
        {
			return Get<ApiResponse<VirtualAccountInfo>>("payment-gateway/product?" +
																		"PRODUCTNAME=" + Uri.EscapeDataString(StringHelper.IsEmpty(product.Name) ? "" : product.Name) +
																		"&AMOUNT=" + StringHelper.ToAmount(product.Price) +
																		"&TRANSIDMERCHANT=" + Guid.NewGuid() +
																		"&NAME=you&EMAIL=you@mail.com" +
																		"&MSISDN=" + AppPreferences.GetMsisdn() +
																		"&PRODUCTID=" + (StringHelper.IsEmpty(product.Id) ? "" : product.Id) +
																		"&PAYMENTMETHODCODE=" + paymentMethod +
																		"&SUBCATEGORY=" + (StringHelper.IsEmpty(product.SubcategoryId) ? "" : product.SubcategoryId) +
																		"&CATEGORY=" + (StringHelper.IsEmpty(product.CategoryId) ? "" : product.CategoryId) +
																		"&SERVICEPLAN=" + Uri.EscapeDataString(planName ?? "") +
																		"&VENDORID=" + vendorId +
																		"&DEVICE=" + string.Empty +
																		"&LANGUAGE=" + AppPreferences.GetLanguage() +
																		"&UTM=");
        }

        /// <summary>
        /// Pays a postpaid bill through a GET query. AMOUNT carries billAmount while AMOUNTPAID
        /// carries amount, so argument order matters. The secret key is awaited part-way through
        /// the concatenation, which C# evaluates left to right. Email and account number are
        /// escaped and null-guarded, while the amounts and method code go in raw.
        /// </summary>
        public static async Task<ApiResponse<VirtualAccountInfo>> PostpaidPaymentGateway(string amount, string billAmount, string paymentMethod, string email, string accountNumber)
        {
            return await Get<ApiResponse<VirtualAccountInfo>>("payment-gateway/postpaid?" +
                                                                                "AMOUNT=" + billAmount +
                                                                                "&AMOUNTPAID=" + amount +
                                                                                "&PAYMENTMETHODCODE=" + paymentMethod +
                                                                                "&NAME=you&EMAIL=" + Uri.EscapeDataString(email ?? "") +
                                                                                "&MSISDN=" + AppPreferences.GetMsisdn() +
																				"&SECRET_KEY=" + await AppPreferences.GetSecretKey() +
																				"&SUBSCRIBERTYPE=" + AppPreferences.GetSubscriberType() +
                                                                                "&ACCOUNTNUMBER=" + Uri.EscapeDataString(accountNumber ?? "") +
                                                                                $"&LANGUAGE={((int)AppPreferences.GetLanguage())}");
        }

        /// <summary>
        /// Posts an anonymous object to the same loader endpoint as GetFintechPaymentInfo, so the
        /// field set is fixed here. Of its sixteen fields, only the payment method code, MSISDN,
        /// subscriber type, postpaid info and device identifier carry values; the rest are empty
        /// strings. The task from Post is returned without awaiting.
        /// </summary>
        public static Task<TransactionFintech> PostpaidGatewayFintech(string paymentMethod, TransactionPostpaidInfo requestPayment)
        {
            var request = new
            {
                UserId = string.Empty,
                AmountDonation = string.Empty,
                AmountTransfer = string.Empty,
                MenuidSource = string.Empty,
                Donation = string.Empty,
                CategoryName = string.Empty,
                PaymentMethodCode = paymentMethod,
                VendorId = string.Empty,
                Msisdn = AppPreferences.GetMsisdn(),
                BankCode = string.Empty,
                SecretKey = string.Empty,
                SubcategoryName = string.Empty,
                ReferralCode = string.Empty,
                SubscriberType = AppPreferences.GetSubscriberType(),
                PostpaidInfo = requestPayment,
                Imei = App.NativeHelper.UniqueIdentifier
            };

            return Post<TransactionFintech>("payment-gateway/rest/loader", request);
        }
    }
}
