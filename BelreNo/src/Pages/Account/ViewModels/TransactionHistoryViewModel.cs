using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Localization;
using BelreNo.Utils;
using BelreNo.Utils.ViewModels;

namespace BelreNo.Pages.Account.ViewModels
{
    public class TransactionHistoryViewModel : BaseViewModel
    {
        private List<TransactionInfoViewModel> items;
        private bool isRefreshing;

        public List<TransactionInfoViewModel> Items { get => items; set => SetProperty(ref items, value); }
        public bool IsRefreshing { get => isRefreshing; set => SetProperty(ref isRefreshing, value); }

        /// <param name="category">the type tab (PAKET, PULSA, ...)</param>
        /// <param name="status">the status tab (ALL, SUCCESS, ...)</param>
        /// <param name="showLoading">true when a tab changes, false on pull to refresh</param>
        internal async void Load(string category, string status, bool showLoading)
        {
            IsLoading = showLoading;
            try
            {
                var response = await Services.API.AccountService.GetTransactionHistory(category, status);
                if (response?.Status == true)
                    Items = response.Data?.Select(x => new TransactionInfoViewModel(x)).ToList();
                else
                    Messenger.SendToast(response?.Message ?? TextResources.UnableToConnectTryAgain);
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(Load));
            }
            finally
            {
                IsLoading = IsRefreshing = false;
            }
        }
    }
}
