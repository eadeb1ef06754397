/*
 * Plain data for one bill: a status flag, an account number and two decimal amounts.
 */
namespace BelreNo
{
    public class Bill
    {
        public Bill()
        {
        }

        public bool Status { get; set; }

        public string AccountNumber { get; set; }
        public decimal AmountInvoice { get; set; }
        public decimal AmountOver { get; set; }
    }
}
