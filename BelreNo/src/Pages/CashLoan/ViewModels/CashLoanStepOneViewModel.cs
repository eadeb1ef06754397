using System;
using System.Linq;
using BelreNo.Localization;
using BelreNo.Services.API.CashLoan;

namespace BelreNo.Pages.CashLoan.ViewModels
{
    /// <summary>
    /// Basic information of the loan applicant: name and identity number, and the agreement.
    /// </summary>
    public class CashLoanStepOneViewModel : CashLoanBaseViewModel
    {
        private readonly CashLoanStepOneView view;
        private string tocText;

        public string TocText { get => tocText; set => SetProperty(ref tocText, value); }

        public CashLoanStepOneViewModel(CashLoanStepOneView view)
        {
            this.view = view;
        }

        internal async void RequestDataToServer()
        {
            StartLoading();
            try
            {
                TocText = (await CashLoanService.GetToC())?.Data;
                StopLoading();
            }
            catch (Exception e)
            {
                Utils.Helpers.MessageHelper.Console(e);
                ShowMessage(TextResources.SorryTryAgain, RequestDataToServer);
            }
        }

        internal async void SubmitForm()
        {
            StartLoading();
            try
            {
                var form = FormValues(view).ToDictionary(x => x.Key, x => new NameValueData { LookupCode = x.Key, Value = x.Value });
                var response = await CashLoanService.SubmitBasicForm(form, view.IsEdit);
                StopLoading();
                if (response?.Status == true)
                    view.ChangeStep();
                else
                    ShowMessage(response?.Message ?? TextResources.SorryTryAgain, StopLoading);
            }
            catch (Exception e)
            {
                Utils.Helpers.MessageHelper.Console(e);
                ShowMessage(TextResources.SorryTryAgain, StopLoading);
            }
        }
    }
}
