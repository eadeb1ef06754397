/*
 * Invoice summary list with no JsonProperty attributes, so it is bound by the property name
 * RptInvoiceSummarys.
 */
using System.Collections.Generic;
using BelreNo.Models.Account.BillPayment;

namespace BelreNo.Services.API.Response
{
    public class InvoiceSummaryResponse
    {
        public List<InvoiceSummary> RptInvoiceSummarys { get; set; }
    }
}
