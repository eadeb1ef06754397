using Newtonsoft.Json;

namespace BelreNo.Models.UseCase
{
    public class TagInfo
    {
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("textColor")] public string TextColor { get; set; }
        [JsonProperty("backgroundColorCode")] public string BackgroundColorCode { get; set; }
    }
}
