/*
 * Loads the subscriber's voucher purchase history into a bindable collection, together with busy
 * and empty-state flags for the page. The constructor starts LoadVoucher without awaiting it, so
 * construction finishes before any data arrives and the view learns of each change through
 * OnPropertyChanged. VoucherHistory fetches from AccountService, turns a null or empty reply into
 * an empty list and sets the empty-message text and flag. LoadVoucher then refills the collection
 * and appends a currency suffix to each price that lacks one.
 */
using BelreNo.Models;
using BelreNo.ViewModels;
using System.Collections.Generic;
using BelreNo.Localization;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BelreNo
{
    public class ReloadViewModel : BaseVModel
    {
        // Constructor
        public ReloadViewModel()
        {
            // The lowercased comparison treats "Postpaid" and "POSTPAID" alike; for those
            // subscribers no load starts, so the list stays null and IsBusy keeps its initial
            // true.
            if (!App.Identity.SubscriberType.ToLower().Equals("postpaid"))
            {
                LoadVoucher();
            }
        }

        /// <summary>
        /// Starts as true so the page shows its busy state from the moment the view model is
        /// created, before the load sets it.
        /// </summary>
        private bool _isBusy { get; set; } = true;

        /// <summary>
        /// IsBusy 
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        // data binding text for transaction page
        string _emptyTransactionMsg { get; set; } = TextResources.EmptyVoucherMsg;
        private ObservableRangeCollection<TransactionModel> _voucherTransactionList;

        public ObservableRangeCollection<TransactionModel> VoucherTransactionList
        {
            get { return _voucherTransactionList; }
            set
            {
                _voucherTransactionList = value;
                OnPropertyChanged("VoucherTransactionList");
            }

        }
        public string EmptyTransactionMsg
        {
            get
            {
                return _emptyTransactionMsg;
            }
            set
            {
                _emptyTransactionMsg = value;
                OnPropertyChanged("EmptyTransactionMsg");
            }
        }

        private bool _isEmptyMessage = true;

        public bool IsEmptyMessage
        {
            get
            {
                return _isEmptyMessage;
            }
            set
            {
                _isEmptyMessage = value;
                OnPropertyChanged("IsEmptyMessage");
            }
        }

        /// <summary>
        /// Declared async void so the constructor can start it; any exception is caught here, and
        /// both paths end with IsBusy set back to false.
        /// </summary>
        private async void LoadVoucher()
        {
            try
            {
                IsBusy = true;
                List<TransactionModel> result = await VoucherHistory();

                // The collection is created only on the first load; later loads clear and refill
                // that same instance, so a view bound to it keeps its reference.
                if (VoucherTransactionList == null)
                    VoucherTransactionList = new ObservableRangeCollection<TransactionModel>();
                VoucherTransactionList.Clear();
                VoucherTransactionList.AddRange(result);

                foreach (TransactionModel obj in VoucherTransactionList)
                {
                    // Contains is case-sensitive, so "130.000" becomes "130.000 VND" while
                    // "130.000 VND" is left unchanged; a null productPrice would throw here and
                    // fall into the catch below.
                    if (!obj.productPrice.Contains("VND"))
                    {
                        obj.productPrice = obj.productPrice + " VND";
                    }
                }
                IsBusy = false;
            }
            catch (Exception e)
            {
                DebugHelper.ShowConsole(e);
                IsBusy = false;
            }
        }

        private async Task<List<TransactionModel>> VoucherHistory()
        {
            List<TransactionModel> result;
            try
            {
                result = await AccountService.GetVoucherHistory();
                // Reset to true on every successful fetch and switched to false only when at least
                // one record came back. If the service call throws, this line is skipped and both
                // the flag and the message keep their previous values.
                IsEmptyMessage = true;

                if (result == null || result.Count == 0)
                {
                    EmptyTransactionMsg = TextResources.EmptyVoucherMsg;
                    // Replacing null with an empty list lets LoadVoucher call AddRange and iterate
                    // without null checks.
                    result = new List<TransactionModel>();
                }
                else
                {
                    EmptyTransactionMsg = string.Empty;
                    IsEmptyMessage = false;
                }
                return result;
            }
            catch (Exception e)
            {
                DebugHelper.WriteLineError(e);
                return new List<TransactionModel>();
            }

        }

        /// <summary>
        /// Builds eight entries with identical fixed values except productId, which runs from 64475
        /// down to 64468. It fills price, not productPrice, and blanks the empty message so that
        /// text does not show beside the entries.
        /// </summary>
        private ObservableRangeCollection<TransactionModel> LoadDummyData()
        {
            ObservableRangeCollection<TransactionModel> dummy = new ObservableRangeCollection<TransactionModel>();

            dummy.Add(new TransactionModel() { DateReg = "123", hasButton = true, price = "130.000", productId = "64475", productName = "Product Cinta yang hilang kini bersemi kembali", PurchaseDate = "23/2/11" });
            dummy.Add(new TransactionModel() { DateReg = "123", hasButton = true, price = "130.000", productId = "64474", productName = "Product Cinta yang hilang kini bersemi kembali", PurchaseDate = "23/2/11" });
            dummy.Add(new TransactionModel() { DateReg = "123", hasButton = true, price = "130.000", productId = "64473", productName = "Product Cinta yang hilang kini bersemi kembali", PurchaseDate = "23/2/11" });
            dummy.Add(new TransactionModel() { DateReg = "123", hasButton = true, price = "130.000", productId = "64472", productName = "Product Cinta yang hilang kini bersemi kembali", PurchaseDate = "23/2/11" });
            dummy.Add(new TransactionModel() { DateReg = "123", hasButton = true, price = "130.000", productId = "64471", productName = "Product Cinta yang hilang kini bersemi kembali", PurchaseDate = "23/2/11" });
            dummy.Add(new TransactionModel() { DateReg = "123", hasButton = true, price = "130.000", productId = "64470", productName = "Product Cinta yang hilang kini bersemi kembali", PurchaseDate = "23/2/11" });
            dummy.Add(new TransactionModel() { DateReg = "123", hasButton = true, price = "130.000", productId = "64469", productName = "Product Cinta yang hilang kini bersemi kembali", PurchaseDate = "23/2/11" });
            dummy.Add(new TransactionModel() { DateReg = "123", hasButton = true, price = "130.000", productId = "64468", productName = "Product Cinta yang hilang kini bersemi kembali", PurchaseDate = "23/2/11" });

            EmptyTransactionMsg = String.Empty;
            return dummy;
        }

    }
}
