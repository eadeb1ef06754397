/*
 * Static wrappers for the app's remote endpoints: product listings, home screen, search,
 * promotions, purchases, recommendations, wishlists, articles, ratings and surveys. Each method
 * builds exactly one request and returns the Task from APIService.GET or POST without awaiting it.
 * Every request repeats identity values read from App.Identity and APIService.CallPlan. GET
 * methods put them in the query string, and POST methods put them in an anonymous object body.
 * Several methods first assign Settings.APISecure "0" or "1", while the rest leave it unchanged.
 * The listing calls also derive an isFull flag from the identity's AppMode.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BelreNo.Helpers;
using BelreNo.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using APPModeEnum = BelreNo.Models.User.UserAppMode;

namespace BelreNo
{
    public class ProductService : APIService
    {
        /// <summary>
        /// Posts the integer value of the category enum with the page. isFull starts at 1 and drops
        /// to 0 only when an identity exists and its AppMode equals Light: a Light-mode user sends
        /// 0, and a missing identity keeps 1. useAuth is true only for page 1, so later pages of
        /// the same list are requested with it false.
        /// </summary>
        public static Task<ProductResponse> ProductsPerCategory(ProductCategoryEnum category,int page = 1, bool cachePriority = false)
        {
            int isFullAccess = 1;
            // Listing calls assign "0" here, while purchase, promo, rating and detail calls assign
            // "1".
            Settings.APISecure = "0";
            if (App.Identity != null)
            {
                if ((int)App.Identity.AppMode == (int)APPModeEnum.Light)
                    isFullAccess = 0;
            }

            return APIService.POST<ProductResponse>("product/product-per-category", new
            {
                categoryId = (int)category,
                page = page,
                language = (int)App.Identity?.Language,
                subscriberType = App.Identity?.SubscriberType,
                callPlan = APIService.CallPlan,
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                key = App.Identity?.SecretKey,
                isFull = isFullAccess
            }, useAuth: page == 1, cachePriority: cachePriority);
        }

        /// <summary>
        /// Same isFull rule as ProductsPerCategory, but sent as a GET with every value in the query
        /// string. isHome is 1 when isFromHome is true, else 0. Identity members are read in the
        /// URL without null checks, so App.Identity must be set even though the isFull check allows
        /// it to be null.
        /// </summary>
        public static Task<List<Product>> ProductsPerSubCategory(int id, int page = 1, bool cachePriority = false,bool isFromHome =false)
        {
            int isFullAccess = 1;
            if (App.Identity != null)
            {
                if ((int)App.Identity.AppMode == (int)APPModeEnum.Light)
                    isFullAccess = 0;
            }

            Settings.APISecure = "0";

            return APIService.GET<List<Product>>($"product/product-per-sub-category?subCategoryId={id}&page={page}&language={(int)App.Identity.Language}" +
            $"&subscriberType={App.Identity.SubscriberType}&callPlan={APIService.CallPlan}&msisdn={App.Identity.Msisdn}&imei={App.Identity.Imei}&isHome={(isFromHome?1:0)}&isFull={isFullAccess}", useAuth: page == 1, cachePriority: cachePriority);
        }

        /// <summary>
        /// Differs from ProductsPerSubCategory only in the endpoint path. Both send the same query
        /// parameters, so a new field added to one usually has to be added to the other as well.
        /// </summary>
        public static Task<List<Product>> ProductsPerSubCategoryPaginated(int id, int page = 1, bool cachePriority = false,bool isFromHome =false)
        {
            int isFullAccess = 1;
            if (App.Identity != null)
            {
                if ((int)App.Identity.AppMode == (int)APPModeEnum.Light)
                    isFullAccess = 0;
            }

            Settings.APISecure = "0";

            return APIService.GET<List<Product>>($"product/product-per-subcategory-paginated?subCategoryId={id}&page={page}&language={(int)App.Identity.Language}" +
            $"&subscriberType={App.Identity.SubscriberType}&callPlan={APIService.CallPlan}&msisdn={App.Identity.Msisdn}&imei={App.Identity.Imei}&isHome={(isFromHome ? 1 : 0)}&isFull={isFullAccess}", useAuth: page == 1, cachePriority: cachePriority);
        }

        /// <summary>
        /// Unlike the category listing above, it sends no isFull flag and leaves Settings.APISecure
        /// unchanged. useAuth still follows the page == 1 rule.
        /// </summary>
        public static Task<List<Product>> BannerAllPerCategory(ProductCategoryEnum category,int page = 1, bool cachePriority = false)
        {
            return APIService.GET<List<Product>>($"product/banner-all-per-category?categoryId={(int)category}&page={page}&language={(int)App.Identity.Language}" +
                $"&subscriberType={App.Identity.SubscriberType}&callPlan={APIService.CallPlan}&msisdn={App.Identity.Msisdn}&imei={App.Identity.Imei}", useAuth: page == 1, cachePriority: cachePriority);
        }

        /// <summary>
        /// GET of home banners. Language is placed before page in the query. No isFull flag is sent
        /// and APISecure is not touched.
        /// </summary>
        public static Task<ProductResponse> HomeDisplayBanner(int page = 1, bool cachePriority = false)
        {
            return APIService.GET<ProductResponse>($"homescreen/home-banner-all?language={(int)App.Identity.Language}&page={page}" +
                $"&subscriberType={App.Identity.SubscriberType}&callPlan={APIService.CallPlan}&msisdn={App.Identity.Msisdn}&imei={App.Identity.Imei}", useAuth: page == 1, cachePriority: cachePriority);
        }

        /// <summary>
        /// useAuth is always true here, whatever page is shown. isFull is 0 for a Light-mode
        /// identity and 1 otherwise.
        /// </summary>
        public static Task<ProductResponse> HomeDisplay( bool cachePriority = false)
        {
            int isFullAccess = 1;
            if (App.Identity != null)
            {
                if ((int)App.Identity.AppMode == (int)APPModeEnum.Light)
                    isFullAccess = 0;
            }
            return APIService.POST<ProductResponse>("homescreen/home", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                key = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscriberType = App.Identity?.SubscriberType,
                callPlan = APIService.CallPlan,
                isFull= isFullAccess
            }, useAuth: true, cachePriority: cachePriority);
        }

        /// <summary>
        /// Same body as HomeDisplay plus p, so the page number is sent twice, in the path and in
        /// the body. For example, pages = 3 posts to homescreen/home?p=3 with p = 3 in the body.
        /// </summary>
        public static Task<ProductResponse> HomeDisplayPage(int pages , bool cachePriority = false)
        {
            int isFullAccess = 1;
            if (App.Identity != null)
            {
                if ((int)App.Identity.AppMode == (int)APPModeEnum.Light)
                    isFullAccess = 0;
            }
            return APIService.POST<ProductResponse>("homescreen/home?p=" + pages, new
            {
                msisdn = App.Identity?.Msisdn,
                p= pages,
                imei = App.Identity?.Imei,
                key = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscriberType = App.Identity?.SubscriberType,
                callPlan = APIService.CallPlan,
                isFull= isFullAccess
            }, useAuth: true, cachePriority: cachePriority);
        }

        /// <summary>
        /// Sets APISecure to "1" and always uses useAuth. The body carries productId and identity
        /// fields but no subscriberType.
        /// </summary>
        public static Task<AuthResponse> Unsubscribe(string  callplan, string productId, bool cachePriority = false)
        {
            Settings.APISecure = "1";
            return APIService.POST<AuthResponse>("purchase/purchase-unscbscribe", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                key = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                callPlan = APIService.CallPlan,
                productId = productId
            }, useAuth: true, cachePriority: cachePriority);
        }

        /// <summary>
        /// The key parameter is the user's search text and goes into searchKey. The body's own key
        /// field holds the identity's SecretKey instead. One page of results comes back per call.
        /// </summary>
        public static Task<List<Product>> Search(string key, int page = 1)

        {
            return APIService.POST<List<Product>>("product/search", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                key = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscriberType = App.Identity?.SubscriberType,
                callPlan = APIService.CallPlan,
                searchKey = key,
                page = page
            },false,false);
        }

        /// <summary>
        /// Same fields as Search except page, so each typed text produces one unpaged request.
        /// </summary>
        public static Task<List<Product>> SearchAutoComplete(string key)

        {
            return APIService.POST<List<Product>>("product/search-autocomplete", new
            {
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                imei = App.Identity?.Imei,
                subscriberType = App.Identity?.SubscriberType,
                callPlan = APIService.CallPlan,
                language = (int)App.Identity?.Language,
                searchKey = key
            }, false, false);
        }

        /// <summary>
        /// Only identity fields and the call plan are posted; no product is chosen by the caller.
        /// </summary>
        public static Task<ProductShakeResponse> Shake()
        {
            Settings.APISecure = "1";
            return APIService.POST<ProductShakeResponse>("shake/get-promo", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                key = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscriberType = App.Identity?.SubscriberType,
                callPlan = APIService.CallPlan
            }, false, false);

        }

        /// <summary>
        /// ProductId, PlanName, MethodCode and VendorId are read directly from the four arguments,
        /// so none of them may be null.
        /// </summary>
        public static Task<RedeemResponse> RedeemPromo(Product product, ProductVendor selectedVendor, ProductVendorPrice selectedVendorPrice, ProductPayment selectedPayment)
        {
            Settings.APISecure = "1";
            return APIService.POST<RedeemResponse>("shake/redeem-promo", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                key = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscriberType = App.Identity?.SubscriberType,
                callPlan = APIService.CallPlan,
                productId = product.ProductId,
                planName = selectedVendorPrice.PlanName,
                paymentMethodCode = selectedPayment.MethodCode,
                vendorId = selectedVendor.VendorId
            }, false, false);

        }

        /// <summary>
        /// Takes only the product and picks the other values itself. The plan name comes from the
        /// first price of the first vendor, the payment code from the first payment, and the vendor
        /// id from the first vendor. Each step is null-conditional, so a null product or an empty
        /// list sends null for that field instead of throwing.
        /// </summary>
        public static Task<ProductShakeResponse> CancelPromo(Product product)
        {
            Settings.APISecure = "1";
            return APIService.POST<ProductShakeResponse>("shake/cancel-promo", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                key = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscriberType = App.Identity?.SubscriberType,
                callPlan = APIService.CallPlan,
                productId = product?.ProductId,
                planName = product?.VendorList?.FirstOrDefault()?.PriceList?.FirstOrDefault()?.PlanName,
                paymentMethodCode = product?.PaymentList?.FirstOrDefault()?.MethodCode,
                vendorId = product?.VendorList?.FirstOrDefault()?.VendorId
            }, false, false);

        }

        /// <summary>
        /// Like RedeemPromo but also sends the product's category and subcategory names. All four
        /// arguments are dereferenced directly and must be non-null.
        /// </summary>
        public static Task<AuthResponse> Purchase(Product product, ProductVendor selectedVendor, ProductVendorPrice selectedVendorPrice, ProductPayment selectedPayment)
        {
            Settings.APISecure = "1";
            return APIService.POST<AuthResponse>("purchase/purchase-product", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                key = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscriberType = App.Identity?.SubscriberType,
                callPlan = APIService.CallPlan,
                productId = product.ProductId,
                paymentMethodCode = selectedPayment.MethodCode,
                categoryName = product.CategoryName,
                subCategoryName = product.SubCategoryName,
                planName = selectedVendorPrice.PlanName,
                vendorId = selectedVendor.VendorId
            }, false, false);

        }

        /// <summary>
        /// Uses the same isFull rule as the listing calls, but assigns APISecure "1". It passes
        /// true and cachePriority to POST on every page, not only on page 1.
        /// </summary>
        public static Task<RecommendedForYouResponse> Recommended(int page , bool cachePriority = false)
        {
            Settings.APISecure = "1";
            int isFullAccess = 1;
            if (App.Identity != null)
            {
                if ((int)App.Identity.AppMode == (int)APPModeEnum.Light)
                    isFullAccess = 0;
            }
            return APIService.POST<RecommendedForYouResponse>("recommended/", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                key = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscriberType = App.Identity?.SubscriberType,
                callPlan = APIService.CallPlan,
                page = page,
                isFull = isFullAccess
            }, true, cachePriority);
        }

        /// <summary>
        /// Same body as Recommended without a page field, posted to the "all" endpoint.
        /// </summary>
        public static Task<RecommendedForYouResponse> RecommendedAll( bool cachePriority = false)
        {
            Settings.APISecure = "1";
            int isFullAccess = 1;
            if (App.Identity != null)
            {
                if ((int)App.Identity.AppMode == (int)APPModeEnum.Light)
                    isFullAccess = 0;
            }
            return APIService.POST<RecommendedForYouResponse>("recommended/all", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                key = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscriberType = App.Identity?.SubscriberType,
                callPlan = APIService.CallPlan,
                isFull = isFullAccess
            }, true, cachePriority);
        }

        /// <summary>
        /// Sends only one productId and no isFull flag, so AppMode does not change this request.
        /// </summary>
        public static Task<ProductIDResponse> GetProductById(string productId)
        {
            Settings.APISecure = "1";
            return APIService.POST<ProductIDResponse>("product/product-detail", new
            {
                callPlan = APIService.CallPlan,
                imei = App.Identity?.Imei,
                language = (int)App.Identity?.Language,
                msisdn = App.Identity?.Msisdn,
                productId = productId,
                key = App.Identity?.SecretKey,
                subscriberType = App.Identity?.SubscriberType
            }, false, false);
        }


        /// <summary>
        /// Needs the same four non-null inputs as RedeemPromo, plus two fixed literal campaign
        /// fields. The product id travels under the anonymous property name productID.
        /// </summary>
        public static Task<RedeemResponse> RedeemRecommended(Product product, ProductVendor selectedVendor, ProductVendorPrice selectedVendorPrice, ProductPayment selectedPayment)
        {
            Settings.APISecure = "1";
            return APIService.POST<RedeemResponse>("recommended/redeem", new
            {

                callPlan = APIService.CallPlan,
                imei = App.Identity?.Imei,
                language = (int)App.Identity?.Language,
                msisdn = App.Identity?.Msisdn,
                paymentMethodCode = selectedPayment.MethodCode,
                ozoneCampaignID = "rfu",
                ozonePromoCode = "rfu",
                productID = product.ProductId,
                key = App.Identity?.SecretKey,
                planName = selectedVendorPrice.PlanName,
                subscriberType = App.Identity?.SubscriberType,
                vendorId = selectedVendor.VendorId
            }, false, false);
        }

        /// <summary>
        /// Posts the star score with only msisdn, SecretKey and subscriberType as identity fields.
        /// No range check is made on starRating here.
        /// </summary>
        public static Task<RatingResponse> giveRating(string id, int starRating)
        {
            Settings.APISecure = "1";
            return APIService.POST<RatingResponse>("product/give-rating", new
            {

                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                productId = id,
                ratingScore = starRating,
                subscriberType = App.Identity?.SubscriberType,
            }, false, false);
        }

        /// <summary>
        /// Leaves APISecure unchanged and omits language and callPlan. The product list comes
        /// straight from the response.
        /// </summary>
        public static Task<List<Product>> GetUpSell(string productId)
        {
          
            return APIService.POST<List<Product>>("product-upsell", new
            {
               
                msisdn = App.Identity?.Msisdn,
                productId = productId,
                key = App.Identity?.SecretKey,
                subscriberType = App.Identity?.SubscriberType,
                imei = App.Identity?.Imei
            }, false, false);
        }

        /// <summary>
        /// The raw deeplink string is sent as deeplink_url without parsing or checks. The response
        /// is read as a Deeplink model.
        /// </summary>
        public static Task<BelreNo.Models.Deeplink> GetDeeplink(string deeplink)
        {

            return APIService.POST<Deeplink>("product/get-deeplink", new
            {
                deeplink_url = deeplink,
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                subscriberType = App.Identity?.SubscriberType,
                imei = App.Identity?.Imei
            }, false, false);
        }

        /// <summary>
        /// Shares the post-purchase fields and the APISecure "1" setting with AddSuccessfulPost.
        /// This call reads a product list, and the other one adds an entry.
        /// </summary>
        public static Task<List<Product>> GetSuccessfulPost(string productId)
        {
            Settings.APISecure = "1";
            return APIService.POST<List<Product>>("post-purchase/get", new
            {

                msisdn = App.Identity?.Msisdn,
                productId = productId,
                key = App.Identity?.SecretKey,
                subscriberType = App.Identity?.SubscriberType
            }, false, false);
        }

        /// <summary>
        /// Returns only a generic APIResponse, so callers see success or failure but no product
        /// data.
        /// </summary>
        public static Task<APIResponse> AddSuccessfulPost(string productId)
        {
            Settings.APISecure = "1";
            return APIService.POST<APIResponse>("post-purchase/add", new
            {

                msisdn = App.Identity?.Msisdn,
                productId = productId,
                key = App.Identity?.SecretKey,
                subscriberType = App.Identity?.SubscriberType,
            }, false, false);
        }

        /// <summary>
        /// isFull is the fixed string "1" here rather than the AppMode-based integer, so Light-mode
        /// users send the same value as everyone else.
        /// </summary>
        public static Task<List<Product>> GetProductVoucher()
        {
            Settings.APISecure = "1";
            return APIService.POST<List<Product>>("product/vouchers", new
            {
                callPlan = APIService.CallPlan,
                imei = App.Identity?.Imei,
                language = (int)App.Identity?.Language,
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                subscriberType = App.Identity?.SubscriberType,
                isFull = "1"
            }, false, false);
        }

        /// <summary>
        /// The three product wishlist calls send the same minimal body of msisdn, SecretKey and
        /// productId, and leave APISecure as it was. This call only queries the state.
        /// </summary>
        public static Task<APIResponse> CheckWishList(string productId)
        {
            return APIService.POST<APIResponse>("product/is-wishlist", new
            {
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                productId= productId
            }, false, false);
        }

        /// <summary>
        /// Adds productId to the wishlist using the same body as CheckWishList.
        /// </summary>
        public static Task<APIResponse> AddMyWishList(string productId)
        {
            return APIService.POST<APIResponse>("product/set-wishlist", new
            {
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                productId = productId
            }, false, false);
        }

        /// <summary>
        /// Removes productId from the wishlist; it mirrors AddMyWishList with a different path.
        /// </summary>
        public static Task<APIResponse> RemoveMyWishList(string productId)
        {
            return APIService.POST<APIResponse>("product/remove-wishlist", new
            {
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                productId = productId
            }, false, false);
        }

        /// <summary>
        /// Reports a viewed productId with the same minimal body as the wishlist calls.
        /// </summary>
        public static Task<APIResponse> LastViewed(string productId)
        {
            return APIService.POST<APIResponse>("product/last-viewed", new
            {
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                productId = productId
            }, false, false);
        }

        /// <summary>
        /// The sender is the identity's Msisdn. targetMsisdn and amount are forwarded as the given
        /// strings, with no format or value checks in this method.
        /// </summary>
        public static Task<APIResponse> TransferMyPackage(string targetMsisdn, string amount, string productId)
        {
            return APIService.POST<APIResponse>("product/transfer-package", new
            {
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                productId = productId,
                targetmsisdn= targetMsisdn,
                amount= amount
            }, false, false);
        }

        /// <summary>
        /// Device.RuntimePlatform (for example "Android" or "iOS") fills channel, clientType and
        /// platform alike. method is passed through as the caller's label.
        /// </summary>
        public static Task<APIResponse> ProductPerformance(string productId, string method)
        {
            Settings.APISecure = "1";
            return APIService.POST<APIResponse>("product-performance/add", new
            {
                callPlan = APIService.CallPlan,
                channel = Device.RuntimePlatform,
                clientType = Device.RuntimePlatform,
                platform = Device.RuntimePlatform,
                imei = App.Identity?.Imei,
                language = (int)App.Identity?.Language,
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                subscriberType = App.Identity?.SubscriberType,
                method = method,
                productId = productId,
            }, false, false);
        }

        /// <summary>
        /// Returns a whole ProductCategory, so the category fields and its ProductList arrive
        /// together. No cachePriority is passed, and useAuth follows page == 1.
        /// </summary>
        public static Task<ProductCategory> GetMarketSubcategory(int subcategoryId, int page, bool isFromHome)
        {
            return APIService.GET<ProductCategory>($"marketplace/product-per-sub-category?subCategoryId={subcategoryId}&page={page}&language={(int)App.Identity?.Language}" +
                $"&subscriberType={App.Identity?.SubscriberType}&callPlan={APIService.CallPlan}&msisdn={App.Identity?.Msisdn}&imei={App.Identity?.Imei}&isHome={(isFromHome ? 1 : 0)}", useAuth: page == 1);
        }

        /// <summary>
        /// Calls the same endpoint as GetMarketSubcategory with tabId added first. For example,
        /// tabId 2, subcategoryId 5 and page 1 give
        /// "...?tabId=2&amp;subCategoryId=5&amp;page=1&amp;..." with useAuth true.
        /// </summary>
        public static Task<ProductCategory> GetMarketZenvezaSubcategory(int tabId, int subcategoryId, int page, bool isFromHome)
        {
            return APIService.GET<ProductCategory>($"marketplace/product-per-sub-category?tabId={tabId}&subCategoryId={subcategoryId}&page={page}&language={(int)App.Identity?.Language}" +
                $"&subscriberType={App.Identity?.SubscriberType}&callPlan={APIService.CallPlan}&msisdn={App.Identity?.Msisdn}&imei={App.Identity?.Imei}&isHome={(isFromHome ? 1 : 0)}", useAuth: page == 1);
        }

        /// <summary>
        /// Identifies an article by both its sub-menu category id and its article id. Both are ints
        /// here, while the article wishlist and rating calls take the id as a string.
        /// </summary>
        public static Task<ArticleDetailResponse> GetArticleDetail(int subMenuCategoryId, int articleId)
        {
            return APIService.POST<ArticleDetailResponse>("article/detail", new
            {
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subMenuCategoryId = subMenuCategoryId,
                articleId = articleId
            }, false, false);
        }

        /// <summary>
        /// Article counterpart of CheckWishList, sending articleId in place of productId.
        /// </summary>
        public static Task<APIResponse> CheckWishListArticle(string articleId)
        {
            return APIService.POST<APIResponse>("article/is-wishlist", new
            {
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                articleId = articleId
            }, false, false);
        }

        /// <summary>
        /// Adds the article with the same three-field body as CheckWishListArticle.
        /// </summary>
        public static Task<APIResponse> AddMyWishListArticle(string articleId)
        {
            return APIService.POST<APIResponse>("article/set-wishlist", new
            {
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                articleId = articleId
            }, false, false);
        }

        /// <summary>
        /// Removes the article; it mirrors AddMyWishListArticle with a different path.
        /// </summary>
        public static Task<APIResponse> RemoveMyWishListArticle(string articleId)
        {
            return APIService.POST<APIResponse>("article/remove-wishlist", new
            {
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                articleId = articleId
            }, false, false);
        }

        /// <summary>
        /// Mirrors giveRating for articles but returns a generic APIResponse instead of a
        /// RatingResponse.
        /// </summary>
        public static Task<APIResponse> GiveRatingArticle(string articleId, int starRating)
        {
            Settings.APISecure = "1";
            return APIService.POST<APIResponse>("article/give-rating", new
            {
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                articleId = articleId,
                ratingScore = starRating,
                subscriberType = App.Identity?.SubscriberType,
            }, false, false);
        }

        /// <summary>
        /// Copies the six UTM values of utm into separate fields. A null utm sends all six as null,
        /// while productId and quantity are still posted.
        /// </summary>
        public static Task<RedeemResponse> RedeemPullNotification(string productId, int quantity, UtmModel utm)
        {
            Settings.APISecure = "1";
            return APIService.POST<RedeemResponse>("pull-notification/redeem", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                key = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscriberType = App.Identity?.SubscriberType,
                callPlan = APIService.CallPlan,
                productId = productId,
                quantity = quantity,
                utm = utm?.Utm,
                utmSource = utm?.UtmSource,
                utmMedium = utm?.UtmMedium,
                utmCampaign = utm?.UtmCampaign,
                utmContent = utm?.UtmContent,
                utmTerm = utm?.UtmTerm
            }, false, false);
        }

        /// <summary>
        /// One answer is sent per call, keyed by sub-menu category, survey type and survey id.
        /// value is forwarded unchanged as a string, so any non-text answer must be formatted by
        /// the caller.
        /// </summary>
        public static Task<APIResponse> UpdateSurvey(int subMenuCategoryId, int surveyType, int surveyId, string value)
        {
            Settings.APISecure = "1";
            return APIService.POST<APIResponse>("survey/update", new
            {
                msisdn = App.Identity?.Msisdn,
                key = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subMenuCategoryId = subMenuCategoryId,
                surveyType = surveyType,
                surveyId = surveyId,
                value = value
            }, false, false);
        }
    }
}
