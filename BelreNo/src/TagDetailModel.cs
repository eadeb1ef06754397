/*
 * Maps a tag's id, name and text and background colours from JSON; TagId is a long, the colours
 * plain strings.
 */
using Newtonsoft.Json;

namespace BelreNo
{
    public class TagDetailModel
    {
        [JsonProperty("tagId")]
        public long TagId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("textColor")]
        public string TextColor { get; set; }

        [JsonProperty("bgColor")]
        public string BgColor { get; set; }

    }
}
