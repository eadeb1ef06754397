/*
 * Sends the three recommendation calls through the inherited Post helper: the promo banner list, a
 * paged recommended list, and redeeming a recommended product. Each method awaits the secret key
 * from AppPreferences before building its request, and the BaseRequest constructor has already
 * filled the subscriber and device fields by then.
 */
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
    public class RecommendedForYouService : ApiService
    {
        public static async Task<ApiResponse<List<ProductInfo>>> GetPromoBanner()
        {
            Requests.BaseRequest request = new Requests.BaseRequest
            {
                SecretKey = await AppPreferences.GetSecretKey()
            };

            return await Post<ApiResponse<List<ProductInfo>>>("recommended/promo", request);
        }

        public static async Task<Response.RecommendedForYouResponse> GetRecommendedProducts(int page = 0, bool showAll = false, bool cachePriority = false)
        {
            // When showAll is true the path is "recommended/all"; when it is false the segment is
            // empty, so the path is "recommended/" with a trailing slash.
            var param = showAll ? "all" : "";
            
            var uri = $"recommended/{param}";
            // IsFull carries the app mode enum as its integer value.
            GetProductsRequest request = new GetProductsRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(), Page = page,
                IsFull = (int) AppPreferences.GetAppMode()
            };
            // Of the three calls here, only this one turns caching on, and cachePriority is passed
            // through from the caller.
            return await Post<Response.RecommendedForYouResponse>(uri, request, enableCache: true, cachePriority: cachePriority,
                useTokenFromCache: true);
        }

        public static async Task<ProductPurchased> RedeemProduct(ProductInfo product, PaymentInfo selectedPayment, VendorInfo selectedVendor, PriceInfo selectedPrice, UtmInfo utm = null)
        {
            // The null-conditional reads leave a field null instead of throwing when product,
            // payment, vendor, price or utm is null. Both menu names are fixed to "rfu".
            BaseProductRequest request = new BaseProductRequest()
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                ProductId = product?.Id,
                PaymentMethod = selectedPayment?.Code,
                VendorId = selectedVendor?.Id,
                ServicePlan = selectedPrice?.PlanName,
                MenuCategoryName = "rfu",
                MenuSubcategoryName = "rfu",
                
                Utm = utm?.Utm,
                UtmSource = utm?.UtmSource,
                UtmMedium = utm?.UtmMedium,
                UtmCampaign = utm?.UtmCampaign,
                UtmContent = utm?.UtmContent,
                UtmTerm = utm?.UtmTerm
            };
            return await Post<ProductPurchased>("recommended/redeem", request);
        }
    }
}
