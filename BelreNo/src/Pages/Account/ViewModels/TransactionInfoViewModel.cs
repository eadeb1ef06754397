using BelreNo.Models.Account;

namespace BelreNo.Pages.Account.ViewModels
{
    public class TransactionInfoViewModel
    {
        private readonly TransactionInfo transaction;

        public TransactionInfoViewModel(TransactionInfo transaction)
        {
            this.transaction = transaction;
        }

        public string Date => transaction.Date;
        public string PurchaseStatus => transaction.PurchaseStatus;
        public string Icon => transaction.Icon;
        public string Name => transaction.Name;
        public string Price => transaction.Price;
        public string ProductId => transaction.ProductId;
    }
}
