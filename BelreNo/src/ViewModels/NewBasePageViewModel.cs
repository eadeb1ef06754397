/*
 * Base of the revamp page view models. SetValue stores a property and raises its change;
 * _onProgress marks a request in progress; IsRefreshing, ShowLoading and IsLoadAgain drive the
 * pull-to-refresh, the loading view and the "try again" view.
 */
using System.Runtime.CompilerServices;

namespace BelreNo.ViewModels
{
    public class NewBasePageViewModel : Utils.ViewModels.BaseViewModel
    {
        protected bool _onProgress;
        bool isRefreshing, showLoading, isLoadAgain;

        public bool IsRefreshing { get => isRefreshing; set => SetProperty(ref isRefreshing, value); }
        public bool ShowLoading { get => showLoading; set => SetProperty(ref showLoading, value); }
        public bool IsLoadAgain { get => isLoadAgain; set => SetProperty(ref isLoadAgain, value); }

        protected void SetValue<T>(ref T backingField, T value, [CallerMemberName] string propertyName = null)
        {
            SetProperty(ref backingField, value, propertyName);
        }
    }
}
