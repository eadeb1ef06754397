/*
 * Shared body for product actions. It carries the product, payment method, plan and vendor, the
 * menu position the product was chosen from, an optional add-on, and UTM campaign fields, all on
 * top of BaseRequest's subscriber and device data.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests
{
    public class BaseProductRequest : BaseRequest
    {
        [JsonProperty("productId")] public string ProductId { get; set; }
        [JsonProperty("paymentMethod")] public string PaymentMethod { get; set; }
        [JsonProperty("servicePlan")] public string ServicePlan { get; set; }
        [JsonProperty("vendorId")] public string VendorId { get; set; }
        /// <summary>
        /// The C# names and JSON keys differ here: CategoryId is sent as menuCategory and
        /// MainCategoryId as menuIdSource. Search by key when matching these to server fields.
        /// </summary>
        [JsonProperty("menuCategory")] public string CategoryId { get; set; }
        [JsonProperty("menuIdSource")] public string MainCategoryId { get; set; }
        [JsonProperty("menuSubCategory")] public string MenuSubcategoryId { get; set; }
        [JsonProperty("menuCategoryName")] public string MenuCategoryName { get; set; }
        [JsonProperty("menuSubCategoryName")] public string MenuSubcategoryName { get; set; }
		
		/// <summary>
		/// The add-on fields are separate from the main product's menu fields above.
		/// </summary>
		[JsonProperty("productAddOnId")] public string ProductAddOnId { get; set; }
		[JsonProperty("addonMenuCategory")] public string AddOnMenuCategory { get; set; }
		[JsonProperty("addonMenuSubCategory")] public string AddOnMenuSubCategory { get; set; }

        // UTM
        [JsonProperty("utm")] public string Utm { get; set; }
        [JsonProperty("utmSource")] public string UtmSource { get; set; }
        [JsonProperty("utmMedium")] public string UtmMedium { get; set; }
        [JsonProperty("utmCampaign")] public string UtmCampaign { get; set; }
        [JsonProperty("utmContent")] public string UtmContent { get; set; }
        [JsonProperty("utmTerm")] public string UtmTerm { get; set; }
    }
}
