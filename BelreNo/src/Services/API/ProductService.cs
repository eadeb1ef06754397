using System.Collections.Generic;
using System.Threading.Tasks;
using BelreNo.Models;
using BelreNo.Models.Product;
using BelreNo.Services.API.Requests;
using BelreNo.Services.API.Response;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;

namespace BelreNo.Services.API
{
    /// <summary>
    /// Static wrappers over the inherited Post and Get calls: most methods first await the secret
    /// key from AppPreferences, put it into a request object with the call's own arguments, and
    /// return whatever the base call deserializes into the given type.
    /// </summary>
    public class ProductService : ApiService
    {
        /// <summary>
        /// Caching is always turned on for this call, and only the cachePriority flag is left to
        /// the caller.
        /// </summary>
        public static async Task<List<ProductLastPurchase>> GetLastPurchase(bool cachePriority = false)
        {
            Requests.BaseRequest request = new Requests.BaseRequest()
            {
                SecretKey = await AppPreferences.GetSecretKey()
            };
            // The request carries only the secret key, so the result depends on stored preferences
            // and not on any argument.
            return await Post<List<ProductLastPurchase>>("product/3product-last-transaction", request,
                enableCache: true, cachePriority: cachePriority);
        }

        public static async Task<ProductDetailResponse> GetProductById(string id)
        {
            GetProductByIdRequest request = new GetProductByIdRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                ProductId = id
            };

            // No cache arguments are passed here, unlike GetLastPurchase, so the base method's
            // defaults apply.
            return await Post<ProductDetailResponse>("product/product-detail", request);
        }

        public static async Task<List<ProductInfo>> GetProductVoucher()
        {
            Requests.BaseRequest request = new Requests.BaseRequest()
            {
                SecretKey = await AppPreferences.GetSecretKey()
            };
            return await Post<List<ProductInfo>>("product/vouchers", request);
        }

        public static async Task<ApiResponse<List<Category>>> GetCategoryMenu(bool enableCache = false, bool cachePriority = false)
        {
            Requests.BaseRequest request = new Requests.BaseRequest()
            {
                SecretKey = await AppPreferences.GetSecretKey()
            };
            // Both cache flags pass straight through, and both are false by default, so callers
            // must opt in to caching for the menu.
            return await Post<ApiResponse<List<Category>>>("menu/homescreen", request, enableCache: enableCache, cachePriority: cachePriority);
        }

        public static async Task<Category> GetHomescreenProducts(int page, bool cachePriority = false)
        {
            // The page appears both in the query string and in the request body; a change to
            // paging has to keep the two in step.
            var uri = $"homescreen/home?page={page}";
            GetProductsRequest request = new GetProductsRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(), Page = page,
                IsFull = (int) AppPreferences.GetAppMode()
            };
            return await Post<Category>(uri, request, enableCache: true, cachePriority: cachePriority);
        }

        public static async Task<Category> GetHomescreenBanner(int page)
        {
            // Unlike most calls here, this query is built entirely from preferences read at call
            // time and sent with Get, with no secret key. Language goes as the enum's integer, so
            // page 2 gives "...?page=2&msisdn=...&language=1" when that enum member is 1.
            var uri =
                $"homescreen/home-banner-all" +
                $"?page={page}" +
                $"&msisdn={AppPreferences.GetMsisdn()}" +
                $"&subscriberType={AppPreferences.GetSubscriberType()}" +
                $"&callPlan={AppPreferences.GetCallPlan()}" +
                $"&language={(int) AppPreferences.GetLanguage()}";
            return await Get<Category>(uri);
        }
        
        public static async Task<List<ProductInfo>> GetUpsellProductById(string id)
        {
            GetProductByIdRequest request = new GetProductByIdRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                ProductId = id
            };

            // Same request shape as GetProductById and GetAddOnProductById; only the endpoint and
            // the result type differ.
            return await Post<List<ProductInfo>>("product-upsell", request);
        }

        public static async Task<List<ProductInfo>> GetAddOnProductById(string id)
        {
            GetProductByIdRequest request = new GetProductByIdRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                ProductId = id
            };

            return await Post<List<ProductInfo>>("product-addon", request);
        }

        public static async Task<ApiResponse<List<SubcategoryName>>> GetSubcategories(long categoryId, long? mainCategoryId = null, string cacheFolder = "Default")
        {
            // A null mainCategoryId interpolates as an empty string, so categoryId 5 with no main
            // id gives "product/list-sub-category?categoryId=5&mainCategoryId=".
            var uri = $"product/list-sub-category?categoryId={categoryId}&mainCategoryId={mainCategoryId}";
            GetSubcategoriesRequest request = new GetSubcategoriesRequest()
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                CategoryId = categoryId,
                MainCategoryId = mainCategoryId
            };
            // The two flags are passed by position rather than by name, so their meaning follows
            // the parameter order of the base Post; check that order before moving them.
            return await Post<ApiResponse<List<SubcategoryName>>>(uri, request, true, true, cacheFolder: cacheFolder);
        }

        public static async Task<Subcategory> GetProductsBySubcategoryId(long id, int page, bool cachePriority = false, string cacheFolder = "Default")
        {
            // The subcategory id and page travel only in the query string, together with
            // preference values read at the moment of the call.
            var uri =
                $"marketplace/product-per-sub-category" +
                $"?subCategoryId={id}" +
                $"&page={page}" +
                $"&msisdn={AppPreferences.GetMsisdn()}" +
                $"&subscriberType={AppPreferences.GetSubscriberType()}" +
                $"&callPlan={AppPreferences.GetCallPlan()}" +
                $"&language={(int) AppPreferences.GetLanguage()}";
            // Caching and the cached token are both enabled; cacheFolder lets callers keep
            // separate cache groups apart, "Default" otherwise.
            return await Get<Subcategory>(uri, enableCache: true, cachePriority: cachePriority, useTokenFromCache: true, cacheFolder: cacheFolder);
        }

        public static async Task<ApiResponse<List<ProductMarketplaceInfo>>> GetMarketplaceProducts(
            bool cachePriority = false)
        {

            Requests.BaseRequest request = new Requests.BaseRequest
            {
                SecretKey = await AppPreferences.GetSecretKey()
            };

            // Caching is always on; cachePriority comes from the caller.
            return await Post<ApiResponse<List<ProductMarketplaceInfo>>>("marketplace/welratra", request, enableCache: true, cachePriority: cachePriority);
        }

        public static async Task<BaseModel> RequestOtpTransferPulsa(string targetMsisdn, double amount)
        {
            TransferPulsaRequest request = new TransferPulsaRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                TargetMsisdn = targetMsisdn,
                Amount = (int)amount
            };
            return await Post<BaseModel>("product/transfer-pulsa/request-otp", request);
        }
        
        public static async Task<BaseModel> TransferPulsaWithOtp(string targetMsisdn, double amount, string otp)
        {
            // Built like the request in RequestOtpTransferPulsa, with the same target and
            // truncated amount, plus the otp the user entered.
            TransferPulsaRequest request = new TransferPulsaRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                TargetMsisdn = targetMsisdn,
                Amount = (int)amount,
                Otp = otp
            };

            return await Post<BaseModel>("product/transfer-pulsa-with-otp", request);
        }

        public static async Task<BaseModel> TransferMyPackageRequestOtp(string targetMsisdn, string amount,
            string productId)
        {
            // Each preference is read into a local so the anonymous object below takes the local's
            // name as its property name; renaming a local renames the field that is sent.
            var msisdn = AppPreferences.GetMsisdn();
            var secretKey = await AppPreferences.GetSecretKey();
            var subscriberType = AppPreferences.GetSubscriberType();
            var callPlan = AppPreferences.GetCallPlan();
            var language = (int) AppPreferences.GetLanguage();
            
            // An anonymous object is used instead of a typed request, so the field set is defined
            // only here. imei comes from the native helper's unique identifier, and the amount
            // string passes through ToAmount before it is sent.
            var request = new
            {
                msisdn,
                secretKey,
                subscriberType,
                callPlan,
                imei = App.NativeHelper.UniqueIdentifier,
                language,
                productId,
                targetMsisdn,
                amount = amount.ToAmount()
            };
            
            return await Post<BaseModel>("product/transfer-package/request-otp", request);
        }
        
        public static async Task<BaseModel> TransferMyPackageWithOtp(string targetMsisdn, string amount, string productId, string otp)
        {
            // Same fields as TransferMyPackageRequestOtp, with the otp added; keep the two field
            // lists matching when one of them changes.
            var msisdn = AppPreferences.GetMsisdn();
            var secretKey = await AppPreferences.GetSecretKey();
            var subscriberType = AppPreferences.GetSubscriberType();
            var callPlan = AppPreferences.GetCallPlan();
            var language = (int) AppPreferences.GetLanguage();
            
            var request = new
            {
                msisdn,
                secretKey,
                subscriberType,
                callPlan,
                imei = App.NativeHelper.UniqueIdentifier,
                language,
                productId,
                targetMsisdn,
                amount = amount.ToAmount(),
                otp
            };
            
            return await Post<BaseModel>("product/transfer-package-with-otp", request);
        }

        public static async Task<DeeplinkInfo> GetDeeplink(string deeplink)
        {
            // The raw deeplink string goes to the server as Url, and the returned DeeplinkInfo is
            // passed back without any further handling.
            var request = new GetDeeplinkRequest()
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Url = deeplink
            };

            return await Post<DeeplinkInfo>("product/get-deeplink", request);
        }
    }
}
