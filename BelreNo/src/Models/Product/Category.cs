using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class Category
    {
        [JsonProperty("id")] public long Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("icon")] public string Icon { get; set; }
        [JsonProperty("color")] public string Color { get; set; }
        [JsonProperty("url")] public string Url { get; set; }
        [JsonProperty("banners")] public List<ProductInfo> Banners { get; set; }
        [JsonProperty("subcategories")] public List<Subcategory> Subcategories { get; set; }
    }
}
