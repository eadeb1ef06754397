/*
 * Holds virtual-account payment details for binding: account number, bank name, bank icon and a
 * collection of how-to steps.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using BelreNo.Controls.Popups.PaymentMethods;

namespace BelreNo.Models.Payment
{
    public class VirtualAccountModel : BaseModel
    {
        private string virtualAccountNumber;
        private string bankName;
        private string bankIcon;
        private ObservableCollection<PaymentHowToDetail> details;


        /// <summary>
        /// Each setter passes its backing field to the base class's SetProperty, so bound views
        /// hear about a new value.
        /// </summary>
        public string VirtualAccountNumber
        {
            get => virtualAccountNumber;
            set => SetProperty(ref virtualAccountNumber, value);
        }

        public string BankName
        {
            get => bankName;
            set => SetProperty(ref bankName, value);
        }

        public string BankIcon
        {
            get => bankIcon;
            set => SetProperty(ref bankIcon, value);
        }
        /// <summary>
        /// Replacing the whole collection goes through SetProperty, while adding or removing items
        /// is reported by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<PaymentHowToDetail> Details
        {
            get => details;
            set => SetProperty(ref details, value);
        }
    }
}
