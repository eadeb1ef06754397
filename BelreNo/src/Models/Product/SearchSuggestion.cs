using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class SearchSuggestion
    {
        [JsonProperty("productsInterest")] public List<ProductInfo> ProductsInterest { get; set; }
    }
}
