/*
 * Edit-email page that hands the email it is built with to its view model and reports a screen
 * view each time it appears.
 */
using BelreNo.Controls.Bases;
using BelreNo.Pages.Account.ViewModels;
using BelreNo.Utils;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditEmailPage: BaseContentPage
    {
        /// <summary>
        /// Yields null unless BindingContext is an EditEmailViewModel.
        /// </summary>
        EditEmailViewModel ViewModel => BindingContext as EditEmailViewModel;

        public EditEmailPage(string email)
        {
            InitializeComponent();
            // Runs after InitializeComponent, and needs ViewModel to be non-null by this point.
            ViewModel.Email = email;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AnaltyticsService.TrackScreen("Connected Email", "EditEmailPage");
        }
    }
}
