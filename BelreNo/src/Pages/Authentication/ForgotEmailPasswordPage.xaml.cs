/*
 * Runs the password-reset screen: the constructor fills the bound view model's email, each
 * appearance logs an analytics screen view, and the send button hands the request to the view
 * model.
 */
using BelreNo.Controls.Bases;
using BelreNo.Pages.Authentication.ViewModels;
using BelreNo.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotEmailPasswordPage : BaseContentPage
    {
        ForgotPasswordViewModel ViewModel => BindingContext as ForgotPasswordViewModel;

        public ForgotEmailPasswordPage(string email)
        {
            InitializeComponent();

            // This runs after InitializeComponent because ViewModel reads BindingContext, which
            // yields null until a ForgotPasswordViewModel is bound.
            ViewModel.Email = email;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AnaltyticsService.TrackScreen("Forgot Email Password", "ForgotEmailPasswordPage");
        }

        private void OnSendClicked(object sender, System.EventArgs e)
        {
            ViewModel.RequestForgetPassword();
        }
    }
}
