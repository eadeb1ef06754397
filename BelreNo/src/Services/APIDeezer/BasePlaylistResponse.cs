using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Services.APIDeezer
{
    public class BasePlaylistResponse
    {
        [JsonProperty("data")]
        public List<PlaylistResponse> Data { get; set; }

        [JsonProperty("total")]
        public long Total { get; set; }
    }
}
