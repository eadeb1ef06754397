/*
 * Drives the last cash loan step. RequestDataToServer fetches the customer's loan order, stores it
 * in CashLoanStatus, and derives the status text and the IsActive and IsApproved flags from its
 * CodeStatus. The three link commands read their URLs from that stored order, so a fetch must have
 * filled it first. AgreeClicked closes a popup, submits the signed agreement for the same order,
 * and on success fetches again so the screen shows the new stage.
 */
using BelreNo.Constants;
using BelreNo.Localization;
using BelreNo.Models;
using BelreNo.Pages.CashLoan.Helpers;
using BelreNo.Services.API;
using BelreNo.Services.API.CashLoan;

using System;
using System.Windows.Input;

using Xamarin.Forms;

namespace BelreNo.Pages.CashLoan.ViewModels
{
    public class CashLoanStepFourViewModel : CashLoanBaseViewModel, ILoanAggrementHelper
    {
        Data _cashloanStatus;
        string _statusMessage;
        bool _isApproved;
        bool _isActive;

        public Data CashLoanStatus
        {
            get => _cashloanStatus;
            set => SetProperty(ref _cashloanStatus, value);
        }

        public bool IsApproved
        {
            get => _isApproved;
            set => SetProperty(ref _isApproved, value);
        }

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }

        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        public ICommand OrderStatusCommand { get; set; }

        public ICommand CreditAgreementCommand { get; set; }

        public ICommand LoanInfoCommand { get; set; }

        public ICommand RepayInfoCommand { get; set; }

        public CashLoanStepFourViewModel() : base()
        {
            // The constructor only wires the commands, so nothing is fetched until
            // OrderStatusCommand or AgreeClicked runs RequestDataToServer.
            OrderStatusCommand = new Command(RequestDataToServer);
            CreditAgreementCommand = new Command(CreditAgreementClicked);
            LoanInfoCommand = new Command(LoanInformationClicked);
            RepayInfoCommand = new Command(RepayInformationClicked);
        }

        async void RepayInformationClicked()
        {
            // Reads the order stored by RequestDataToServer, so that fetch must have run first,
            // and a null or empty URL shows a toast instead of a page.
            if (!string.IsNullOrEmpty(CashLoanStatus?.RepaymentInfoUrl))
            {
                await NavigationService.PushPage(new BelreNo.WebViewPage(CashLoanStatus.RepaymentInfoUrl, false));
            }
            else
            {
                ToastHelper.SendToast("No url found");
            }
        }

        async void LoanInformationClicked()
        {
            if (!string.IsNullOrEmpty(CashLoanStatus?.LoanInfoUrl))
            {
                await NavigationService.PushPage(new BelreNo.WebViewPage(CashLoanStatus.LoanInfoUrl, false));
            }
            else
            {
                ToastHelper.SendToast("No url found");
            }
        }

        async void CreditAgreementClicked()
        {
            if (!string.IsNullOrEmpty(CashLoanStatus?.LoanAgreementUrl))
            {
                await NavigationService.PushPage(new BelreNo.WebViewPage(CashLoanStatus.LoanAgreementUrl, false));
            }
            else
            {
                ToastHelper.SendToast("No url found");
            }
        }

        public async void RequestDataToServer()
        {
            // IsLoading acts as a reentrancy guard, so a second call while a fetch is pending
            // returns at once and repeated taps send one request.
            if (IsLoading) return;
            IsLoading = true;
            
            CashLoanStatusResponse result = await CashLoanService.GetOrders();

            // With no response or no Data, the previous order, text and flags are kept, and only
            // the loading flag is cleared.
            if (result != null && result.Data != null)
            {
                CashLoanStatus = result.Data;

                try
                {
                    // For example, CodeStatus 3 sets IsActive and the active text, 4 sets
                    // IsApproved and the approved text, and a code outside 0 to 6 leaves the text
                    // and both flags as they were.
                    switch (CashLoanStatus.CodeStatus)
                    {
                        case 1:
                        case 2:
                        case 5:
                        case 6:
                            IsActive = false;
                            IsApproved = false;
                            StatusMessage = TextResources.ActiveCashLoanStatusMessage;
                            break;

                        case 3:
                            IsActive = true;
                            IsApproved = false;
                            StatusMessage = TextResources.ActiveCashLoanStatusMessage;
                            break;

                        case 0:
                        case 4:
                            IsApproved = true;
                            IsActive = false;
                            StatusMessage = TextResources.ApprovedCashLoanStatusMessage;
                            break;

                    }
                }
                catch (Exception)
                {
                }

            }

            IsLoading = false;
        }

        public async void AgreeClicked()
        {
            await NavigationService.PopPopupPage();

            // Uses the OrderId and PartnerID of the last fetched order, so the agreement is signed
            // for the order currently shown.
            APIResponse result = await CashLoanService.SubmitSignAgreement(CashLoanStatus.OrderId, CashLoanStatus.PartnerID, "1");
            if(result.Status)
            {
                RequestDataToServer();
            }

            // The server message is toasted on either outcome, and the refetch started above is
            // not awaited, so the toast may appear before it finishes.
            ToastHelper.SendToast(result.Message);
        }
    }
}
