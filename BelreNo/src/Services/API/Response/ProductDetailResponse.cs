/*
 * Product detail payload: the product itself plus a boolean flag sent under the rfu key.
 */
using BelreNo.Models;
using BelreNo.Models.Product;
using Newtonsoft.Json;

namespace BelreNo.Services.API.Response
{
    public class ProductDetailResponse : BaseModel
    {
        [JsonProperty("rfu")] public bool IsRfu { get; set; }
        [JsonProperty("product")] public ProductInfo Product { get; set; }
    }
}
