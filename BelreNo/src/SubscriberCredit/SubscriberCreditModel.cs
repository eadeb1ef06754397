/*
 * Models JSON replies about loans. The loan-info response inherits APIResponse and carries a
 * credit limit, offer and transaction ids, and an array of offers, alongside per-offer and
 * per-history-entry records. Every value is a string, including amounts, fees, balances and
 * timestamps, so readers parse before computing or comparing. The attribute names are the binding
 * contract with the JSON and mix letter cases.
 */
using System;

namespace BelreNo.SubscriberCredit
{
    public class HistoryList
    {
        [Newtonsoft.Json.JsonProperty("amount")]
        public string Amount { get; set; }

        [Newtonsoft.Json.JsonProperty("correlationId")]
        public string CorrelationId { get; set; }

        [Newtonsoft.Json.JsonProperty("dateTimeStamp")]
        public string DateTimeStamp { get; set; }

        [Newtonsoft.Json.JsonProperty("description")]
        public string Description { get; set; }

        [Newtonsoft.Json.JsonProperty("msisdn")]
        public string Msisdn { get; set; }

        [Newtonsoft.Json.JsonProperty("outstandingBalance")]
        public string OutstandingBalance { get; set; }

        [Newtonsoft.Json.JsonProperty("source")]
        public string Source { get; set; }

        /// <summary>
        /// The attribute must match the payload key topUpmount exactly as spelled, or this property
        /// stays null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("topUpmount")]
        public string TopUpmount { get; set; }

        [Newtonsoft.Json.JsonProperty("type")]
        public string Type { get; set; }
    }

    public class SubscriberCreditLoanInfoDetailsResponse : APIResponse
    {
        [Newtonsoft.Json.JsonProperty("creditLimit")]
        public string CreditLimit { get; set; }

        [Newtonsoft.Json.JsonProperty("offerId")]
        public string OfferId { get; set; }

        /// <summary>
        /// This key starts with a capital T. Newtonsoft still falls back to a case-insensitive
        /// match when reading, so transId would also bind.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("TransId")]
        public string TransId { get; set; }

        /// <summary>
        /// Read from a JSON array; absent offers leave this null, not empty.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("offers")]
        public Offer[] Offers { get; set; }
    }

    public class Offer {
        [Newtonsoft.Json.JsonProperty("offerChoiceKey")]
        public string OfferChoiceKey { get; set; }

        [Newtonsoft.Json.JsonProperty("offerChoiceId")]
        public string OfferChoiceId { get; set; }

        [Newtonsoft.Json.JsonProperty("amount")]
        public string Amount { get; set; }

        [Newtonsoft.Json.JsonProperty("fee")]
        public string Fee { get; set; }

        [Newtonsoft.Json.JsonProperty("offerType")]
        public string OfferType { get; set; }

        /// <summary>
        /// Bound to the JSON key productDesc even though the property is named Desc.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("productDesc")]
        public string Desc { get; set; }

        [Newtonsoft.Json.JsonProperty("dataValue")]
        public string DataValue { get; set; }

        [Newtonsoft.Json.JsonProperty("validity")]
        public string Validity { get; set; }

        /// <summary>
        /// Arrives from the payload alongside Amount and Fee; nothing here computes it from them.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("amountTotal")]
        public string AmountTotal { get; set; }

    }
}
