/*
 * Transfer body built on the product fields, adding a target number, an integer amount and an OTP.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests
{
    public class TransferPulsaRequest : BaseProductRequest
    {
        [JsonProperty("targetMsisdn")] public string TargetMsisdn { get; set; }
        [JsonProperty("amount")] public int Amount { get; set; }
        [JsonProperty("otp")] public string Otp { get; set; }
    }
}
