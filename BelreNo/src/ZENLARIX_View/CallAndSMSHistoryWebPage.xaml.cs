/*
 * Shows the call and SMS usage history in a web view. It opens the API endpoint's usagehistory
 * path with the stored authorization, Base64-encoded, as the last segment. A spinner runs until a
 * navigation completes.
 */
using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.ZENLARIX_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallAndSMSHistoryWebPage : ContentPage
    {
        public CallAndSMSHistoryWebPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            nav.SetBackIcon();
            this.BindingContext = this;
            openCallAndSMMS();
            storeWebView.Navigated += storeWebView_Navigated;
        }
        void storeWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            act.IsRunning = false;
        }
        public void openCallAndSMMS()
        {
            try
            {
                var msisdn = App.Identity?.Msisdn;
                var bsicToken = BelreNo.Helpers.Settings.Authorization;
                // A null authorization makes GetBytes throw, which lands in the catch and stops
                // the spinner.
                var localStorage = Convert.ToBase64String(Encoding.UTF8.GetBytes(bsicToken));
                // Falls back to a fixed portal base. The base must end with "/" because the path
                // is appended directly.
                var url = $"{Utils.AppPreferences.GetApiEndpoint() ?? "https://portal.example/"}usagehistory/{localStorage}";

                act.IsRunning = true;
                storeWebView.Source = new Uri(url);
            }
            catch (Exception ex)
            {
                act.IsRunning = false;
            }
        }
    }
}
