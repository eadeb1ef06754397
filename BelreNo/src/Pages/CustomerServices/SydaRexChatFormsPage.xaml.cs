/*
 * Builds the XAML contact form, then attaches a new view model that supplies its bound fields,
 * service list and submit command.
 */
using BelreNo.ViewModels.Pages.CustomerServices;
using Xamarin.Forms;

namespace BelreNo.Pages.CustomerServices
{
    public partial class SydaRexChatFormsPage : BelreNo.Pages.BasePages.NewBasePage
    {
        public SydaRexChatFormsPage() : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            BindingContext = new SydaRexChatFormsPageViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, so coming back to the page records another view.
            GoogleAnalyticService.TrackPage(this);
        }
    }
}
