/*
 * Models the eligibility-check reply: the partner plus a map of advance-form fields, each with a
 * lookup code, read-only flag, name and value. KYCSubmitData is the value-only entry that the
 * KreditPintar submit sends instead.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Services.API.CashLoan
{
    public class KYCResponse: APIResponse
    {
        [JsonProperty("partner")]
        public string Partner { get; set; }

        [JsonProperty("advanceForm")]
        public Dictionary<string, AdvanceForm> AdvanceForm { get; set; }
    }

    public class AdvanceForm
    {
        [JsonProperty("lookupCode")]
        public string LookupCode { get; set; }
        [JsonProperty("isReadOnly")]
        public bool IsReadOnly { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("value")]
        public string Value { get; set; }
    }

    public class KYCSubmitData
    {
        [JsonProperty("value")]
        public string Value { get; set; }
    }

}
