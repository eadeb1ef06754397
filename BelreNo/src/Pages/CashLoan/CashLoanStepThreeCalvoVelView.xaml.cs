/*
 * Backs one Xamarin.Forms step of a cash loan form, step three going by its message key. The
 * constructor loads the XAML, gives each entry field a fixed ClassId text identifier and makes a
 * view model from this view and the chosen product. It then asks that view model to request data
 * from the server. Cancel publishes a MessagingCenter message carrying the value 1 instead of
 * navigating directly.
 */
using System;
using System.Collections.Generic;
using BelreNo.Controls;
using BelreNo.Pages.CashLoan.Controls;
using BelreNo.Pages.CashLoan.Models;
using BelreNo.Pages.CashLoan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BelreNo.Pages.CashLoan
{
    public partial class CashLoanStepThreeCalvoVelView : BaseContentView
    {
        /// <summary>
        /// Yields null whenever BindingContext is not this view model type, so it is only usable
        /// once the constructor has assigned it.
        /// </summary>
        private CashLoanStepThreeCalvoVelViewModel viewModel => BindingContext as CashLoanStepThreeCalvoVelViewModel;
        public string FileImageKtpPath { get; set; }
        public string FileImagePhotoWithKtpPath { get; set; }
        public string FileImageDocumentAdditionalPath { get; set; }

        private RepeateSuggestion view;
        private List<string> list;

        public CashLoanStepThreeCalvoVelView(CashLoanProductModel selectedProduct)
        {
            // Must run first because the named entry controls come from the XAML, and the ClassId
            // assignments below would fail on unset fields.
            InitializeComponent();

            entryEmail.ClassId = "KYC_FORM_EMAIL";
            entryMotherName.ClassId = "KYC_FORM_MAIDEN_NAME";
            entryKtpPostalCode.ClassId = "KYC_FORM_KTP_POSTALCODE";
            entryFullNameEmergencyContact1.ClassId = "KYC_FORM_EMERGENCY_NAME";
            entryFullNameEmergencyContact2.ClassId = "KYC_FORM_EMERGENCY_NAME2";
            entryFullNameEmergencyContact3.ClassId = "KYC_FORM_EMERGENCY_NAME3";
            entryPhoneNumberEmergencyContact1.ClassId = "KYC_FORM_EMERGENCY_NUMBER";
            entryPhoneNumberEmergencyContact2.ClassId = "KYC_FORM_EMERGENCY_NUMBER2";
            entryPhoneNumberEmergencyContact3.ClassId = "KYC_FORM_EMERGENCY_NUMBER3";
            entryPostalCode.ClassId = "KYC_FORM_DOMICILE_POSTALCODE";
            entryEmployeeNumber.ClassId = "KYC_FORM_JOB_EMPLOYEE_NUMBER";
            entryCompanyName.ClassId = "KYC_FORM_JOB_EMPLOYER_NAME";
            entryIncomeInMonth.ClassId = "KYC_FORM_JOB_MONTHLY_SALARY";
            entryCompanyPhoneNumber.ClassId = "KYC_FORM_JOB_COMPANY_NUMBER";
            entryCompanyPostalCode.ClassId = "KYC_FORM_JOB_COMPANY_POSTALCODE";
            entryBankAccountNumber.ClassId = "KYC_FORM_ACCOUNT_NUMBER";
            entryBankOwnerName.ClassId = "KYC_FORM_ACCOUNT_NAME";

            // The binding context must be set before the next line, because viewModel reads it
            // back and would otherwise be null.
            BindingContext = new CashLoanStepThreeCalvoVelViewModel(this, selectedProduct);
            viewModel.RequestDataToServer();
        }

        private void CancelClicked(object sender, EventArgs e)
        {
            BackToPreviewPage();
        }

        internal void BackToPreviewPage()
        {
            // The message goes only to subscribers registered for this sender type and the
            // "ChangeStepThree" key; with none registered, nothing happens.
            MessagingCenter.Send<CashLoanStepThreeCalvoVelView, int>(this, "ChangeStepThree", 1);
        }
    }
}
