/*
 * Describes one tab, with its id, name and menu id, from a JSON reply.
 */
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class ZalneVikModel
    {
        [JsonProperty("tabId")] public int TabId { get; set; }
        [JsonProperty("tabName")] public string TabName { get; set; }
        [JsonProperty("menuId")] public int MenuId { get; set; }
    }
}
