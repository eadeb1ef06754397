/*
 * Maps a user JSON object's name and tracklist keys onto properties via Newtonsoft.Json
 * attributes.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.APIDeezer
{
    public class UserResponse : APIDeezerResponse
    {      
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("tracklist")]
        public string Tracklist { get; set; }
    }
}
