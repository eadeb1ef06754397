using System.Collections.Generic;
using FFImageLoading;

namespace BelreNo.Services.API.Frontliner
{
    public class FrontlinerImageUploadResponse : APIResponse
    {
        public string profilePicture { get; set; }
    }

    public class FrontlinerMetadata
    {
        public string key { get; set; }
        public string value { get; set; }
        public string image { get; set; }
        public string buttonName { get; set; }
        public string url { get; set; }
        public string inApp { get; set; }

    }

    public class FrontlinerQueryResponse : APIResponse
    {
        [Newtonsoft.Json.JsonProperty("data")]
        public FrontlinerResponseData Data { get; set; }
    }

    public class FrontlinerResponseData
    {
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("booking")]
        public string Booking { get; set; }

        [Newtonsoft.Json.JsonProperty("pelanggan")]
        public string Pelanggan { get; set; }

        [Newtonsoft.Json.JsonProperty("pulsa")]
        public string Pulsa { get; set; }

        [Newtonsoft.Json.JsonProperty("rank")]
        public string Rank { get; set; }

        [Newtonsoft.Json.JsonProperty("imageRank")]
        public string ImageRank { get; set; }

        [Newtonsoft.Json.JsonProperty("textRank")]
        public string TextRank { get; set; }

        [Newtonsoft.Json.JsonProperty("topRankConfig")]
        public string TopRankConfig { get; set; }

        [Newtonsoft.Json.JsonProperty("topRankConfigPelanggan")]
        public string TopRankConfigPelanggan { get; set; }

        [Newtonsoft.Json.JsonProperty("statusCode")]
        public string StatusCode { get; set; }

        [Newtonsoft.Json.JsonProperty("statusDescription")]
        public string StatusDescription { get; set; }

        [Newtonsoft.Json.JsonProperty("messageDisplay")]
        public string MessageDisplay { get; set; }

        [Newtonsoft.Json.JsonProperty("lastUpdatedRank")]
        public string LastUpdatedRank { get; set; }

        [Newtonsoft.Json.JsonProperty("domisili")]
        public string Domisili { get; set; }

        [Newtonsoft.Json.JsonProperty("address")]
        public string Address { get; set; }

        [Newtonsoft.Json.JsonProperty("nik")]
        public string NIK { get; set; }

        [Newtonsoft.Json.JsonProperty("metadata")]
        public List<FrontlinerMetadata> Metadata { get; set; }

        [Newtonsoft.Json.JsonProperty("info")]
        public Info Info { get; set; }

        [Newtonsoft.Json.JsonProperty("city")]
        public List<string> City { get; set; }

        [Newtonsoft.Json.JsonProperty("_images")]
        public List<FAQImage> Images { get; set; }
    }

    public class Info
    {
        [Newtonsoft.Json.JsonProperty("info1")]
        public string Info1 { get; set; }

        [Newtonsoft.Json.JsonProperty("info2")]
        public string Info2 { get; set; }
    }

    public class FAQImage
    {
        [Newtonsoft.Json.JsonProperty("image")]
        public string ImagePath { get; set; }
    }
}
