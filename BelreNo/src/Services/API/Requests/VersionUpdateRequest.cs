/*
 * Version check body; SettingService fills it with the lowercased platform name, the app version
 * string and the device identifier.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests
{
    public class VersionUpdateRequest: BaseRequest
    {
        [JsonProperty("os")] public string OperatingSystem { get; set; }
        [JsonProperty("version")] public string Version { get; set; }
        [JsonProperty("serialNumber")] public string SerialNumber { get; set; }
    }
}
