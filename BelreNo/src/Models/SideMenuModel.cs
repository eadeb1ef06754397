/*
 * Describes one side menu entry from the configuration reply; Rank is stored as sent and this
 * class never sorts by it.
 */
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class SideMenuModel
    {
        [JsonProperty("id")] public long Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("icon")] public string Icon { get; set; }
        [JsonProperty("rank")] public int Rank { get; set; }
        [JsonProperty("url")] public string Url { get; set; }
    }
}
