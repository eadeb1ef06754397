/*
 * Shows a frontliner message card bound to the given metadata and opens its link when the button
 * is tapped, in an in-app web page or outside the app; errors are logged, not thrown.
 */
using System;
using BelreNo.Controls;
using BelreNo.Services.API.Frontliner;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.MenuPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontlinerNewMessageView : ContentView
    {
        private FrontlinerMetadata ViewModel => BindingContext as FrontlinerMetadata;

        public FrontlinerNewMessageView(FrontlinerMetadata data)
        {
            InitializeComponent();
            BindingContext = data;

            // Image height is 55% of screen width, e.g. 400 gives 220, so the gradient starts
            // halfway at 110.
            imageLayout.HeightRequest = App.NativeHelper.GetDisplayScreenWidth * 0.55;
            gradientLayout.Margin = new Thickness(0, imageLayout.HeightRequest / 2, 0, 0);
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Only the exact string "1" selects in-app viewing.
                if (ViewModel.inApp == "1")
                {
                    await NavigationService.PushPage(new WebViewPage(ViewModel.url));
                    // Returning stops the link from also opening outside the app.
                    return;
                }

                Device.OpenUri(new Uri(ViewModel.url));
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
    }
}
