/*
 * Sets up a postpaid bill payment screen with localized labels, a numeric amount entry capped at
 * 11 characters, and a Next button that opens a payment web view. The entry is prefilled from the
 * app-wide outstanding balance string once it has been cleaned. A negative balance shows zero
 * instead. The tap handler checks the entered amount again before navigating, so a prefilled value
 * is not trusted as-is.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BelreNo.VNM_View
{
    public partial class Page_TopupBank_Postpaid : ContentPage
    {
        Dictionary<BillingHistory, Frame> BoxList = new Dictionary<BillingHistory, Frame>();
        public Page_TopupBank_Postpaid()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            debCredit.Text = Localization.TextResources.DebitCredit;
            outBill.Text = Localization.TextResources.OutstandingBill;
            inputAmount.Text = Localization.TextResources.InputAmountToPay;
            AmountEntry.Keyboard = Keyboard.Numeric;
            AmountEntry.Behaviors.Add(new Helpers.EntryLengthValidatorBehavior { MaxLength = 11 });
            string countCredit = App.Identity.Profile?.CreditLimit;
            countCredit = App.totaloutstndingbalance;
            if (countCredit != null)
            {
                // Example: "VND 1,500" loses letters and spaces to become "1,500", and the next
                // line drops commas to give "1500".
                string replacement = System.Text.RegularExpressions.Regex.Replace(countCredit, @"[A-Za-z ]", "");
                AmountEntry.Text = replacement.Replace(",", "");
                string stringTosearch = "-";
               
                // Any "-" in the raw balance, such as "-200", sets both the total and the entry to
                // "0" instead of the cleaned value.
                if (countCredit.Contains(stringTosearch))
                {
                    TotalAmountValue.Text = "0";
                    AmountEntry.Text = "0";
                }
                else
                {
                    TotalAmountValue.Text = App.Identity.Profile?.CreditLimit;
                    TotalAmountValue.Text = App.totaloutstndingbalance;
                }
            }
            else
            {
                TotalAmountValue.Text = "0";
            }
            var gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += async (s, e) =>
            {
                double amount;
                // TryParse uses the current culture; empty, non-numeric, "0" or negative text all
                // fall through to the alert.
                if (!StringHelpers.IsEmpty(AmountEntry.Text) && double.TryParse(AmountEntry.Text, out amount) && amount > 0 )
                {
                    // Only a positive parsed amount reaches here, sent with fixed payment-type
                    // strings.
                    await Navigation.PushAsync(new NapasWebView.Page_NapasWebView(amount, "POSTPAID_BILL_PAYMENT", "E_TOPUP" ));
                }
                else
                {
                    await DisplayAlert(string.Empty, Localization.TextResources.InputCanNotBeEmpty, Localization.TextResources.OK);
                }
            };
            NextButton.GestureRecognizers.Add(gestureRecognizer);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
