/*
 * Popup page that displays the given partner icon and closes itself when its positive button is
 * clicked.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.CashLoan.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubmitSuccessPopup : PopupPage
    {
        private void PositiveButtonClicked(object sender, EventArgs e)
        {
            NavigationService.RemovePopupPage(this);
        }

        public SubmitSuccessPopup(string partnerIcon)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates imageLogo; the string converts
            // implicitly to a URI or file image source.
            imageLogo.Source = partnerIcon;
        }
    }
}
