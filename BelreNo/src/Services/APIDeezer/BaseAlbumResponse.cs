using System.Collections.Generic;
using BelreNo.Models.Deezers;
using Newtonsoft.Json;

namespace BelreNo.Services.APIDeezer
{
    public class BaseAlbumResponse
    {
        [JsonProperty("data")]
        public List<Album> Data { get; set; }

        [JsonProperty("total")]
        public long Total { get; set; }
    }
}
