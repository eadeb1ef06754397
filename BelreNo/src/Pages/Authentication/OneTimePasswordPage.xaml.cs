/*
 * Code-behind for the one-time-code page: it hands the phone number it was built with to the view
 * model that the markup creates, and forwards the resend and send taps to it, passing the pin
 * view's digits on send.
 */
using System;
using BelreNo.Controls;
using BelreNo.Controls.Bases;
using BelreNo.Pages.Authentication.ViewModels;
using BelreNo.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OneTimePasswordPage : BaseContentPage
    {
        OneTimePasswordViewModel ViewModel => BindingContext as OneTimePasswordViewModel;

        public OneTimePasswordPage(string phoneNumber)
        {
            // This must run first, because the markup's view model only becomes the BindingContext
            // here. Before that, ViewModel would be null.
            InitializeComponent();
            ViewModel.PhoneNumber = phoneNumber;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AnaltyticsService.TrackScreen("One Time Password Login", "OneTimePasswordPage");
        }

        void OnRequestOtpClicked(object sender, EventArgs e)
        {
            ViewModel.RequestOtp();
        }

        void OnSendClicked(object sender, EventArgs e)
        {
            ViewModel.LoginWithOtp(pinView.Text);
        }
    }
}
