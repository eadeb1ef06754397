/*
 * Generic response envelope with a message, a boolean status and a typed data payload, such as
 * List<ProductInfo> for the promo banner.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Response
{
    public class ApiResponse<T>
    {
        [JsonProperty("message")] public string Message { get; set; }
        [JsonProperty("status")] public bool Status { get; set; }
        [JsonProperty("data")] public T Data { get; set; }
    }
}
