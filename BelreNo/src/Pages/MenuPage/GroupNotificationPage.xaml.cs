/*
 * Shows group notifications: the page sets its own view model as binding context, asks it for
 * notifications whenever it appears, and has a reload handler that starts the loading state,
 * clears the list and requests them again.
 */
using System;
using BelreNo.Pages.BasePages;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.MenuPage
{
    public partial class GroupNotificationPage : NewBasePage
    {
        ViewModels.Pages.GroupNotificationPageViewModel _viewModel =>
            BindingContext as ViewModels.Pages.GroupNotificationPageViewModel;

        public GroupNotificationPage() : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();

            HideSubMenuIcon();
            // Must run before OnAppearing, which calls through _viewModel.
            BindingContext = new ViewModels.Pages.GroupNotificationPageViewModel(this);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GoogleAnalyticService.TrackPage(this);

            _viewModel.GetNotification();
        }

        async void LoadNotification(object sender, EventArgs e)
        {
            try
            {
                await StartLoading();

                // Null-conditional, so a missing list is skipped and GetNotification still runs.
                _viewModel.GroupNotifications?.Clear();
                _viewModel.GetNotification();
            }
            catch(Exception e_)
            {
                // Errors are logged rather than rethrown, because no caller can await this async
                // void method.
                Utils.Helpers.MessageHelper.Console(e_, false);
            }
            
        }
    }
}
