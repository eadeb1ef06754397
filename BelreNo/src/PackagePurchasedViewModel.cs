/*
 * Fills one bindable transaction list with either today's transactions or the purchase history,
 * and exposes busy, message, empty-state and toggle flags for the view to bind to. The constructor
 * wires the two commands and starts the today load at once. Both loads follow the same path: clear
 * the list, mark busy, wait one second, fetch through a helper that also sets the empty-state text
 * and flag, append the result, then clear busy and show the message area. History data is kept in
 * a cache that is refetched once the calendar day changes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using BelreNo.Localization;
using BelreNo.Services;
using BelreNo.ViewModels;
using Xamarin.Forms;

namespace BelreNo
{
    public class PackagePurchasedViewModel:BaseVModel
    {
        /// <summary>
        /// Starts true, but the constructor sets it to false just before LoadTransaction sets it
        /// true again.
        /// </summary>
        private bool _isBusy { get; set; } = true;
        private bool _showMessage { get; set; }

        public bool ShowMessage {
            get {
                return _showMessage;
            }
            set {
                _showMessage = value;
                OnPropertyChanged("ShowMessage");
            }
        }

        public bool IsBusy {
            get {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        ObservableRangeCollection<TransactionModel> _todayTransactionList = new ObservableRangeCollection<TransactionModel>();

        public ObservableRangeCollection<TransactionModel> TodayTransactionList
        {
            get { 
                return _todayTransactionList; 
            }
            set
            {
                _todayTransactionList = value;
                OnPropertyChanged("TodayTransactionList");
            }
            
        }

        string _emptyTransactionMsg { get; set; } = TextResources.EmptyTransactionMsg;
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

        private bool _loadTodayVisible { get; set; } = true;
        public bool LoadTodayVisible
        {
            get { return _loadTodayVisible; }
            set
            { 
                _loadTodayVisible = value;
                // Also sets LoadHistoryVisible to the opposite value, so the today and history
                // toggles swap together. Setting LoadHistoryVisible directly does not change this
                // flag.
                LoadHistoryVisible = !value;
                OnPropertyChanged("LoadTodayVisible");
            }
        }

        private bool _loadHistoryVisible { get; set; } = false;
        public bool LoadHistoryVisible
        {
            get { return _loadHistoryVisible; }
            set
            {
                _loadHistoryVisible = value;
                OnPropertyChanged("LoadHistoryVisible");
            }
        }

        public ICommand LoadHistoryCommand { get; set; }
        public ICommand LoadTodayCommand { get; set; }
        /// <summary>
        /// Starts true so the empty state shows until a fetch returns at least one item.
        /// </summary>
        private bool _isEmptyMessage = true;

        public bool IsEmptyMessage {
            get {
                return _isEmptyMessage;
            }
            set {
                _isEmptyMessage = value;
                OnPropertyChanged("IsEmptyMessage");
            }
        }

        public PackagePurchasedViewModel()
        {
            LoadHistoryCommand = new Command(LoadHistoryClicked);
            LoadTodayCommand = new Command(LoadTransaction);
            IsBusy = false;
            // LoadTransaction is async void and is not awaited. The constructor returns at its
            // first await with IsBusy already true, and the rest of the load runs later.
            LoadTransaction();
        }

        async void LoadTransaction()
        {
            try
            {
                IsBusy = true;
                ShowMessage = false;
                // Clearing first lets the old rows disappear during the one-second delay and the
                // fetch, not only after new data arrives.
                TodayTransactionList.Clear();
                await Task.Delay(1000);
                var data = await TodayTransaction();
                if (TodayTransactionList == null)
                {
                    TodayTransactionList = new ObservableRangeCollection<TransactionModel>();
                }
                TodayTransactionList.AddRange(data);
                IsBusy = false;
                // A chained assignment: ShowMessage becomes true and that true is then given to
                // LoadTodayVisible, which in turn sets LoadHistoryVisible to false.
                LoadTodayVisible = ShowMessage = true;

            }
            catch (Exception e)
            {
                DebugHelper.ShowConsole(e);
            }
        }

        async Task<List<TransactionModel>> TodayTransaction()
        {
            try
            {
                var transactionList = await AccountService.GetTodayTransaction();
                // The flag is reset to true on each fetch and cleared only when items came back. A
                // null or zero-count result is replaced by an empty list so that AddRange always
                // gets a non-null argument.
                IsEmptyMessage = true;
                if (transactionList == null || transactionList.Count == 0)
                {
                    EmptyTransactionMsg = TextResources.EmptyTransactionMsg;
                    transactionList = new List<TransactionModel>();
                }
                else
                {
                    EmptyTransactionMsg = string.Empty;
                    IsEmptyMessage = false;
                }
                return transactionList;

            }
            catch (Exception e)
            {
                // A failed fetch looks the same to the caller as an empty result: the empty-state
                // text is shown and an empty list is returned.
                DebugHelper.WriteLineError(e);
                EmptyTransactionMsg = TextResources.EmptyTransactionMsg;
                IsEmptyMessage = true;
                return new List<TransactionModel>(); 
            } 
            
        }

        async void LoadHistoryClicked()
        {
            try
            {
                IsBusy = true;
                ShowMessage = false;
                TodayTransactionList.Clear();
                await Task.Delay(1000);
                var data = await TransactionHistory();
                if (TodayTransactionList == null)
                {
                    TodayTransactionList = new ObservableRangeCollection<TransactionModel>();
                }
                TodayTransactionList.AddRange(data);
                IsBusy = false;
                // Through the LoadTodayVisible setter this makes LoadHistoryVisible true, the
                // reverse of the state left by a today load.
                LoadTodayVisible = false;
                ShowMessage = true;
            }
            catch (Exception e)
            {
                DebugHelper.ShowConsole(e);
            }
        }

        async Task<List<TransactionModel>> TransactionHistory()
        {
            try
            {
                var transactionList = await GetTransactionHistory();
                IsEmptyMessage = true;
                if (transactionList == null || transactionList.Count == 0)
                {
                    // The history view uses its own empty-state text, separate from the one for
                    // today's list.
                    EmptyTransactionMsg = TextResources.EmptyTransactionHistoryMsg;
                    transactionList = new List<TransactionModel>();
                }
                else
                {
                    EmptyTransactionMsg = string.Empty;
                    IsEmptyMessage = false;
                }
                return transactionList;

            }
            catch (Exception e)
            {
                DebugHelper.WriteLineError(e);
                EmptyTransactionMsg = TextResources.EmptyTransactionHistoryMsg;
                return new List<TransactionModel>();
            }

        }


        async Task<List<TransactionModel>> GetTransactionHistory()
        {
            try
            {
                // A fixed cache key, so every instance of this view model shares one cached
                // history.
                var cachePath = "profile/package-purchase-history";
                TransactionHistory cacheTransactionHistory;
                // A load that finds nothing leaves the value to the null check below, which treats
                // it as a miss.
                CacheService.TryLoad(cachePath, out cacheTransactionHistory);
                // Refetches when there is no cache entry, when the stored Date string differs from
                // today's short date (for example, an entry saved the day before), or when its
                // transaction list is null. The comparison is between two strings formatted with
                // "d" in the current culture.
                if (cacheTransactionHistory == null || !DateTime.Now.ToString("d").Equals(cacheTransactionHistory.Date) || cacheTransactionHistory.Transactions == null)
                {
                    cacheTransactionHistory = new TransactionHistory
                    {
                        Transactions = await AccountService.GetTransactionHistory(),
                        Date = DateTime.Now.ToString("d")
                    };
                    // Stores the fresh list together with today's date, so later history loads on
                    // the same day return it without calling the service.
                    CacheService.Save(cacheTransactionHistory, cachePath);
                }
                return cacheTransactionHistory.Transactions;
            }
            catch (Exception e)
            {
                // On any error, including a failing Save, an empty list is returned and the
                // exception is only written to the console.
                DebugHelper.ShowConsole(e);
                return new List<TransactionModel>();
            }

        }
    }
}
