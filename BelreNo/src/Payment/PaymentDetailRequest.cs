/*
 * Holds one payment's account number, bill amount, paid amount, name and email, all as plain
 * strings.
 */
namespace BelreNo.Payment
{
    public class PaymentDetailRequest
    {
        public string accountNumber { get; set; }
        public string billAmount { get; set; }
        public string amount { get; set; }
        public string name { get; set; }
        public string email { get; set; }
    }
}
