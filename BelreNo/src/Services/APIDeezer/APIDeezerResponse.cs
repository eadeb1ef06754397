using Newtonsoft.Json;

namespace BelreNo.Services.APIDeezer
{
    public class APIDeezerResponse
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
