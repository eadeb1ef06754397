/*
 * Holds credit figures as doubles. DisplayRemainingCreditLimit formats the remaining limit with
 * the current culture, so 1234567.4 gives "Rp. 1,234,567" where grouping uses commas.
 */
namespace BelreNo.Models.Account.BillPayment
{
    public class UserCredit
    {
        public string PaymentDueDate { get; set; }
        public double CurrBill { get; set; }
        public double TotalCreditLimit { get; set; }
        public double PrevBill { get; set; }
        public double RemainingCreditLimit { get; set; }
        public string DisplayRemainingCreditLimit
        {
            get
            {
                return "Rp. " + RemainingCreditLimit.ToString("N0");
            }
        }
    }
}
