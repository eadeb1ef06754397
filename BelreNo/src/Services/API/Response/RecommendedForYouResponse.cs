/*
 * Payload returned by GetRecommendedProducts; note that the list is read from the capitalized
 * "Products" key.
 */
using System.Collections.Generic;
using BelreNo.Models;
using BelreNo.Models.Product;
using Newtonsoft.Json;

namespace BelreNo.Services.API.Response
{
    public class RecommendedForYouResponse: BaseModel
    {
        [JsonProperty("Products")] public List<ProductInfo> Products { get; set; }
    }
}
