/*
 * Links and texts the server configures for the app: the web shop, buying a SIM card, the
 * customer-service chat and the search placeholder. They are kept in AppPreferences.
 */
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class AppConfiguration : BaseModel
    {
        [JsonProperty("ecommerceUrl")] public string EcommerceUrl { get; set; }
        [JsonProperty("purchaseSimCardUrl")] public string PurchaseSimCardUrl { get; set; }
        [JsonProperty("sydaRexUrl")] public string SydaRexUrl { get; set; }
        [JsonProperty("searchPlaceholder")] public string SearchPlaceholder { get; set; }
    }
}
