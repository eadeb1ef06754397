using System;
using Newtonsoft.Json;

namespace BelreNo.Services.API.CashLoan
{
    public class LoanProductGarviLor
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("partnerId")]
        public long PartnerId { get; set; }

        [JsonProperty("partnerIcon")]
        public Uri PartnerIcon { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("amountString")]
        public string AmountString { get; set; }
    }
}
