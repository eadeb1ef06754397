/*
 * Shows a banner carousel that advances every eight seconds and opens a banner's link when it is
 * tapped. The constructor sets the view model as binding context before starting the timer, which
 * reads the banner list through it. The tap handler takes the banner from the image's first tap
 * recognizer and either runs a deep link inside the app or passes the address to the system
 * launcher.
 */
using Xamarin.Essentials;
using System;
using BelreNo.Pages.CashLoan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using MessageHelper = BelreNo.Utils.Helpers.MessageHelper;
using System.Linq;
using BelreNo.Pages.CashLoan.Models;

namespace BelreNo.Pages.CashLoan
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Index of the banner on screen. It wraps to 0 after the last one, so with three banners
        /// it goes 1, 2, 0, 1.
        /// </summary>
        private int CurrentIndex;

        /// <summary>
        /// Null when the binding context is not a MainPageViewModel; the timer's catch then stops
        /// the carousel.
        /// </summary>
        private MainPageViewModel viewModel => BindingContext as MainPageViewModel;

        public MainPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new MainPageViewModel();
            // Returning true keeps the Xamarin.Forms timer running, and returning false stops it;
            // nothing here starts it again.
            Device.StartTimer(TimeSpan.FromSeconds(8), () =>
            {
                try
                {
                    // A hidden banner or a single banner leaves nothing to rotate, so the timer
                    // ends.
                    if (viewModel.ShowBanner && viewModel.BannerList.Count > 1)
                    {
                        if (CurrentIndex < viewModel.BannerList.Count - 1)
                        {
                            CurrentIndex++;
                        }
                        else
                        {
                            CurrentIndex = 0;
                        }

                        CashLoanBannerView.ScrollTo(CurrentIndex);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                };

            });
        }



        private void ImageBannerTapped(object sender, EventArgs e)
        {
            try
            {
                // A sender without a tap recognizer or banner parameter throws here, and the error
                // is logged below.
                var tapGestureRecognizer = ((FFImageLoading.Forms.CachedImage)sender).GestureRecognizers.FirstOrDefault() as TapGestureRecognizer;
                BannerModel banner = tapGestureRecognizer.CommandParameter as BannerModel;
                if (StringHelpers.IsEmpty(banner.UrlRedirect))
                {
                    return;
                }
                // Deep links go through the app's own router, and any other address is opened
                // outside the app.
                if (Constant.IsDeeplink(banner.UrlRedirect))
                {
                    App.ExecuteDeepLink(new Uri(banner.UrlRedirect));
                }
                else
                {
                    Launcher.TryOpenAsync(banner.UrlRedirect);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex, false);
            }
        }

        /// <summary>
        /// Both calls go to the view model, so it must be bound before they are made.
        /// </summary>
        internal void StartLoading() => viewModel.StartLoading();
        internal void StopLoading() => viewModel.StopLoading();
    }
}
