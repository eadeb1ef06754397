/*
 * Shows the booking screen without a navigation bar, binds it to a view model built around this
 * page, and offers a success step that fades in an overlay before leaving the page.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Pages.MenuPage.Frontliners.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.MenuPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontlinerBookingPage : ContentPage
    {
        /// <summary>
        /// The cast yields null when the binding context is anything else.
        /// </summary>
        FrontlinerBookingPageViewModel viewModel => BindingContext as FrontlinerBookingPageViewModel;

        public FrontlinerBookingPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new FrontlinerBookingPageViewModel(this);
        }

        public async void ShowSuccessMessage()
        {
            // The layout is made visible first so the fade from its current opacity to 1 can be
            // seen; after 250 ms of fade and a 1500 ms pause the page is popped.
            layoutLoading.IsVisible = true;
            await layoutLoading.FadeTo(1, 250);
            await Task.Delay(1500);
            await NavigationService.PopPage();
        }
    }
}
