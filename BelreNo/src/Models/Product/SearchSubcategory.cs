using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class SearchSubcategory
    {
        [JsonProperty("id")] public long Id { get; set; }
        [JsonProperty("categoryId")] public string CategoryId { get; set; }
        [JsonProperty("nameEn")] public string NameEn { get; set; }
        [JsonProperty("nameId")] public string NameId { get; set; }
        [JsonProperty("products")] public List<ProductInfo> Products { get; set; }
    }
}
