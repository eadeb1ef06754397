/*
 * Single-product lookup body that adds the product id as a string.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests
{
    public class GetProductByIdRequest : BaseRequest
    {
        [JsonProperty("productId")] public string ProductId { get; set; }
    }
}
