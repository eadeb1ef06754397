using Newtonsoft.Json;

namespace BelreNo.Models.Account
{
    public class TransactionInfo
    {
        [JsonProperty("date")] public string Date { get; set; }
        [JsonProperty("purchaseStatus")] public string PurchaseStatus { get; set; }
        [JsonProperty("icon")] public string Icon { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("price")] public string Price { get; set; }
        [JsonProperty("productId")] public string ProductId { get; set; }
    }
}
