/*
 * Deserialized reply to a loan history request. Newtonsoft maps the JSON fields responseCode,
 * responseDesc and historyList onto these APIResponse properties.
 */
using Newtonsoft.Json;

namespace BelreNo.SubscriberCredit
{
    public class SubcsriberCreditLoanHistoryResponse : APIResponse
    {
        [JsonProperty("responseCode")]
        public string ResponseCode { get; set; }

        [JsonProperty("responseDesc")]
        public string ResponseDesc { get; set; }

        [JsonProperty("historyList")]
        public HistoryList[] HistoryList { get; set; }
    }
}
