/*
 * View-model base holding busy, loading, error, refreshing and load-more flags, each raising
 * change notifications through SetProperty.
 */
using Xamarin.CommunityToolkit.ObjectModel;

namespace BelreNo.Utils.ViewModels
{
    public class BaseViewModel : ObservableObject
    {
        bool isBusy, isLoading, isError, isRefreshing;
        bool canLoadMore = true;
        public bool IsBusy { get { return isBusy; } set => SetProperty(ref isBusy, value); }
        public bool CanLoadMore { get { return canLoadMore; } set => SetProperty(ref canLoadMore, value); }
        /// <summary>
        /// Setting IsLoading writes the same value to IsBusy first, so clearing IsLoading also
        /// clears IsBusy.
        /// </summary>
        public bool IsLoading { get { return isLoading; } set { IsBusy = value; SetProperty(ref isLoading, value); } }
        public bool IsError { get { return isError; } set => SetProperty(ref isError, value); }
        public bool IsRefershing { get { return isRefreshing; } set => SetProperty(ref isRefreshing, value); }
    }
}
