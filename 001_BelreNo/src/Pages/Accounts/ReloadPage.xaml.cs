using BelreNo.ViewModels.Pages.Accounts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Accounts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReloadPage : ContentPage
    {
        public ReloadPage()
        {
            InitializeComponent();
            BindingContext = new ReloadPageViewModel();
        }
    }
}
