/*
 * Builds a payment prompt from the signed-in subscriber's profile. The constructor parses the
 * credit-limit and unbilled strings into whole numbers, picks which one to show, and writes the
 * formatted figure into both the header label and a hidden entry. That hidden entry is the state
 * the methods share: PaymentClicked reads it back, closes the popup before navigating, and for
 * postpaid subscribers stores a re-formatted copy in App.totaloutstndingbalance.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.ZENLARIX_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutStandingAmountPopup : PopupPage
    {
        long OutStandingAmount;
        public OutStandingAmountPopup(InvoiceSummary invoiceSummary)
        {
            InitializeComponent();
            // Strips the currency tag and thousands separators so the string parses as a whole
            // number, e.g. "1,250,000 VND" becomes "1250000". A null result converts to 0 below.
            string balance = App.Identity.Profile?.CreditLimit.Replace("VND", "").Replace(",", "").Trim();

            string unbilledAmount = App.Identity?.Profile?.unbilledAmount.Replace("VND", "").Replace(",", "").Trim();

            long oustandingbalance = Convert.ToInt64(balance);
            long uPDamount = Convert.ToInt64(unbilledAmount);
            // A nonzero outstanding balance selects the outstanding-balance text; otherwise
            // the unbilled amount is shown.
            if(oustandingbalance!=0)
            {
                var credit = App.Identity.Language == UserLanguage.English ? "Your Outstanding Balance is " : "Tổng cước nợ của bạn là ";
                // The entry sits inside a layout with IsVisible false. It only carries the
                // formatted amount for PaymentClicked to read back.
                this.txtoutStandingAmount.Text = this.format(oustandingbalance.ToString());
                this.lblHeader.Text = credit + this.format(oustandingbalance.ToString());
            }
            else
            {
                var noncredit = App.Identity.Language == UserLanguage.English ? "Your Unbilled Amount is " : "Cước nóng của bạn là ";
                this.lblHeader.Text = noncredit + this.format(uPDamount.ToString());
                this.txtoutStandingAmount.Text = this.format(uPDamount.ToString());
            }
        }

        /// <summary>
        /// Formats with the en-US currency pattern, then removes "$", ".00" and "Rp"
        /// before appending " VND". For example, "1250000" becomes "$1,250,000.00" and then
        /// "1,250,000 VND". When the language is not English, any remaining dots become commas.
        /// </summary>
        private string format(string availableValue)
        {
            var amount = Convert.ToDouble(availableValue, System.Globalization.CultureInfo.InvariantCulture);
            var formatted = amount.ToString("C", new System.Globalization.CultureInfo("en-US")).Replace("$", "").Replace(".00", "") + " VND";
            if (App.Identity.Language != UserLanguage.English)

            { 
                formatted = formatted.Replace(".", ",");
            }
            return formatted.Replace("Rp", "").Replace("rp", "");

        }

        async void PaymentClicked(object sender, EventArgs e)
        {
            // Drops the " VND" suffix that format added, leaving e.g. "1,250,000".
            string totalAmount = txtoutStandingAmount.Text.Replace("VND", "").Trim();
            if (!string.IsNullOrEmpty(totalAmount) && !string.IsNullOrWhiteSpace(totalAmount))
            {
                // The popup is closed before any navigation, so a failure below leaves no popup
                // open and is only logged.
                await Navigation.PopPopupAsync(true);
                try
                {
                    if (App.Identity.SubscriberType.ToLower().Equals("postpaid"))
                    {
                        App.totaloutstndingbalance = this.format(totalAmount);



                        // Assumes MainPage is a MasterDetailPage whose Detail is a NavigationPage.
                        // Otherwise the cast throws and the catch logs it.
                        await ((NavigationPage)(((MasterDetailPage)Application.Current.MainPage).Detail)).Navigation.PushAsync(new TopupSelection_View());
                    }
                    else
                    {
                        await ((NavigationPage)(((MasterDetailPage)Application.Current.MainPage).Detail)).Navigation.PushAsync(new TopupSelection_View());
                    }
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteLine("HomeRevamp OnReloadTapped() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                }
            }
        }
        /// <summary>
        /// Accepts a local part of letters, digits, underscore, hyphen and dot, then either a
        /// bracketed numeric prefix or dotted labels, ending in 2–4 letters or 1–3 digits.
        /// </summary>
        public bool IsValidEmailFormat(string emailInput)
        {
            string emailRegex = "^([a-zA-Z0-9_\\-\\.]+)@((\\[[0-9]{1,3}" +
                  "\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\" +
                  ".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$";

            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(emailRegex, System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.CultureInvariant);

            return reg.IsMatch(emailInput);
        }
        /// <summary>
        /// Wired to both the exit icon and the Cancel button in the XAML.
        /// </summary>
        private async void Close_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopPopupAsync(true);

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("AddNumberPopUp Close_Tapped() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        void CheckLength_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Recolors the underline below the amount entry. Handle_Unfocused restores the dark color
        /// that the XAML sets at first.
        /// </summary>
        void Handle_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                entryLine.BackgroundColor = Constant.COLOR_THEME;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("Transfer PackageHandle_Focused() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                entryLine.BackgroundColor = Constant.COLOR_TEXT_DARK;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("Transfer Package Handle_Unfocused() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
    }
}
