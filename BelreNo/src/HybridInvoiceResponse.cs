/*
 * Holds a billing name and its hybrid invoice summaries from an API response.
 */
using System.Collections.Generic;

namespace BelreNo
{
    public class HybridInvoiceResponse : APIResponse
    {
        public List<HybridInvoiceSummary> BillingList { get; set; }

        public string BillingName { get; set; }
    }
}
