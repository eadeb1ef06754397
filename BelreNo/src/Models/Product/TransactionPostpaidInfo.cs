using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class TransactionPostpaidInfo
    {
        [JsonProperty("accountNumber")] public string AccountNumber { get; set; }
        [JsonProperty("amount")] public string Amount { get; set; }
        [JsonProperty("billAmount")] public string BillAmount { get; set; }
        [JsonProperty("email")] public string Email { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
    }
}
