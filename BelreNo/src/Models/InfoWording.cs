/*
 * A piece of explanatory text the server keeps under a key (for example the transfer terms): a
 * title and its description.
 */
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class InfoWording : BaseModel
    {
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("description")] public string Description { get; set; }
    }
}
