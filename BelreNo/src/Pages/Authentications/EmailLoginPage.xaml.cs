/*
 * Code-behind for the e-mail login screen: loads the XAML layout, binds it to a new
 * EmailLoginPageViewModel that supplies field text, error messages, button state and commands, and
 * tracks a page view whenever it appears.
 */
using BelreNo.Pages.BasePages;
using BelreNo.ViewModels.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Authentications
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailLoginPage : NewBasePage
    {
        public EmailLoginPage() : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();

            BindingContext = new EmailLoginPageViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so returning to this page records another view.
            GoogleAnalyticService.TrackPage(this);
        }
    }
}
