/*
 * Pairs a label with a link for each of data, voice and SMS; the links are typed as Uri, so
 * Newtonsoft.Json converts the JSON strings into Uri objects while reading.
 */
using System;
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class ZeroValueModel
    {
        [JsonProperty("dataZeroLabel")] public string DataZeroLabel { get; set; }
        [JsonProperty("dataZeroUrl")] public Uri DataZeroUrl { get; set; }
        [JsonProperty("voiceZeroLabel")] public string VoiceZeroLabel { get; set; }
        [JsonProperty("voiceZeroUrl")] public Uri VoiceZeroUrl { get; set; }
        [JsonProperty("smsZeroLabel")] public string SmsZeroLabel { get; set; }
        [JsonProperty("smsZeroUrl")] public Uri SmsZeroUrl { get; set; }
    }
}
