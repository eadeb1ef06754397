/*
 * Maps the JSON actions object of a payment reply onto string properties, each bound by
 * JsonProperty to its exact camel-case key, such as qrurl for QrUrl. The status and cancel entries
 * each pair a URL with a separate method string.
 */
using Newtonsoft.Json;

namespace BelreNo
{
    public class Actions
    {
        [JsonProperty("qrurl")]
        public string QrUrl { get; set; }

        [JsonProperty("deeplinkUrl")]
        public string DeeplinkUrl { get; set; }

        [JsonProperty("statusUrl")]
        public string StatusUrl { get; set; }

        [JsonProperty("statusUrlMethod")]
        public string StatusUrlMethod { get; set; }

        [JsonProperty("cancelUrl")]
        public string CancelUrl { get; set; }

        [JsonProperty("cancelUrlMethod")]
        public string CancelUrlMethod { get; set; }

        [JsonProperty("playStoreUrl")]
        public string PlayStoreUrl { get; set; }

        [JsonProperty("appStoreUrl")]
        public string AppStoreUrl { get; set; }
    }
}
