/*
 * Product listing body with a page number and an integer isFull flag; RecommendedForYouService
 * fills isFull from the app mode.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests
{
    public class GetProductsRequest : BaseRequest
    {
        [JsonProperty("page")] public int Page { get; set; }
        [JsonProperty("isFull")] public int IsFull { get; set; }
    }
}
