using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Services.APIDeezer
{
    public class BaseTrackResponse
    {
        [JsonProperty("data")]
        public List<TrackResponse> Data { get; set; }

        [JsonProperty("next")]
        public string Next { get; set; }

        [JsonProperty("total")]
        public long Total { get; set; }
    }
}
