using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.MenuPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontlinerFAQ : ContentPage
    {
        public FrontlinerFAQ()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
