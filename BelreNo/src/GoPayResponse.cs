/*
 * JSON model of a payment reply with each key bound by JsonProperty. transactionTime is parsed to
 * a DateTimeOffset and transactionId to a Guid, grossAmount stays text, status is a string rather
 * than a bool, and the nested actions object maps to Actions.
 */
using System;
using Newtonsoft.Json;

namespace BelreNo
{
    public class GoPayResponse
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        [JsonProperty("transactionTime")]
        public DateTimeOffset TransactionTime { get; set; }

        [JsonProperty("actions")]
        public Actions Actions { get; set; }

        [JsonProperty("grossAmount")]
        public string GrossAmount { get; set; }

        [JsonProperty("transactionId")]
        public Guid TransactionId { get; set; }
    }
}
