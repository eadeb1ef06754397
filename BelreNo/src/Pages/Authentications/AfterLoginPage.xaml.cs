/*
 * Sets its own view model as the binding context when built, then on every appearance logs the
 * page view to analytics before asking that view model to load data.
 */
using BelreNo.ViewModels.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Authentications
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AfterLoginPage : ContentPage
    {
        /// <summary>
        /// Uses an as-cast, so this is null whenever the binding context isn't an
        /// AfterLoginPageViewModel.
        /// </summary>
        private AfterLoginPageViewModel ViewModel => BindingContext as AfterLoginPageViewModel;

        public AfterLoginPage()
        {
            InitializeComponent();
            BindingContext = new AfterLoginPageViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GoogleAnalyticService.TrackPage(this);
            // Runs on each appearance, not only the first, so returning to this page loads the
            // data again.
            ViewModel.LoadData();

        }

    }
}
