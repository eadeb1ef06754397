using System;
using BelreNo.Localization;
using BelreNo.SubscriberCredit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.LoanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PulsaHistoryPage : ContentPage
    {
        public PulsaHistoryPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                var response = await SubscriberCreditService.LoanHistory();
                listHistory.ItemsSource = response?.HistoryList;
                if (response?.HistoryList == null || response.HistoryList.Length == 0)
                {
                    labelMessage.Text = response?.ResponseDesc ?? TextResources.SorryTryAgain;
                    labelMessage.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("PulsaHistoryPage OnAppearing() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
            loading.IsVisible = false;
        }
    }
}
