/*
 * Handles the loan-offer step: the view binds to a fresh CashLoanStepTwoViewModel, and its two
 * button handlers store the user's choice in public fields and then send "ChangeStepTwo" with code
 * 0 (change profile) or 2 (offer taken).
 */
using System;
using BelreNo.Controls;
using BelreNo.Pages.CashLoan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.CashLoan.ViewModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashLoanStepTwoView : BaseContentView
    {
        public CashLoanProductModel SelectedProduct;
        public bool IsEdit;
        public CashLoanStepTwoView()
        {
            InitializeComponent();
            this.BindingContext = new CashLoanStepTwoViewModel();
        }

        void ChangeProfileClicked(object sender, EventArgs e)
        {
            IsEdit = true;
            // IsEdit is set before sending, so a subscriber already sees it.
            MessagingCenter.Send(this, "ChangeStepTwo", 0);
        }

        void ProductClicked(object sender, System.EventArgs e)
        {
            try
            {
                BaseButton btn = sender as BaseButton;
                // The parameter is the tapped row's bound offer; a non-BaseButton sender throws,
                // is logged, and no message goes out.
                SelectedProduct = (btn.CommandParameter as CashLoanProductModel);
                MessagingCenter.Send(this, "ChangeStepTwo",2);
            }
            catch (Exception error)
            {
                BelreNo.Utils.Helpers.MessageHelper.Console(error, false);
            }
            
        }


    }
}
