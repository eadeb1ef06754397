/*
 * Holds an API response listing invoice summaries, plus its message and status strings.
 */
using System.Collections.Generic;

namespace BelreNo
{
    public class InvoiceResponse : APIResponse
    {
        public List<InvoiceSummary> RptInvoiceSummarys { get; set; }

        public string responseMessage { get; set; }

        public string responseStatus { get; set; }
    }
}
