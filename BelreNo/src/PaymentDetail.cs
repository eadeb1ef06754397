/*
 * Groups the pieces of one payment: user credit, bill, total, payment method, package name,
 * amount, and the regular and hybrid invoice summaries.
 */
using System;

namespace BelreNo
{
    public class PaymentDetail
    {
        public UserCredit Credit { get; set; }
        public Bill Bill { get; set; }
        public decimal TotalBill { get; set; }
        public PaymentMethodResponse PaymentMethod { get; set; }
        public String PackageName { get; set; }
        public decimal Amount { get; set; }
        public InvoiceSummary Invoice { get; set; }
        public HybridInvoiceSummary HybridInvoice { get; set; }
    }
}
