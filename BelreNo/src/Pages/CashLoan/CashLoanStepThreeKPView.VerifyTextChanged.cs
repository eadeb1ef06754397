/*
 * Event handler that turns the bank account confirmation entry's border green when the typed text
 * is non-empty and equals the view model's account number, and red otherwise.
 */
using BelreNo.Pages.CashLoan.ViewModels;
using System;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.CashLoan
{
    public partial class CashLoanStepThreeKPView : BelreNo.Controls.BaseContentView
    {
        private void VerifyTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // A null new text makes Equals throw, which goes to the catch below and leaves the
                // border color unchanged.
                if (e.NewTextValue.Equals(viewModel.BankAccountNumber) && !StringHelpers.IsEmpty(e.NewTextValue))
                {
                    boxEntryBankAccountNumberVerify.BorderColor = Color.Green;
                }
                else
                {
                    boxEntryBankAccountNumberVerify.BorderColor = Color.Red;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged here and not rethrown.
                MessageHelper.Console(ex, false);
            }
        }
    }
}
