using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class Subcategory
    {
        [JsonProperty("id")] public long Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("layoutId")] public int? LayoutId { get; set; }
        [JsonProperty("products")] public List<ProductInfo> Products { get; set; }
    }
}
