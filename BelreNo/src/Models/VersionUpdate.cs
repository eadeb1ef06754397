/*
 * The server's answer to the app-version check: how urgent an update is and where to get it.
 */
using BelreNo.Utils.Enums;
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class VersionUpdate : BaseModel
    {
        [JsonProperty("updateType")] public VersionUpdateType UpdateType { get; set; }
        [JsonProperty("link")] public string Link { get; set; }
    }
}
