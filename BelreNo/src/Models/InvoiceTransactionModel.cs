/*
 * Holds an invoice reply: a numeric code and a dictionary whose keys each map to a list of
 * transaction rows, each row keeping amounts and timestamps as preformatted strings.
 */
using System.Collections.Generic;

namespace BelreNo.Models
{
    public class InvoiceTransactionModel : BaseModel
    {
        public long Code { get; set; }
        /// <summary>
        /// With no JsonProperty attributes, Newtonsoft.Json matches JSON keys to property names,
        /// ignoring case by default.
        /// </summary>
        public Dictionary<string, List<InvoiceTransactionDataModel>> Data { get; set; }
    }

    public class InvoiceTransactionDataModel
    {
        public string InvoiceNumber { get; set; }
        public string Msisdn { get; set; }
        public string DateOfTransaction { get; set; }
        public string ProductDescription { get; set; }
        public string PriceFormatted { get; set; }
        public string PpnFormatted { get; set; }
        public string TotalAmountFormatted { get; set; }
        public string CreatedDtm { get; set; }
        public string UpdatedDtm { get; set; }
        public string RecordStatus { get; set; }
        public List<string> Footer { get; set; }
    }
}
