/*
 * Response shapes for postpaid billing: a full invoice summary, per-bill status entries keyed
 * inside a "content" object, a bill's paid state with decimal amounts, and hybrid invoice lists
 * with usage lines. Only BillStatusModel and MainBillStatus pin JSON keys with attributes. The
 * other classes bind by member name, which Newtonsoft matches case-insensitively when reading.
 * Almost every amount and date is kept as the received string, so callers must parse them before
 * doing arithmetic.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Models.Account.BillPayment
{
    /// <summary>
    /// Id and InvoiceDate are the only numeric members, so a non-numeric value for either makes
    /// deserialization fail, while the string members take any text.
    /// </summary>
    public class InvoiceSummary
    {
        public long Id { get; set; }
        public long InvoiceDate { get; set; }

        #region Reference Invoice
        public string MSISDN { get; set; }
        public string InvoiceNumber { get; set; }
        public string AccountNumber { get; set; }
        #endregion

        #region Account Summary
        public string CustomerType { get; set; }
        public string CreditLimit { get; set; }
        public string CallingPlan { get; set; }
        #endregion

        #region Invoice Summary
        public string AccountName { get; set; }
        public string SummaryCorpID { get; set; }
        public string ContractNum { get; set; }
        public string TaxID { get; set; }
        public string AddressName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        public string PostCode { get; set; }
        public string StartPeriod { get; set; }
        public string EndPeriod { get; set; }
        #endregion

        #region Balance Summary
        public string DepositMoney { get; set; }
        public string LastMonthBill { get; set; }
        public string PaymentReceived { get; set; }
        public string OutstandingBilling { get; set; }
        public string ExcessPayment { get; set; }
        public string BalanceBroughtForward { get; set; }
        public string ThisMonthBill { get; set; }
        public string TotalDue { get; set; }
        public string InvoiceDueDate { get; set; }
        #endregion

        #region BILL POSTPAID CUSTOMER BREAKDOWN
        public string MonthlyFee { get; set; }
        public string FiturData { get; set; }
        public string FiturCallBaring { get; set; }
        public string DetailRecord { get; set; }
        public string LocalCharge { get; set; }
        public string LongDistance { get; set; }
        public string IDDCharges { get; set; }
        public string IRCharges { get; set; }
        public string VideoCharges { get; set; }
        public string MMSCharges { get; set; }
        public string DataCharges { get; set; }
        public string Planet3Charges { get; set; }
        public string SMSCharges { get; set; }
        /// <summary>
        /// TotalCharge and the other totals are stored as received, and nothing here sums the
        /// breakdown lines into them.
        /// </summary>
        public string TotalCharge { get; set; }
        public string TotalDiscount { get; set; }
        public string TotalAdjustment { get; set; }
        public string TotalSubtotal { get; set; }
        public string TotalVat { get; set; }
        public string TotalStampDuty { get; set; }
        #endregion

        #region BILL INVOICE
        public string Charge { get; set; }
        public string Discount { get; set; }
        public string UsageVariance { get; set; }
        public string Adjustment { get; set; }
        public string SubTotal { get; set; }
        public string XDiscount { get; set; }
        public string XDiscOnNet { get; set; }
        public string XDiscOthers { get; set; }
        public string Vat { get; set; }
        public string Others { get; set; }
        public string OthersVat { get; set; }
        public string StampDuty { get; set; }
        public string TotalBilling { get; set; }
        public string NPWPValue { get; set; }
        public string ContractPenaltyCharge { get; set; }
        public string PrintingCost { get; set; }
        public string TotalPaymentReceived { get; set; }
        public string TotalOutstandingBilling { get; set; }
        public string TotalExcessPayment { get; set; }
        public string PreDiscount { get; set; }
        public string PostDiscount { get; set; }
        public string MonthlyCharge { get; set; }
        public string TotalUsage { get; set; }
        public string MinimumCommitmentCharge { get; set; }
        #endregion

        public string Abodemen { get; set; }
    }

    public class BillStatusModel
    {
        /// <summary>
        /// Each attribute repeats the JSON key, so renaming a property cannot silently change which
        /// key is read.
        /// </summary>
        [JsonProperty("BillType")]
        public string BillType { get; set; }

        [JsonProperty("BalanceBroughtForward")]
        public string BalanceBroughtForward { get; set; }

        [JsonProperty("AmountPaid")]
        public string AmountPaid { get; set; }

        [JsonProperty("Amount")]
        public string Amount { get; set; }

        [JsonProperty("BalanceDue")]
        public string BalanceDue { get; set; }

        /// <summary>
        /// The JSON key "BillStatus" binds here under a different property name, so only the
        /// attribute keeps the two connected.
        /// </summary>
        [JsonProperty("BillStatus")]
        public string BillStatusBillStatus { get; set; }

        [JsonProperty("BillDueDate")]
        public string BillDueDate { get; set; }

        [JsonProperty("BillDate")]
        public string BillDate { get; set; }

        [JsonProperty("PaymentStatus")]
        public string PaymentStatus { get; set; }

        [JsonProperty("InvoiceNum")]
        public string InvoiceNum { get; set; }

        [JsonProperty("PaymentStatusFlag")]
        public string PaymentStatusFlag { get; set; }
    }

    public class MainBillStatus
    {
        /// <summary>
        /// Each property inside the "content" object becomes one entry whose value is parsed as a
        /// BillStatusModel, and a missing "content" leaves Content null.
        /// </summary>
        [JsonProperty("content")]
        public Dictionary<string, BillStatusModel> Content { get; set; }
    }

    public class Bill
    {
        /// <summary>
        /// Unlike the string-typed invoice fields, AmountInvoice and AmountOver are decimals, so
        /// they can be compared or added without parsing.
        /// </summary>
        public bool Status { get; set; }
        public string AccountNumber { get; set; }
        public Decimal AmountInvoice { get; set; }
        public Decimal AmountOver { get; set; }
    }

    public class HybridInvoiceResponse
    {
        /// <summary>
        /// Each HybridInvoiceSummary carries its own UsageList, which gives a two-level list, and
        /// either list stays null when it is absent from the input.
        /// </summary>
        public List<HybridInvoiceSummary> BillingList { get; set; }
        public string BillingName { get; set; }
    }

    public class HybridInvoiceSummary
    {
        /// <summary>
        /// Every member here is a string, including Id, whereas InvoiceSummary stores Id as a long.
        /// </summary>
        public string Id { get; set; }
        public string InvoiceDate { get; set; }
        public string InvoiceStatus { get; set; }
        public string AmountPaid { get; set; }
        public string OutstandingAmount { get; set; }
        public string CurrentDue { get; set; }
        public string PreviousDue { get; set; }
        public string DueDate { get; set; }
        public List<Usage> UsageList { get; set; }
    }

    public class Usage
    {
        public string Date { get; set; }
        public string Amount { get; set; }
        public string Type { get; set; }
    }
}
