using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class ProductMetadata
    {
        [JsonProperty("imageSquare")] public string ImageSquare { get; set; }
    }
}
