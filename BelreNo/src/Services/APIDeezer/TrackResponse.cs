/*
 * Maps a track JSON object onto properties through Newtonsoft.Json attributes, with the nested
 * album and artist objects deserialized into the Album and Artist models through local aliases.
 */
using Newtonsoft.Json;
using AlbumResponse = BelreNo.Models.Deezers.Album;
using ArtistResponse = BelreNo.Models.Deezers.Artist;

namespace BelreNo.Services.APIDeezer
{
    public class TrackResponse : APIDeezerResponse
    {
        /// <summary>
        /// Filled from a nested JSON object rather than a plain value.
        /// </summary>
        [JsonProperty("album")]
        public AlbumResponse Album { get; set; }

        [JsonProperty("artist")]
        public ArtistResponse Artist { get; set; }

        [JsonProperty("duration")]
        public long Duration { get; set; }

        [JsonProperty("explicit_lyrics")]
        public bool ExplicitLyrics { get; set; }

        [JsonProperty("link")]
        public string Link { get; set; }

        [JsonProperty("preview")]
        public string Preview { get; set; }

        [JsonProperty("rank")]
        public long Rank { get; set; }

        [JsonProperty("readable")]
        public bool Readable { get; set; }

        [JsonProperty("time_add")]
        public long TimeAdd { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// The title, short title and version arrive as three separate keys and are kept as
        /// separate strings.
        /// </summary>
        [JsonProperty("title_short")]
        public string TitleShort { get; set; }

        [JsonProperty("title_version")]
        public string TitleVersion { get; set; }

        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }
    }
}
