using Newtonsoft.Json;

namespace BelreNo.Services.API.CashLoan
{
    public class CashLoanHomeResponse : APIResponse
    {
        [JsonProperty("homeData")]
        public BasicForm HomeData { get; set; }

        [JsonProperty("previousCashloanId")]
        public string PreviousCashloanId { get; set; }
    }
}
