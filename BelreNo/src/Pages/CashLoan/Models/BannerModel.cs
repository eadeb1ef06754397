using Newtonsoft.Json;

namespace BelreNo.Pages.CashLoan.Models
{
    public class BannerModel
    {
        [JsonProperty("urlRedirect")]
        public string UrlRedirect { get; set; }
    }
}
