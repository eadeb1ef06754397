using Newtonsoft.Json;

namespace BelreNo.Pages.CashLoan.Models
{
    public class CashLoanProductModel
    {
        [JsonProperty("partnerId")]
        public long PartnerId { get; set; }

        [JsonProperty("productId")]
        public string ProductId { get; set; }
    }
}
