/*
 * Holds an installment reply: the ranked offers, a numeric status, and a message that the JSON key
 * "message" puts into InstallmentMessage.
 */
using Newtonsoft.Json;

namespace BelreNo.Models.Products
{
    public class InstallmentModel : BaseModel
    {
        [JsonProperty("installmentData")] public RankModel InstallmentData { get; set; }
        [JsonProperty("installmentStatus")] public long InstallmentStatus { get; set; }
        [JsonProperty("message")] public string InstallmentMessage { get; set; }
    }
}
