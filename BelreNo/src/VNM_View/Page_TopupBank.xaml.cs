using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.VNM_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_TopupBank : ContentPage
    {
        public Page_TopupBank()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        async void NextTapped(object sender, EventArgs e)
        {
            double amount;
            if (!StringHelpers.IsEmpty(AmountEntry.Text) && double.TryParse(AmountEntry.Text, out amount) && amount > 0)
            {
                await Navigation.PushAsync(new NapasWebView.Page_NapasWebView(amount, App.Identity.Msisdn, NapasWebView.Page_NapasWebView.E_TOPUP));
            }
            else
            {
                await DisplayAlert(string.Empty, Localization.TextResources.InputCanNotBeEmpty, Localization.TextResources.OK);
            }
        }
    }
}
