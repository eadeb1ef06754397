/*
 * Backs the frontliner profile screen. The constructor starts a server query, and a successful
 * response fills the bindable properties the page shows. Numeric fields arrive as strings, are
 * parsed to long and are shown with en-US thousand separators. After loading stops, the rank is
 * animated by counting up to it on the main thread. A null result, a false Status or missing data
 * all show an error message whose tap repeats the query, and most commands push other frontliner
 * pages.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using BelreNo.Localization;
using BelreNo.Pages.MenuPage.Frontliners.Models;
using BelreNo.Services.API.Frontliner;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo.Pages.MenuPage.Frontliners.ViewModels
{
    public partial class FrontlinerProfilePageViewModel : FrontlinerBaseViewModel
    {
        #region Command

        /// <summary>
        /// Each command property is expression-bodied, so every read of it builds a new Command
        /// instance.
        /// </summary>
        public ICommand BackCommand => new Command(BackAction);

        public ICommand RefreshCommand => new Command(RefreshAction);

        public ICommand ProfileImageCommand => new Command(ProfileImageAction);

        public ICommand BookingDetailCommand => new Command(BookingDetailAction);

        public ICommand CustomerCommand => new Command(CustomerAction);

        public ICommand ExchangeBalanceCommand => new Command(ExchangeBalanceAction);

        public ICommand FaqCommand => new Command(FaqAction);

        public ICommand BookingCommand => new Command(BookingAction);
        
        #endregion

        #region Variable

        public bool _isRefreshing;

        /// <summary>
        /// Set to true for the whole of RefreshAction, which awaits the full query before clearing
        /// it.
        /// </summary>
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing , value);
        }

        /// <summary>
        /// Read from App.Identity on each get rather than stored, so RequestDataToServer never
        /// assigns it.
        /// </summary>
        public string ProfileImage => App.Identity.ProfilePicture;

        public string _bookingAmount = "0";

        /// <summary>
        /// Holds the formatted booking count, for example "1,234", and keeps "0" until a response
        /// arrives.
        /// </summary>
        public string BookingAmount
        {
            get => _bookingAmount;
            set => SetProperty(ref _bookingAmount , value);
        }

        public string _customerAmount = "0";

        public string CustomerAmount
        {
            get => _customerAmount;
            set => SetProperty(ref _customerAmount , value);
        }

        public string _exchangeBalanceAmount = "0";

        public string ExchangeBalanceAmount
        {
            get => _exchangeBalanceAmount;
            set => SetProperty(ref _exchangeBalanceAmount , value);
        }

        public string _name = "-";

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name , value);
        }

        public string Msisdn => App.Identity.Msisdn;

        /// <summary>
        /// Formatted from UTC time with the thread's current culture, so month names follow the
        /// device language and not the en-US culture used for the amounts.
        /// </summary>
        public string TodayDate => DateTime.UtcNow.ToString("MMMM yyyy");

        private string _currentRank = "0";

        /// <summary>
        /// Rather than being set once, this is stepped up from 1 to the server rank by the count-up
        /// loop in RequestDataToServer.
        /// </summary>
        public string CurrentRank
        {
            get => _currentRank;
            set => SetProperty(ref _currentRank , value);
        }

        private string _imageRank;

        public string ImageRank
        {
            get => _imageRank;
            set => SetProperty(ref _imageRank , value);
        }

        private string _statusAchievement = "-";

        public string StatusAchievement
        {
            get => _statusAchievement;
            set => SetProperty(ref _statusAchievement , value);
        }

        private bool _showStatusAchievement;

        public bool ShowStatusAchievement
        {
            get => _showStatusAchievement;
            set => SetProperty(ref _showStatusAchievement , value);
        }

        private bool _showImageRank;

        public bool ShowImageRank
        {
            get => _showImageRank;
            set => SetProperty(ref _showImageRank , value);
        }

        private string _statusAchievementImage;

        public string StatusAchievementImage
        {
            get => _statusAchievementImage;
            set => SetProperty(ref _statusAchievementImage , value);
        }

        private string _targetRank = "-";

        /// <summary>
        /// Holds the top-rank threshold formatted with en-US grouping, and keeps "-" until the
        /// first response.
        /// </summary>
        public string TargetRank
        {
            get => _targetRank;
            set => SetProperty(ref _targetRank , value);
        }

        private string _descriptionRank;

        public string DescriptionRank
        {
            get => _descriptionRank;
            set => SetProperty(ref _descriptionRank , value);
        }

        private string _lastUpdatedRank = "-";

        public string LastUpdatedRank
        {
            // The getter adds a fixed label while the field keeps the raw value, which
            // CustomerAction and ExchangeBalanceAction pass on without the label.
            get => $"terakhir di update: {_lastUpdatedRank}";
            set => SetProperty(ref _lastUpdatedRank , value);
        }

        private string _statusRank;
        private Color _statusRankColor;

        public string StatusRank
        {
            get => _statusRank;
            set => SetProperty(ref _statusRank , value);
        }

        /// <summary>
        /// Green when the rank is inside the top threshold and black otherwise; set in
        /// RequestDataToServer.
        /// </summary>
        public Color StatusRankColor
        {
            get => _statusRankColor;
            set => SetProperty(ref _statusRankColor , value);
        }
        
        #endregion

        /// <summary>
        /// The call is not awaited, so the constructor returns while the query is still running.
        /// </summary>
        public FrontlinerProfilePageViewModel()
        {
            RequestDataToServer();
        }

        /// <summary>
        /// Returns a Task so RefreshAction can await it. The retry callbacks call it again, each
        /// time starting a new loading cycle.
        /// </summary>
        private async Task RequestDataToServer()
        {
            // StopLoading is reached only in the branch that has data; the three error branches go
            // to ShowMessage instead.
            StartLoading();

            var result = await FrontlinerService.FrontlinerQuery();

            if (result != null)
            {
                if (result.Status)
                {
                    var data = result.Data;

                    if (data != null)
                    {
                        // TryParse leaves 0 for a null or non-numeric string, so a missing field
                        // is shown as "0" and not as an error.
                        long.TryParse(data.Booking , out var bookingValue);
                        long.TryParse(data.Pelanggan , out var customerValue);
                        long.TryParse(data.Pulsa , out var exchangeBalanceValue);

                        long.TryParse(data.Rank , out var currentRank);
                        long.TryParse(data.TopRankConfigPelanggan , out var topRankConfigPelangganValue);
                        long.TryParse(data.TopRankConfig , out var topRankConfigValue);

                        Name = data.Name;
                        // The en-US N0 format adds comma grouping and no decimals, so 1234567
                        // becomes "1,234,567".
                        BookingAmount = string.Format(new CultureInfo("en-US") , "{0:N0}" , bookingValue);
                        CustomerAmount = string.Format(new CultureInfo("en-US") , "{0:N0}" , customerValue);
                        ExchangeBalanceAmount = string.Format(new CultureInfo("en-US") , "{0:N0}" , exchangeBalanceValue);
                        // When Info is null, ?. makes StatusAchievement null, and
                        // ShowStatusAchievement is then derived through StringHelpers.IsEmpty.
                        StatusAchievement = data.Info?.Info1;
                        ShowStatusAchievement = !StringHelpers.IsEmpty(StatusAchievement);
                        // With 120 customers and a threshold of 100 the result is ic_check. A
                        // threshold of 0, which is also what a failed parse gives, always yields
                        // ic_uncheck.
                        StatusAchievementImage = (customerValue >= topRankConfigPelangganValue && topRankConfigPelangganValue != 0) ? "ic_check" : "ic_uncheck";
                        LastUpdatedRank = data.LastUpdatedRank;
                        // With a top threshold of 10, rank 8 is green while rank 12 and rank 0 are
                        // black.
                        StatusRankColor = (currentRank <= topRankConfigValue && currentRank != 0) ? Color.FromHex("#4cb648") : Color.Black;
                        StatusRank = data.Info?.Info2;
                        TargetRank = string.Format(new CultureInfo("en-US") , "{0:N0}" , topRankConfigValue);
                        ImageRank = data.ImageRank;
                        // This is the exact complement of the green condition above, so the rank
                        // image appears only when the rank is not shown in green.
                        ShowImageRank = currentRank > topRankConfigValue || currentRank == 0;
                        DescriptionRank = data.TextRank;

                        // Stopping here, before the count-up starts, lets the animation run with
                        // the loading indicator already hidden.
                        StopLoading();

                        // The rank rises by one every 5 ms, each step raising a property change,
                        // so rank 3 shows "1", "2", "3" and rank 200 takes at least about one
                        // second.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            long rankCounter = 0;

                            while(rankCounter != currentRank)
                            {
                                rankCounter++;
                                CurrentRank = string.Format(new CultureInfo("en-US") , "{0:N0}" , rankCounter);

                                await Task.Delay(5);
                            }
                        });
                    }
                    else
                    {
                        // The retry lambda discards the Task, so a repeated query is not awaited
                        // by whoever taps the message.
                        ShowMessage(TextResources.SomethingErrorWithOurServerPleaseTryAgainByTappingOnTheScreen , () => RequestDataToServer());
                    }
                }
                else
                {
                    ShowMessage(TextResources.SomethingErrorWithOurServerPleaseTryAgainByTappingOnTheScreen , () => RequestDataToServer());
                }
            }
            else
            {
                ShowMessage(TextResources.SomethingErrorWithOurServerPleaseTryAgainByTappingOnTheScreen , () => RequestDataToServer());
            }
        }

        /// <summary>
        /// IsRefreshing clears once the query returns, even on the error paths, while the count-up
        /// animation may still be running.
        /// </summary>
        private async void RefreshAction(object obj)
        {
            IsRefreshing = true;
            await RequestDataToServer();
            IsRefreshing = false;
        }

        private void ProfileImageAction(object obj)
        {
            NavigationService.PushPage(new FrontlinerDetailProfilePage());
        }

        private void BookingDetailAction(object obj)
        {
            NavigationService.PushPage(new FrontlinerBookingListPage());
        }

        private void CustomerAction(object obj)
        {
            // Passes the raw last-updated value, without the label that the LastUpdatedRank getter
            // adds.
            NavigationService.PushPage(new FrontlinerCustomerUsagePage(_lastUpdatedRank));
        }

        private void ExchangeBalanceAction(object obj)
        {
            NavigationService.PushPage(new FrontlinerSelreNorUsagePage(_lastUpdatedRank));
        }

        private void FaqAction(object obj)
        {
            NavigationService.PushPage(new FrontlinerFAQ());
        }

        private void BookingAction(object obj)
        {
            NavigationService.PushPage(new FrontlinerBookingPage());
        }

        private void BackAction(object obj)
        {
            // Returns to the main page through the master-detail navigation instead of popping one
            // page.
            NavigationService.MainMasterDetail.BackToMainPage();
        }
    }
}
