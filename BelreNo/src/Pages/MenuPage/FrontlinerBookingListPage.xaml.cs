using BelreNo.Pages.MenuPage.Frontliners.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.MenuPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontlinerBookingListPage : ContentPage
    {
        FrontlinerBookingListPageViewModel viewModel => BindingContext as FrontlinerBookingListPageViewModel;

        public FrontlinerBookingListPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new FrontlinerBookingListPageViewModel();
        }

        void OnSearchCompleted(object sender, System.EventArgs e)
        {
            viewModel.SearchBookingMsisdn();
        }

        void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (viewModel.CanLoadMore && e.ItemIndex == viewModel.ListMsisdn.Count - 1)
                viewModel.LoadMore();
        }
    }
}
