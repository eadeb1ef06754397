/*
 * Purchase body built on the product fields; Sms stays true unless the caller sets it to false.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests
{
    public class PurchaseProductRequest : BaseProductRequest
    {
        [JsonProperty("sms")] public bool Sms { get; set; } = true;
    }
}
