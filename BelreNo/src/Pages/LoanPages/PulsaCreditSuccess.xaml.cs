using System;
using BelreNo.Localization;
using BelreNo.SubscriberCredit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.LoanPages
{
    /// <summary>
    /// Applies for the chosen airtime loan offer and shows the answer.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PulsaCreditSuccess : ContentPage
    {
        public PulsaCreditSuccess(string offerChoiceId, string offerChoiceKey, string offerId, string dataValue)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            labelNominal.Text = dataValue;
            Apply(offerChoiceId, offerChoiceKey, offerId);
        }

        private async void Apply(string offerChoiceId, string offerChoiceKey, string offerId)
        {
            try
            {
                var response = await SubscriberCreditService.LoanApply(offerChoiceId, offerChoiceKey, offerId);
                labelMessage.Text = response?.ResponseDesc ?? TextResources.SorryTryAgain;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("PulsaCreditSuccess Apply() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                labelMessage.Text = TextResources.SorryTryAgain;
            }
            loading.IsVisible = false;
        }

        private async void BackToDashboardClicked(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }
    }
}
