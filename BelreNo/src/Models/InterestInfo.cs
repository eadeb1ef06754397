using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class InterestInfo
    {
        [JsonProperty("id")] public long Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
    }
}
