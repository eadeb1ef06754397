namespace BelreNo.SubscriberCredit
{
    public class LoanRequestRequest
    {
        [Newtonsoft.Json.JsonProperty("msisdn")]
        public string Msisdn { get; set; }

        [Newtonsoft.Json.JsonProperty("secretKey")]
        public string SecretKey { get; set; }

        [Newtonsoft.Json.JsonProperty("language")]
        public int Language { get; set; }

        [Newtonsoft.Json.JsonProperty("imei")]
        public string Imei { get; set; }

        public LoanRequestRequest(string msisdn, string secretKey, int language, string imei)
        {
            Msisdn = msisdn;
            SecretKey = secretKey;
            Language = language;
            Imei = imei;
        }
    }

    public class SubscriberLoanApplyRequest : LoanRequestRequest
    {
        [Newtonsoft.Json.JsonProperty("offerChoiceId")]
        public string OfferChoiceId { get; set; }

        [Newtonsoft.Json.JsonProperty("offerChoiceKey")]
        public string OfferChoiceKey { get; set; }

        [Newtonsoft.Json.JsonProperty("offerId")]
        public string OfferId { get; set; }

        public SubscriberLoanApplyRequest(string msisdn, string secretKey, int language, string imei,
            string offerChoiceId, string offerChoiceKey, string offerId) : base(msisdn, secretKey, language, imei)
        {
            OfferChoiceId = offerChoiceId;
            OfferChoiceKey = offerChoiceKey;
            OfferId = offerId;
        }
    }
}
