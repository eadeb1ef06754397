/*
 * Shows a loan agreement web page in a popup with a spinner during loading; cancelling closes the
 * popup, while agreeing is passed to the supplied helper.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Pages.CashLoan.Helpers;

namespace BelreNo.Controls.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoanAgreementPopup : PopupPage
    {
        ILoanAggrementHelper mHelper;
        public LoanAgreementPopup(string url, ILoanAggrementHelper helper)
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates webView from the XAML.
            webView.Source = url;
            mHelper = helper;
        }

        async void Cancel_Clicked(object sender, EventArgs e)
        {
            await NavigationService.PopPopupPage();
        }

        void Agree_Clicked(object sender, EventArgs e)
        {
            // This handler does not close the popup itself; whatever follows agreement is left to
            // the helper.
            mHelper.AgreeClicked();
        }

        void webView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // Spinner runs from navigation start until webView_Navigated hides it.
            indicator.IsRunning = true;
            indicator.IsVisible = true;
        }

        void webView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }
    }
}
