/*
 * Sets up the sign-in page: the constructor gives it a new view model holding the passed phone
 * number for the layout to bind to, and every appearance sends a page-view event.
 */
using BelreNo.Pages.BasePages;
using BelreNo.ViewModels.Pages;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Authentications
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtpLoginPage : NewBasePage
    {
        public OtpLoginPage(string phoneNumber) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            // Each page instance gets its own view model, so the phone number starts as the value
            // passed in.
            BindingContext = new OtpLoginPageViewModel
            {
                EntryPhoneNumber = phoneNumber
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GoogleAnalyticService.TrackPage(this);
        }
    }
}
