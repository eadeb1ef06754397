/*
 * Code-behind for a page that hides its navigation bar, binds to a new MabarDetailViewModel, and
 * on each appearance asks that model to load banners before ending the loading indicator.
 */
using BelreNo.Controls;
using BelreNo.Helpers;
using BelreNo.ViewModels;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BaseButton = BelreNo.Controls.BaseButton;
using CheckBox = Xamarin.Forms.CheckBox;
using Color = Xamarin.Forms.Color;
using Entry = Xamarin.Forms.Entry;

namespace BelreNo.Pages.MenuPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaBarDetailPage : ContentPage
    {
        MabarDetailViewModel viewModel;
        public string kuota;

        string[] TabsTitle = { "Kuota", "Leaderboard", "Overview", "FAQ" };
        public MaBarDetailPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Also kept in a field so OnAppearing can reach the commands without casting
            // BindingContext.
            BindingContext = viewModel = new MabarDetailViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs every time the page returns into view, not only on first display.
            viewModel.LoadBannerCommand.Execute(null);
            activityLayout.LoadingFinish(1000);
        }
    }
}
