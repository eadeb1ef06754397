/*
 * Drives a paged list of bookings fetched from FrontlinerService.GetBookingList, with optional
 * search text. RequestDataToServer and SearchBookingMsisdn both reset to page 1 and replace the
 * list, while LoadMore appends the next page using the current SearchText. All three keep the page
 * counter pointing at the next page to fetch, and CanLoadMore turns false as soon as a fetch
 * returns no items. Full loads drive the base loading and message state with a tap-to-retry
 * action, while search and load-more failures only show a toast or are logged.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BelreNo.Localization;
using BelreNo.Pages.MenuPage.Frontliners.Models;
using BelreNo.Services.API.Frontliner;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo.Pages.MenuPage.Frontliners.ViewModels
{
    public class FrontlinerBookingListPageViewModel : FrontlinerBaseViewModel
    {
        /// <summary>
        /// Back first closes the search bar if it is open; only a back with search hidden pops the
        /// page.
        /// </summary>
        public ICommand BackCommand
        {
            get
            {
                return new Command(() =>
                {
                    if (ShowSearch)
                    {
                        ShowSearch = false;
                        return;
                    }

                    NavigationService.PopPage();
                });
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return new Command(() =>
                {
                    ShowEmptyMessage = false;
                    ShowSearch = true;
                });
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                // Refresh clears SearchText before reloading, so the reload and any later LoadMore
                // fetch the unfiltered list.
                return new Command(async () =>
                {
                    ShowEmptyMessage = false;
                    IsRefreshing = true;
                    SearchText = null;
                    ShowSearch = false;
                    await RequestDataToServer();
                    IsRefreshing = false;
                });
            }
        }

        public bool ShowSearch
        {
            get { return _showSearch; }
            set { SetProperty(ref _showSearch, value); }
        }

        public bool ShowEmptyMessage
        {
            get { return _showEmptyMessage; }
            set { SetProperty(ref _showEmptyMessage, value); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set { SetProperty(ref _searchText, value); }
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        public bool IsLoadingMore
        {
            get => _isLoadingMore;
            set => SetProperty(ref _isLoadingMore, value);
        }

        public ObservableCollection<FrontlinerBookingModel> ListMsisdn
        {
            get => _listMsisdn;
            set => SetProperty(ref _listMsisdn, value);
        }

        /// <summary>
        /// Page number of the next request; 1 before any successful load, then advanced after each
        /// non-empty page.
        /// </summary>
        private int page = 1;
        public bool CanLoadMore;

        /// <summary>
        /// The load is started without awaiting, so the constructor returns before any data
        /// arrives.
        /// </summary>
        public FrontlinerBookingListPageViewModel()
        {
            RequestDataToServer();
        }

        internal async Task RequestDataToServer()
        {
            try
            {
                StartLoading();
                
                page = 1;
                var result = await FrontlinerService.GetBookingList(page);

                // A null result ends in the retry message rather than StopLoading; ShowMessage
                // clears IsLoading itself.
                if (result == null)
                {
                    ShowMessage(TextResources.SomethingErrorWithOurServerPleaseTryAgainByTappingOnTheScreen, (() =>
                    {
                        RequestDataToServer();
                    }));
                    return;
                }

                if (result.Status)
                {
                    ListMsisdn = new ObservableCollection<FrontlinerBookingModel>(result.Data);
                    await Task.Delay(1_000);
                    
                    // Example: page 1 returns 10 items, so CanLoadMore is true and page becomes 2
                    // for the next LoadMore; an empty page 1 shows the empty message instead.
                    CanLoadMore = ListMsisdn?.Any() == true;
                    if (CanLoadMore)
                        page++;
                    else
                        ShowEmptyMessage = true;
                }
                else
                {
                    ShowEmptyMessage = true;
                }

                StopLoading();
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
                ShowMessage(TextResources.SomethingErrorWithOurServerPleaseTryAgainByTappingOnTheScreen, (() =>
                {
                    RequestDataToServer();
                }));
            }
        }

        /// <summary>
        /// Search runs without StartLoading, and a null result or exception only shows a toast,
        /// leaving the previous list in place. CanLoadMore is cleared before the request and set
        /// again only from a successful result.
        /// </summary>
        internal async void SearchBookingMsisdn()
        {
            try
            {
            page = 1;
            CanLoadMore = false;
            ShowEmptyMessage = false;

            var result = await FrontlinerService.GetBookingList(page, SearchText);
            if (result == null)
            {
                ToastHelper.SendToast(TextResources.SorryTryAgain);
                return;
            }

            if (result.Status)
            {
                ListMsisdn = new ObservableCollection<FrontlinerBookingModel>(result.Data);
                await Task.Delay(1000);
                    
                CanLoadMore = ListMsisdn?.Any() == true;
                if (CanLoadMore)
                    page++;
                else
                    ShowEmptyMessage = true;
            }
            else
            {
                ShowEmptyMessage = true;
            }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
                ToastHelper.SendToast(TextResources.SorryTryAgain);
            }
        }

        internal async void LoadMore()
        {
            try
            {
                IsLoadingMore = true;
                
                var result = await FrontlinerService.GetBookingList(page, SearchText);
                // Anything other than a successful result leaves the list, page and CanLoadMore
                // unchanged.
                if (result?.Status == true)
                {
                    foreach (var data in result.Data)
                    {
                        ListMsisdn.Add(data);
                    }

                    // A page with no items stops further loading; page advances only past a page
                    // that had items.
                    CanLoadMore = result.Data?.Any() == true;

                    if (CanLoadMore)
                        page++;
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
            finally
            {
                // Runs on every exit, including exceptions, so the load-more indicator is always
                // turned off.
                IsLoadingMore = false;
            }
        }

        private bool _showSearch;
        private bool _showEmptyMessage;
        private string _searchText;
        private bool _isRefreshing;
        private bool _isLoadingMore;
        private ObservableCollection<FrontlinerBookingModel> _listMsisdn;
    }
}
