/*
 * Carries four e-commerce page URLs as plain strings; Newtonsoft.Json fills them from the
 * "ecommerce" object of the home profile reply.
 */
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class EcommerceUrlModel
    {
        [JsonProperty("ecommerceHomepageUrl")]
        public string EcommerceHomepageUrl { get; set; }

        [JsonProperty("ecommerceAddressUrl")] public string EcommerceAddressUrl { get; set; }

        [JsonProperty("ecommerceOrderHistoryUrl")]
        public string EcommerceOrderHistoryUrl { get; set; }

        [JsonProperty("ecommerceWishlistUrl")] public string EcommerceWishlistUrl { get; set; }
    }
}
