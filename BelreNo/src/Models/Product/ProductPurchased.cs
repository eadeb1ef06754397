using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class ProductPurchased : BaseModel
    {
        [JsonProperty("isRedirectUrl")] public bool IsRedirectUrl { get; set; }
    }
}
