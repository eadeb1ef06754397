/*
 * A loan screen with three scrollable panels, a balance selector, an identity form and a loan
 * status view, and only one of them is shown at a time. Each time the page appears, LoadData
 * fetches a banner and a redirect address, puts the banner into all three headers and shows the
 * balance panel. The cash button calls SelectCashLoan, which asks the cash loan service for home
 * data. From that response it shows the identity form, the status view, a not-eligible page or a
 * retry error. The retry runs LoadData again, so it goes back to the balance panel. A tap on the
 * header opens the redirect address that LoadData stored.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using BelreNo.Pages;
using BelreNo.Utils.Helpers;

using BelreNo.Localization;
using BelreNo.Services.API.CashLoan;
using Microsoft.AppCenter.Crashes;
using XamEffects;
using BelreNo.Extensions;

namespace BelreNo.Pages.LoanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseLoanPage : ContentPage
    {
        /// <summary>
        /// Stays null until LoadData gets a non-empty redirect URL, and header taps do nothing
        /// while it is null.
        /// </summary>
        private string redirectUri = null;

        public BaseLoanPage()
        {
            InitializeComponent();

            // All panels start hidden, so nothing shows until LoadData or a button picks one.
            scrollIdentity.IsVisible = false;
            scrollStatus.IsVisible = false;
            scrollBalancePage.IsVisible = false;


            // The height keeps a 339:725 height-to-width ratio against the screen width, so a
            // screen 725 wide gives 339. Each panel has its own header, so all three are sized.
            loadHeaderImage.HeightRequest = App.NativeHelper.GetDisplayScreenWidth * (339.0 / 725.0);
            loadHeaderImage2.HeightRequest = App.NativeHelper.GetDisplayScreenWidth * (339.0 / 725.0);
            loadHeaderImage3.HeightRequest = App.NativeHelper.GetDisplayScreenWidth * (339.0 / 725.0);

            NavigationPage.SetHasNavigationBar(this, false);

            // When the partial page reports a size change, the activity layout and the page are
            // laid out again so the scroll content fits.
            pulsaPartialPage.UpdateLayout += () =>
            {
                                            activityLayout.ForceLayout();
                                            ForceLayout();
                                        };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            GoogleAnalyticService.TrackPage(this);
            // LoadData is async void, so OnAppearing does not wait for it, and every appearance
            // puts the screen back on the balance panel.
            LoadData();
         
        }

        private async void LoadData()
        {
            try
            {
                // A null response still falls through to the balance panel. An exception is only
                // logged, and the panel is not switched.
                var results = await CashLoanService.GetBannerUrl();
                if (results != null)
                {
                    if (!results.Banner.IsEmpty())
                    {
                       // The chained assignment puts the same banner source into all three header
                       // images.
                       loadHeaderImage3.Source = loadHeaderImage2.Source = loadHeaderImage.Source = results.Banner;
                    }

                    if (!results.RedirectURL.IsEmpty())
                    {
                        redirectUri = results.RedirectURL;
                    }
                }
                ShowBalanceSelectPage();
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception);
            }
        }
        private async Task SelectCashLoan()
        {
            // The cash tab icons are selected on all three panels before the network call, so they
            // stay selected even if the call then fails.
            ButtonBalance.Source = "ic_loan_balance_button_id";
            ButtonCash.Source = "ic_loan_cash_button_id_selected";

            ButtonBalance2.Source = "ic_loan_balance_button_id";
            ButtonCash2.Source = "ic_loan_cash_button_id_selected";

            ButtonBalance3.Source = "ic_loan_balance_button_id";
            ButtonCash3.Source = "ic_loan_cash_button_id_selected";

 
            var results = await CashLoanService.GetCashLoanHome();

            if (results != null)
            {
                // An empty previous loan id leads to the identity form or an error, and any other
                // id shows the status panel.
                if (string.IsNullOrEmpty(results.PreviousCashloanId))
                {                  
                    if (results.Status)
                    {

                        if (string.IsNullOrEmpty(results.PreviousCashloanId))
                        {
                            scrollIdentity.IsVisible = true;
                            scrollStatus.IsVisible = false;
                            scrollBalancePage.IsVisible = false;

                            activityLayout.ForceLayout();
                            ForceLayout();

                            SetEditCashLoanIdentityPage(results);
                        }
                        else
                        {
                            cashLoanIdentityPage.FetchData(results);
                        }
                    }
                    else
                    {
                        // A failure message that contains this code is split on '#', and the
                        // second piece goes to the not-eligible page, so "00006#text" shows
                        // "text".
                        if (!results.Status && results.Message.Contains("00006"))
                        {
                            var messageSplited = results.Message.Split('#');

                            var resolvePage = new CashLoanNotEligible(true);
                            resolvePage.labelInfo.Text = messageSplited[1];
                            await Navigation.PushAsync(resolvePage);
                        }
                        else
                        {
                        // The retry reruns LoadData, which goes back to the balance panel and does
                        // not retry the cash request.
                        activityLayout.ShowError(TextResources.Message_ConnectionProblem_TryAgain, false, async () =>
                        {
                            await activityLayout.LoadingAsyncStart();
                            LoadData();
                        });
                        }
                    }
                }
                else
                {
                    scrollIdentity.IsVisible = false;
                    scrollBalancePage.IsVisible = false;
                    scrollStatus.IsVisible = true;
                    cashLoanStatus.ShowDataOrder();
                    activityLayout.ForceLayout();
                    ForceLayout();
                }              
                // The loading overlay is ended here only for non-null responses. The null path
                // shows an error instead.
                activityLayout.LoadingFinish(1000);
            }
            else
            {
                activityLayout.ShowError(TextResources.Message_ConnectionProblem_TryAgain, false, async () =>
                {
                    await activityLayout.LoadingAsyncStart();
                    LoadData();
                });
            }
        }

        private void ButtonBalance_OnClicked(object sender, EventArgs e)
        {
            ShowBalanceSelectPage();
        }

        private void ButtonBalance2_OnClicked(object sender, EventArgs e)
        {
            ShowBalanceSelectPage();
        }

        /// <summary>
        /// Public and called from LoadData and from both balance buttons. It selects the balance
        /// icons on every panel, then shows only the balance panel.
        /// </summary>
        public void ShowBalanceSelectPage()
        {
            ButtonBalance.Source = "ic_loan_balance_button_id_selected";
            ButtonCash.Source = "ic_loan_cash_button_id";

            ButtonBalance2.Source = "ic_loan_balance_button_id_selected";
            ButtonCash2.Source = "ic_loan_cash_button_id";

            ButtonBalance3.Source = "ic_loan_balance_button_id_selected";
            ButtonCash3.Source = "ic_loan_cash_button_id";



            scrollStatus.IsVisible = false; 

            scrollIdentity.IsVisible = false;

            scrollBalancePage.IsVisible = true; 

            activityLayout.LoadingFinish(1000);
        }

        /// <summary>
        /// Which panel appears depends on the service response that SelectCashLoan handles.
        /// </summary>
        private async void ButtonCash_OnClicked(object sender, EventArgs e)
        {
            await SelectCashLoan();
        }

        public void SetEditCashLoanIdentityPage(CashLoanHomeResponse homeData)
        {
            try
            {
                // The flag is set before FetchData, so it is already in place while the data
                // loads. Errors are logged, and the page stays as it is.
                cashLoanIdentityPage.isEdit = true;
                cashLoanIdentityPage.FetchData(homeData);
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        private void HeaderImage_OnTapped(object sender, EventArgs e)
        {
           if (redirectUri!=null)
           {
               try
               {
                   // A malformed address makes the Uri constructor throw, and the exception is
                   // swallowed, so the tap does nothing.
                   Device.OpenUri(new Uri(redirectUri));
               }
               catch (Exception)
               {
                   //do nothing
               }
           }
        }
    }
}
