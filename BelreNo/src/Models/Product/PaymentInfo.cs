using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class PaymentInfo
    {
        [JsonProperty("code")] public string Code { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("isFintechGateway")] public bool IsFintechGateway { get; set; }
    }
}
