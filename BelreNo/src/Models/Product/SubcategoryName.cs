using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class SubcategoryName
    {
        [JsonProperty("id")] public long Id { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
    }
}
