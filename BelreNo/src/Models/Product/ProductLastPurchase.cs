using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class ProductLastPurchase
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
    }
}
