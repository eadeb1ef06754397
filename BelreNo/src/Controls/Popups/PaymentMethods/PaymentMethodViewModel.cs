/*
 * Backs the payment-method sheet. It holds the request inputs set by the sheet, fetches
 * virtual-account details through PaymentService, and exposes commands for expanding a how-to
 * section and copying the account number. GetPaymentDetail picks the insurance or the regular
 * service call from IsInsurance. It stores the result in VirtualAccountInfo or an error text in
 * ErrorMsg, and uses OnProgress to block overlapping calls. Once VirtualAccountInfo is set, later
 * fetches do nothing, so reappearing reuses the loaded data.
 */
using System.Windows.Input;
using BelreNo.Localization;
using BelreNo.Models.Payment;
using BelreNo.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace BelreNo.Controls.Popups.PaymentMethods
{
    public class PaymentMethodViewModel : NewBaseViewModel
    {
        private VirtualAccountModel _virtualAccountInfo;
        public VirtualAccountModel VirtualAccountInfo
        {
            get => _virtualAccountInfo;
            set => SetProperty(ref _virtualAccountInfo, value);
        }

        private string _paymentMethod;
        public string PaymentMethod
        {
            get => _paymentMethod;
            set => SetProperty(ref _paymentMethod, value);
        }

        /// <summary>
        /// Set by the sheet before the fetch. When true, the request goes to the insurance endpoint
        /// using only InsuranceUrl, instead of the product, method, vendor and plan.
        /// </summary>
        private bool _isInsurance;
        public bool IsInsurance
        {
            get => _isInsurance;
            set => SetProperty(ref _isInsurance, value);
        }

        private string _insuranceUrl;
        public string InsuranceUrl
        {
            get => _insuranceUrl;
            set => SetProperty(ref _insuranceUrl, value);
        }

        Product product;
        public Product ProductDetail
        {
            get => product;
            set => SetProperty(ref product, value);
        }

        private string _selectedVendor;
        public string SelectedVendor
        {
            get => _selectedVendor;
            set => SetProperty(ref _selectedVendor, value);
        }

        private string _servicePlanName;
        public string ServicePlanName
        {
            get => _servicePlanName;
            set => SetProperty(ref _servicePlanName, value);
        }

        private string _errorMsg;
        public string ErrorMsg
        {
            get => _errorMsg;
            set => SetProperty(ref _errorMsg, value);
        }

        public ICommand PaymentHowToDetailCommand { get; set; }
        public ICommand GetPaymentDetailCommand { get; set; }
        public ICommand CopyToClipboardCommand { get; set; }

        public PaymentMethodViewModel()
        {
            PaymentHowToDetailCommand = new Command<PaymentHowToDetail>(ExpandDetail);
            GetPaymentDetailCommand = new Command(GetPaymentDetail);
            CopyToClipboardCommand = new Command(CopyToClipboardClicked);
        }

        async void GetPaymentDetail()
        {
            // Returning here, before the try block, leaves the running call's OnProgress flag
            // untouched, because the finally block below is not reached.
            if (OnProgress) return;

            try
            {
                PaymentMethodDetailResponseModel response = null;

                // Skips the request once details are loaded, so running the command again each
                // time the sheet appears does not fetch twice.
                if (VirtualAccountInfo == null)
                {
                    if (OnProgress) return;

                    OnProgress = true;

                    if (IsInsurance)
                    {
                        response = await PaymentService.GetInsurancePaymentMethodDetails(InsuranceUrl);
                    }
                    else
                    {
                        response = await PaymentService.GetPaymentMethodDetails(product, PaymentMethod, SelectedVendor, ServicePlanName);
                    }

                    // A successful status with null Data shows the server's Message. A failed
                    // status or a null response shows the generic retry text instead.
                    if (response != null && response.Status)
                    {
                        if (response.Data != null)
                        {
                            VirtualAccountInfo = response.Data;
                        }
                        else
                        {
                            ErrorMsg = response.Message;
                        }
                    }
                    else
                    {
                        ErrorMsg = TextResources.MessageServiceProblemTryAgain;
                    }
                }
            }
            catch (System.Exception)
            {
                // Any exception from the service call ends in the same generic message. The
                // finally block then clears OnProgress so that a later attempt can run.
                ErrorMsg = TextResources.MessageServiceProblemTryAgain;
            }
            finally
            {
                OnProgress = false;
            }
        }

        /// <summary>
        /// Works like an accordion. The tapped section, matched by Title, toggles and its arrow
        /// follows, and every other section closes. For example, with A open and B tapped, A closes
        /// with ic_arrow_down and B opens with ic_arrow_up. Sections sharing one title toggle
        /// together.
        /// </summary>
        void ExpandDetail(PaymentHowToDetail item)
        {
            foreach (var detail in VirtualAccountInfo.Details)
            {
                if (item.Title.Equals(detail.Title))
                {
                    detail.Expand = !detail.Expand;
                    detail.Icon = detail.Expand ? "ic_arrow_up" : "ic_arrow_down";
                }
                else
                {
                    detail.Expand = false;
                    detail.Icon = "ic_arrow_down";
                }
            }
        }

        async void CopyToClipboardClicked()
        {
            // Does nothing until an account number is loaded. The toast appears only after the
            // clipboard write has completed.
            if (VirtualAccountInfo != null && !string.IsNullOrEmpty(VirtualAccountInfo.VirtualAccountNumber))
            {
                await Xamarin.Essentials.Clipboard.SetTextAsync(VirtualAccountInfo.VirtualAccountNumber);
                ToastHelper.SendToast(TextResources.CopiedToClip);
            }
        }
    }
}
