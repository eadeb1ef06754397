/*
 * Xamarin.Forms page listing invoices: the constructor builds the XAML view, binds a view model
 * given this page, and asks it to load data once; every appearance reports a page view to
 * analytics.
 */
using BelreNo.Controls;
using BelreNo.Pages.BasePages;
using BelreNo.ViewModels;
using BelreNo.ViewModels.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Invoices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListInvoicePage : NewBasePage
    {
        /// <summary>
        /// Yields null if BindingContext is replaced by another type.
        /// </summary>
        ListInvoicePageViewModel ViewModel => BindingContext as ListInvoicePageViewModel;

        public ListInvoicePage() : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            BindingContext = new ListInvoicePageViewModel(this);

            // Runs only at construction, so reappearing does not reload.
            ViewModel.requestDataToServer();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GoogleAnalyticService.TrackPage(this);
        }
    }
}
