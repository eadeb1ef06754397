/*
 * Deserialized reply to a loan application, read from JSON through Newtonsoft attributes. It holds
 * a response code and description, a transaction id, and an array of upsell offers; each offer
 * carries a uuid, a product id, a child product id and a priority.
 */
using Newtonsoft.Json;

namespace BelreNo.SubscriberCredit
{
    public class SubscriberCreditLoanApplyResponse: APIResponse
    {
        [JsonProperty("responseCode")]
        public string ResponseCode { get; set; }

        [JsonProperty("responseDesc")]
        public string ResponseDesc { get; set; }

        [JsonProperty("TransId")]
        public string TransId { get; set; }

        [JsonProperty("loanUpsell")]
        public ApplyUpsellResponse[] LoanUpsells { get; set; }
    }

    public class ApplyUpsellResponse 
    {
        [JsonProperty("uuid")]
        public string UUID { get; set; }

        [JsonProperty("productId")]
        public string ProductId { get; set; }

        [JsonProperty("productIdChild")]
        public string ProductIdChild { get; set; }

        /// <summary>
        /// Priority arrives as a string, so any numeric ordering by it needs a parse first.
        /// </summary>
        [JsonProperty("priority")]
        public string Priority { get; set; }
    }
}
