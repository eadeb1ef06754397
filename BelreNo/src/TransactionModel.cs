/*
 * A bindable transaction row. The lower-case setters store the incoming value and fill derived
 * properties: dateReg produces PurchaseDate, and productId produces HasButton. They then raise
 * change notifications for their own names. PurchaseDate does not notify when it changes.
 */
namespace BelreNo
{
    using BelreNo.Localization;
    using BelreNo.ViewModels;
    using Xamarin.Forms;

    public class TransactionModel : BaseVModel
    {
        public string DateReg { get; set; }
        public string dateReg
        {
            get => DateReg; set
            {
                DateReg = value;
                if (!string.IsNullOrEmpty(value))
                {
                    // Keeps the text before the first space: "A B" gives "A", and a value with no
                    // space gives the whole string.
                    PurchaseDate = value.Split(' ')?[0];
                }

                OnPropertyChanged(nameof(dateReg));
            }
        }
        public string PurchaseDate { get; set; }

        public string productName { get; set; }
        public string _id { get; set; }
        public string productId
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // Once set to true, HasButton is never reset here, even if a later id is empty or
                // "0".
                if (!string.IsNullOrEmpty(value) && value != "0")
                {
                    HasButton = true;
                }
                OnPropertyChanged(nameof(productId));
            }
        }
        public string price { get; set; }
        public string productPrice
        {
            get
            {
                return price;
            }
            set
            {
                price = value;
                OnPropertyChanged(nameof(productPrice));
            }
        }
        public bool hasButton { get; set; }

        public bool HasButton
        {
            get
            {
                return hasButton;
            }
            set
            {
                hasButton = value;
                OnPropertyChanged(nameof(HasButton));
            }
        }

        /// <summary>
        /// Always returns the same localized text, whatever the transaction holds.
        /// </summary>
        public string BuyAgainTitle => TextResources.Unsubscribe;
    }
}
