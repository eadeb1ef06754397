/*
 * Groups menu categories under one titled, ranked header read from JSON, with Detail holding the
 * categories beneath it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class HeaderCategoryModel
    {
        [JsonProperty("rank")] public int Rank { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("detail")] public List<CategoryModel> Detail { get; set; }
    }
}
