using BelreNo.Models.Product;
using Newtonsoft.Json;

namespace BelreNo.Models.Account
{
    /// <summary>
    /// The homescreen/profile reply (the keys of HomeProfileModel).
    /// </summary>
    public class SummaryProfile
    {
        [JsonProperty("subscriberName")] public string SubscriberName { get; set; }
        [JsonProperty("creditBalance")] public string CreditBalance { get; set; }
        [JsonProperty("activeUntil")] public string ActiveUntil { get; set; }
        [JsonProperty("sumOfInternet")] public string SumOfInternet { get; set; }
        [JsonProperty("sumOfVoice")] public string SumOfVoice { get; set; }
        [JsonProperty("sumOfSms")] public string SumOfSms { get; set; }
        [JsonProperty("stotalPoin")] public string StotalPoin { get; set; }
        [JsonProperty("ecommerce")] public EcommerceInfo Ecommerce { get; set; }
    }
}
