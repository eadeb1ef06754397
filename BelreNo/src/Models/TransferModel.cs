/*
 * Records one transfer's date, phone number and nominal amount, all kept as plain strings without
 * parsing.
 */
namespace BelreNo.Models
{
    public class TransferModel
    {
        public string DateTransfer
        {
            get;
            set;
        }
        public string PhoneNumber
        {
            get;
            set;
        }
        public string Nominal
        {
            get;
            set;
        }
    }
}
