/*
 * Shows a profile page without a navigation bar, bound to a new FrontlinerProfilePageViewModel,
 * and hands the hardware back button to that view model's BackCommand.
 */
using BelreNo.Pages.MenuPage.Frontliners.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.MenuPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontlinerProfilePage : ContentPage
    {
        FrontlinerProfilePageViewModel viewModel
        {
            get { return BindingContext as FrontlinerProfilePageViewModel; }
        }
        public FrontlinerProfilePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new FrontlinerProfilePageViewModel();
            // Height is 40% of the display width, so a width of 400 gives 160.
            layoutRank.HeightRequest = App.NativeHelper.GetDisplayScreenWidth * 0.4;
        }

        protected override bool OnBackButtonPressed()
        {
            viewModel.BackCommand.Execute(null);

            // Returning true marks the press as handled, so the page is not popped by default.
            return true;
        }

    }
}
