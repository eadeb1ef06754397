/*
 * Shows the login screen and builds its view model in the constructor. Each time the page appears,
 * a platform root check chooses between loading the view model's data and showing an alert that
 * ends by closing the app.
 */
using System;
using BelreNo.Enums;
using BelreNo.Models;
using BelreNo.Pages.BasePages;
using BelreNo.Resources;
using BelreNo.Services.Apis.Interfaces;
using BelreNo.Utils.Interfaces;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Authentications
{
    public partial class MainLoginPage : NewBasePage
    {
        /// <summary>
        /// Yields null if BindingContext is set to another type, and LoadData would then throw.
        /// </summary>
        ViewModels.Pages.MainLoginPageViewModel ViewModel => base.BindingContext as ViewModels.Pages.MainLoginPageViewModel;

        public MainLoginPage(bool isAutoLogin = false) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            BindingContext = new ViewModels.Pages.MainLoginPageViewModel() { IsAutoLogin = isAutoLogin };
        }

        void CloseTheApp()
        {
            DependencyService.Get<ICloseApplication>().CloseWelratraApp();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GoogleAnalyticService.TrackPage(this);

            // Runs on every appearance, so returning to this page repeats both the check and the
            // load.
            if (!DependencyService.Get<IRootCheck>().CheckRootedDevice())
            {
                this.ViewModel.LoadData();                
            }
            else
            {
                Alert();
            }
        }

        private async void Alert()
        {
            await DisplayAlert("Rooted Device Detected",
                               "App is not compatible with the device",
                               "OK",
                               "Close");
            // Reached whichever button is tapped, since the alert's result is ignored.
            CloseTheApp();
        }
    }
}
