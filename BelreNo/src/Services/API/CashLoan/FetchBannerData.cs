/*
 * Holds the banner image string and its redirect URL returned by GetBannerUrl.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.CashLoan
{
    public class FetchBannerData
    {
        [JsonProperty("banner")]
        public string Banner { get; set; }
        [JsonProperty("redirectUrl")]
        public string RedirectURL { get; set; }
    }
}
