/*
 * Runs the loan landing page, which switches between a balance (pulsa) view and the cash loan
 * flow, and loads a banner list in the background. SelectedView holds the visible content. Its
 * type tells the two button actions which tab is active, and those actions swap the button images.
 * The cash loan view is created lazily and kept in mainCashLoanView, so returning to that tab
 * shows the same instance. A "ChangePage" message from any of three step view models replaces that
 * cached view with the step-four view.
 */
using BelreNo.Pages.CashLoan.Controls;
using BelreNo.Pages.CashLoan.Models;
using BelreNo.Pages.LoanPages;
using BelreNo.Services.API.CashLoan;
using BelreNo.Utils.Helpers;
using FFImageLoading.Forms;
using Plugin.Share;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.Pages.CashLoan.ViewModels
{
    public class MainPageViewModel: CashLoanBaseViewModel
    {
        private PulsaPartialPage pulsaPartialPage;
        private ContentView mainCashLoanView;
        /// <summary>
        /// The banner height is 46% of the screen width; for example, a width of 400 gives 184.
        /// </summary>
        public double HeightBanner => App.NativeHelper.GetDisplayScreenWidth * 0.46;
        /// <summary>
        /// Each read of these properties builds a new Command bound to its action.
        /// </summary>
        public ICommand BalanceCommand => new Command(BalanceAction);
        public ICommand CashLoanCommand => new Command(CashLoanAction);

        private bool _showBanner = true;
        public bool ShowBanner
        {
            get => _showBanner;
            set => SetProperty(ref _showBanner, value);
        }

        private string _bannerRedirectUrl;

        private List<BannerModel> _bannerList;
        public List<BannerModel> BannerList
        {
            get { return _bannerList; }
            set { SetProperty(ref _bannerList, value); }
        }

        private string _buttonBalanceImage = "ic_loan_balance_button_id_selected";
        public string ButtonBalanceImage
        {
            get => _buttonBalanceImage;
            set => SetProperty(ref _buttonBalanceImage, value);
        }

        private string _buttonCashImage = "ic_loan_cash_button_id";
        public string ButtonCashImage
        {
            get => _buttonCashImage;
            set => SetProperty(ref _buttonCashImage, value);
        }

        private ContentView _selectedView = new PulsaPartialPage();
        public ContentView SelectedView
        {
            get => _selectedView;
            set => SetProperty(ref _selectedView, value);
        }

        public MainPageViewModel()
        {
            // The request is not awaited, so construction finishes before the banners arrive.
            RequestDataToServer();
            SelectedView = pulsaPartialPage = new PulsaPartialPage();
            // All three subscriptions do the same thing. Because they overwrite mainCashLoanView,
            // a later CashLoanAction shows step four rather than a new MainCashLoanView.
            MessagingCenter.Subscribe<CashLoanStepThreeKPViewModel>(this, "ChangePage", obj =>
            {
                mainCashLoanView = new CashLoanStepFourView();
                SelectedView = mainCashLoanView;
            });
            MessagingCenter.Subscribe<CashLoanStepThreeCalvoVelViewModel>(this, "ChangePage", obj =>
            {
                mainCashLoanView = new CashLoanStepFourView();
                SelectedView = mainCashLoanView;
            });
            MessagingCenter.Subscribe<CashLoanStepOneViewModel>(this, "ChangePage", obj =>
            {
                mainCashLoanView = new CashLoanStepFourView();
                SelectedView = mainCashLoanView;
            });
        }

        private async void RequestDataToServer()
        {
            try
            {
                StartLoading();
                var result = await CashLoanService.GetBannerList("3loan");
                if (result != null)
                {
                    // Both a null and an empty result hide the banner area.
                    if (result != null && result.Any())
                    {
                        BannerList = result;
                        ShowBanner = true;
                    }
                    else
                    {
                        ShowBanner = false;
                    }

                }
                else
                {
                    ShowBanner = false;
                }
                StopLoading();
            }
            catch (Exception e)
            {
                MessageHelper.Console(e, false);
                ShowBanner = false;
                StopLoading();
            }

        }

        private void BalanceAction(object obj)
        {
            // The check is by type, not by instance, so any PulsaPartialPage counts as the balance
            // tab already being shown.
            if (SelectedView is PulsaPartialPage) return;
            ButtonCashImage = "ic_loan_cash_button_id";
            ButtonBalanceImage = "ic_loan_balance_button_id_selected";
            SelectedView = pulsaPartialPage;
        }

        private void CashLoanAction(object obj)
        {
            // Acts only when the balance view is showing, so pressing the cash loan button again
            // does not reselect the view or resend appearing.
            if (!(SelectedView is PulsaPartialPage)) return;
            ButtonCashImage = "ic_loan_cash_button_id_selected";
            ButtonBalanceImage = "ic_loan_balance_button_id";
            if(mainCashLoanView == null)
            {
                // Created only once and then reused, so the state of the loan flow is kept across
                // tab switches.
                mainCashLoanView = new MainCashLoanView();
            }
            SelectedView = mainCashLoanView;
            (SelectedView as BelreNo.Controls.BaseContentView)?.SendAppearing();
        }
    }
}
