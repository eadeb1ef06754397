/*
 * Loads the history of pulsa transfers when constructed and exposes it as a bindable collection
 * with busy and empty-state flags. The constructor starts LoadPulsaHistory without awaiting it,
 * and each property setter raises OnPropertyChanged so the page updates as results arrive.
 * PulsaHistory calls AccountService, converts a null or empty reply into an empty list and sets
 * the empty-message text and flag. LoadPulsaHistory then refills the collection from that list.
 */
using BelreNo.Localization;
using BelreNo.Models;
using BelreNo.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BelreNo
{
    public class TransferPulsaViewModel : BaseVModel
    {
        public TransferPulsaViewModel()
        {
            LoadPulsaHistory();
        }

        /// <summary>
        /// Starts as true so the page is shown as busy until the first load completes.
        /// </summary>
        private bool _isBusy { get;  set; }=true;

        /// <summary>
        /// IsBusy variable untuk DataBinding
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

        string _emptyTransactionMsg { get;  set; } = TextResources.EmptyTransactionMsg;

        /// <summary>
        /// EmptyTransactionMessage
        /// </summary>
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

        ObservableRangeCollection<TransferPulsaModel> _pulsaHistoryList;
        public ObservableRangeCollection<TransferPulsaModel> PulsaHisotryList
        {
            get { return _pulsaHistoryList; }
            set
            {
                _pulsaHistoryList = value;
                OnPropertyChanged("PulsaHisotryList");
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
        /// Declared async void so the constructor can start it; the catch only logs the exception.
        /// </summary>
        private async void LoadPulsaHistory()
        {
            try
            {
                IsBusy = true;
                List<TransferPulsaModel> result = await PulsaHistory();

                // Created only on the first load; later loads clear and refill the same instance,
                // so bound views keep working with one collection.
                if (PulsaHisotryList == null)
                    PulsaHisotryList = new ObservableRangeCollection<TransferPulsaModel>();
                PulsaHisotryList.Clear();
                PulsaHisotryList.AddRange(result);

                IsBusy = false;
            }
            catch (Exception e)
            {
                DebugHelper.ShowConsole(e);
            }
        }

        private async Task<List<TransferPulsaModel>> PulsaHistory()
        {
            List<TransferPulsaModel> result;
            try
            {
                result = await AccountService.GetTransferPulsaHistory();
                // Reset to true after each successful fetch and flipped to false only when records
                // exist; an exception from the service skips this and leaves the earlier flag and
                // message in place.
                IsEmptyMessage = true;

                if (result == null || result.Count == 0)
                {
                    EmptyTransactionMsg = TextResources.EmptyPulsaHistoryMsg;
                    // Replacing null with an empty list lets the caller pass the result straight
                    // to AddRange.
                    result = new List<TransferPulsaModel>();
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
                return new List<TransferPulsaModel>();
            }

        }

        /// <summary>
        /// Builds three fixed transfers of 300000, 200000 and 100000 to distinct targets and clears
        /// the empty message so it does not show alongside them.
        /// </summary>
        private ObservableRangeCollection<TransferPulsaModel> LoadDummyData()
        {
            ObservableRangeCollection<TransferPulsaModel> dummy = new ObservableRangeCollection<TransferPulsaModel>();

            dummy.Add(new TransferPulsaModel() { msisdnTarget = "6280000000003", amount = "300000", dateReg = "23/2/2011" });
            dummy.Add(new TransferPulsaModel() { msisdnTarget = "6280000000002", amount = "200000", dateReg = "23/2/2011" });
            dummy.Add(new TransferPulsaModel() { msisdnTarget = "6280000000001", amount = "100000", dateReg = "23/2/2011" });

            EmptyTransactionMsg = String.Empty;
            return dummy;
        }

    }
}
