/*
 * Sets up the survey page under the Home category, builds its markup, binds a new view model, and
 * reports a page view each time the page appears.
 */
using BelreNo.Pages.BasePages;
using BelreNo.ViewModels.Pages.CustomerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.CustomerServices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SydaRexSurveyPage : NewBasePage
    {
        public SydaRexSurveyPage() : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            BindingContext = new SydaRexSurveyPageViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, so returning to the page is tracked as another view.
            GoogleAnalyticService.TrackPage(this);
        }
    }
}
