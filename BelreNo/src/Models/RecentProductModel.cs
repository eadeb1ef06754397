/*
 * Describes one recently bought product read from JSON: registration date, name, price and id, all
 * kept as strings.
 */
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class RecentProductModel : BaseModel
    {
        [JsonProperty("dateReg")] public string DateReg { get; set; }
        [JsonProperty("productName")] public string ProductName { get; set; }
        [JsonProperty("productPrice")] public string ProductPrice { get; set; }
        [JsonProperty("productId")] public string ProductId { get; set; }
    }
}
