/*
 * Bundles one payment's inputs: credit state, bill, invoice or hybrid invoice, payment method,
 * package name and decimal amounts. Nothing here fills or cross-checks them.
 */
using BelreNo.Models.Product;

namespace BelreNo.Models.Account.BillPayment
{
    public class PaymentDetail
    {
        public UserCredit Credit { get; set; }
        public Bill Bill { get; set; }
        public decimal TotalBill { get; set; }
        public PaymentInfo PaymentMethod { get; set; }
        public string PackageName { get; set; }
        public decimal Amount { get; set; }

        public InvoiceSummary Invoice { get; set; }

        public HybridInvoiceSummary HybridInvoice { get; set; }
    }
}
