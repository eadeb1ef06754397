/*
 * Dashboard panel that is shown only if the user is authenticated when it is built. It asks its
 * bound view model to load the profile and the last purchase, and routes taps to product, package
 * or balance pages, or to another tab. Anything that reads ViewModel needs a
 * SummaryProfileViewModel set as BindingContext first.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Threading.Tasks;

using BelreNo.Utils;
using BelreNo.Pages.Dashboard.ViewModels;
using BelreNo.Pages.Product;
using BelreNo.Pages.Account;


namespace BelreNo.Pages.Dashboard.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SummaryProfileView : StackLayout
    {
        /// <summary>
        /// Null when BindingContext is unset or of another type.
        /// </summary>
        SummaryProfileViewModel ViewModel => BindingContext as SummaryProfileViewModel;
        internal Task<bool> Result => ViewModel.Result.Task;

        public SummaryProfileView()
        {
            InitializeComponent();
            // Set once here; while hidden, Load does nothing.
            IsVisible = AppPreferences.IsAuthenticated();
        }

        internal void Load(bool useCache = false)
        {
            if (IsVisible)
            {
                ViewModel.LoadHomeProfile(useCache);
                ViewModel.LoadLastPurchase(useCache);
            }
        }

        private void OnBuyClicked(object sender, System.EventArgs e)
        {
            // Requires the view model's Product to be non-null.
            Utils.NavigationService.Push(new Product.ProductDetailPage(ViewModel.Product.Id), true);
        }

        private void OnSeeDetailClicked(object sender, System.EventArgs e)
        {
            Utils.NavigationService.Push(new DetailActivePackagePage(), true);
        }

        private void OnBalanceTapped(object sender, System.EventArgs e)
        {
            // Unlike the other handlers, this pushes through the view's own Navigation, and the
            // push is not awaited.
            Navigation.PushAsync(new PurchaseBalancePage());
        }

        private void OnSelvirioTapped(object sender, System.EventArgs e)
        {
            // Index 2 is zero-based, so this selects the third tab.
            Utils.NavigationService.TabbedPage.SwitchTab(2);
        }

        private void OnGoToProductDetailTapped(object sender, System.EventArgs e)
        {
            Utils.NavigationService.Push(new Product.ProductDetailPage(ViewModel.Product.Id), true);
        }
    }
}
