/*
 * Maps a playlist JSON object onto properties through Newtonsoft.Json, where each JsonProperty
 * attribute names the snake_case key that fills its PascalCase property. The nested creator object
 * deserializes into the Creator model, referenced here under a local alias.
 */
using Newtonsoft.Json;
using CreatorResponse = BelreNo.Models.Deezers.Creator;

namespace BelreNo.Services.APIDeezer
{
    public class PlaylistResponse : APIDeezerResponse
    {
        [JsonProperty("checksum")]
        public string Checksum { get; set; }

        [JsonProperty("collaborative")]
        public bool Collaborative { get; set; }

        [JsonProperty("creation_date")]
        public string CreationDate { get; set; }

        /// <summary>
        /// Filled from a nested JSON object, bound to the BelreNo.Models.Deezers.Creator type
        /// through the alias.
        /// </summary>
        [JsonProperty("creator")]
        public CreatorResponse Creator { get; set; }

        /// <summary>
        /// Numeric values bind to long, so numbers beyond the Int32 range still deserialize.
        /// </summary>
        [JsonProperty("duration")]
        public long Duration { get; set; }

        [JsonProperty("fans")]
        public long Fans { get; set; }

        [JsonProperty("is_loved_track")]
        public bool IsLovedTrack { get; set; }
        
        [JsonProperty("link")]
        public string Link { get; set; }

        [JsonProperty("nb_tracks")]
        public long NbTracks { get; set; }

        [JsonProperty("picture")]
        public string Picture { get; set; }

        [JsonProperty("picture_big")]
        public string PictureBig { get; set; }

        [JsonProperty("picture_medium")]
        public string PictureMedium { get; set; }

        [JsonProperty("picture_small")]
        public string PictureSmall { get; set; }

        [JsonProperty("picture_xl")]
        public string PictureXl { get; set; }

        /// <summary>
        /// The key public is a C# keyword, so the attribute maps it onto a property named Public.
        /// </summary>
        [JsonProperty("public")]
        public bool Public { get; set; }

        [JsonProperty("rating")]
        public long Rating { get; set; }

        [JsonProperty("time_add")]
        public long TimeAdd { get; set; }

        [JsonProperty("time_mod")]
        public long TimeMod { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("tracklist")]
        public string Tracklist { get; set; }
    }
}
