/*
 * Deserializes a loan order reply: the APIResponse base fields plus the order under the "data"
 * key, which GetOrders and GetOrderStatus in CashLoanService return. Every field except CodeStatus
 * is a string, so amounts, dates and tenor arrive as the server formats them, and any arithmetic
 * or date logic has to parse them first.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.CashLoan
{
    public class CashLoanStatusResponse : APIResponse
    {
        [JsonProperty("data")]
        public Data Data { get; set; }
    }

    /// <summary>
    /// The class name is generic; it is bound only through CashLoanStatusResponse.Data.
    /// </summary>
    public class Data
    {
        [JsonProperty("msisdn")]
        public string Msisdn { get; set; }
        [JsonProperty("loanAmount")]
        public string LoanAmount { get; set; }
        /// <summary>
        /// The keys InterestAmount and interestAmount both map here. Json.NET matches an exact-case
        /// name first, so each key fills its own property and the two are never merged.
        /// </summary>
        [JsonProperty("InterestAmount")]
        public string InterestAmount { get; set; }
        [JsonProperty("loanRequestDate")]
        public string LoanRequestDate { get; set; }
        [JsonProperty("loanResponseDate")]
        public string LoanResponseDate { get; set; }
        /// <summary>
        /// This is the only numeric field, so a null or non-numeric codeStatus makes
        /// deserialization fail.
        /// </summary>
        [JsonProperty("codeStatus")]
        public int CodeStatus { get; set; }
        [JsonProperty("loanStatus")]
        public string LoanStatus { get; set; }
        [JsonProperty("loanStatusDesc")]
        public string LoanStatusDesc { get; set; }
        [JsonProperty("partnerContactEmail")]
        public string PartnerContactEmail { get; set; }
        [JsonProperty("partnerContactNumber")]
        public string PartnerContactNumber { get; set; }
        [JsonProperty("partnerName")]
        public string PartnerName { get; set; }
        [JsonProperty("partnerId")]
        public string PartnerID { get; set; }
        [JsonProperty("productId")]
        public string ProductId { get; set; }
        [JsonProperty("productName")]
        public string ProductName { get; set; }
        [JsonProperty("referenceId")]
        public string ReferenceId { get; set; }
        [JsonProperty("repaymentAmount")]
        public string RepaymentAmount { get; set; }
        [JsonProperty("repaymentPeriod")]
        public string RepaymentPeriod { get; set; }
        [JsonProperty("repaymentType")]
        public string RepaymentType { get; set; }
        [JsonProperty("interestAmount")]
        public string DataInterestAmount { get; set; }
        [JsonProperty("partnerIcon")]
        public string PartnerIcon { get; set; }
        [JsonProperty("tenor")]
        public string Tenor { get; set; }
        [JsonProperty("orderId")]
        public string OrderId { get; set; }
        [JsonProperty("loanAgreementUrl")]
        public string LoanAgreementUrl { get; set; }
        [JsonProperty("repaymentInfoUrl")]
        public string RepaymentInfoUrl { get; set; }
        [JsonProperty("loanInfoUrl")]
        public string LoanInfoUrl { get; set; }

    }
}
