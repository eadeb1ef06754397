using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class ProductMarketplaceInfo
    {
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("image")] public string Image { get; set; }
        [JsonProperty("price")] public string Price { get; set; }
        [JsonProperty("url")] public string Url { get; set; }
    }
}
