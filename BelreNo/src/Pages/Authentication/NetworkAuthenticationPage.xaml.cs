/*
 * Starts the view model's network check each time the page appears and again from the retry
 * button, while its IsBusy and IsRetry flags switch the visible panel.
 */
using BelreNo.Controls.Bases;
using BelreNo.Pages.Authentication.ViewModels;
using BelreNo.Utils;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NetworkAuthenticationPage : BaseContentPage
    {
        private NetworkAuthenticationViewModel ViewModel => BindingContext as NetworkAuthenticationViewModel;
        private int counter = 0;
        public NetworkAuthenticationPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only the first, so returning to the page checks again.
            ViewModel.Check();
            AnaltyticsService.TrackScreen("Network Authentication", "NetworkAuthenticationPage");
        }

        void OnRetryClicked(object sender, EventArgs e)
        {
            // Clearing IsRetry first fades the error panel out through its trigger before the new
            // check begins.
            ViewModel.IsRetry = false;
            ViewModel.Check();
        }

        private void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
        }
    }
}
