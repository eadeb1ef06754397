/*
 * Credit and billing figures for a user, with a formatted remaining-limit string.
 */
using System;

namespace BelreNo
{
    public class UserCredit : APIResponse
    {
        public String PaymentDueDate { get; set; }
        public double CurrBill { get; set; }
        public double TotalCreditLimit { get; set; }
        public double PrevBill { get; set; }
        public double RemainingCreditLimit { get; set; }
        /// <summary>
        /// N0 rounds to no decimals with culture group separators, e.g. 1500000 gives "Rp.
        /// 1,500,000" under en-US.
        /// </summary>
        public string DisplayRemainingCreditLimit { get { return "Rp. " + RemainingCreditLimit.ToString("N0"); } }
    }
}
