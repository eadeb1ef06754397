/*
 * The e-commerce links of a subscriber's summary; HomepageUrl opens the official store.
 */
using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class EcommerceInfo
    {
        [JsonProperty("ecommerceHomepageUrl")] public string HomepageUrl { get; set; }
    }
}
