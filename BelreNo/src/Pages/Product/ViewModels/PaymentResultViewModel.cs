/*
 * Fills in the result screen after a purchase or a voucher top-up, setting PaymentStatus plus a
 * status title and a detail text for binding. ExecutePurchase hands the purchase to the product
 * view model and picks texts by whether the product is a balance transfer. ExecuteVoucherRedeem
 * redeems VoucherCode through the account service. Product must be set before either call, because
 * both read it without a null check.
 */
using System;
using BelreNo.Models.Product;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;

namespace BelreNo.Pages.Product.ViewModels
{
    public class PaymentResultViewModel : BaseViewModel
    {
        private ProductInfoViewModel product;
        public ProductInfoViewModel Product
        {
            get { return product; }
            set { SetProperty(ref product, value); }
        }

        /// <summary>
        /// Starts true, so success is what binds until a call sets it otherwise.
        /// </summary>
        private bool paymentStatus = true;
        public bool PaymentStatus
        {
            get { return paymentStatus; }
            set { SetProperty(ref paymentStatus, value); }
        }


        private string textPaymentStatus;
        public string TextPaymentStatus { get { return textPaymentStatus; } set { SetProperty(ref textPaymentStatus, value); } }

        private string textPaymentInfo;
        public string TextPaymentInfo { get { return textPaymentInfo; } set { SetProperty(ref textPaymentInfo, value); } }



        private string voucherCode;
        public string VoucherCode { get { return voucherCode; } set { SetProperty(ref voucherCode, value); } }



        public PaymentResultViewModel()
        {

        }

        internal async void ExecuteVoucherRedeem()
        {
            // Uses the product's IsLoading flag as the busy guard, so a second redeem started
            // while one is running returns early.
            if (Product.IsLoading) return;
            Product.IsLoading = true;

            try
            {
                var response = await Services.API.AccountService.TopUpViaVoucher(VoucherCode);
                // A null response leaves the status and texts unchanged.
                if (response != null)
                {
                    PaymentStatus = response.Status;
                    TextPaymentStatus = PaymentStatus ? TextResources.RechargeProcessed : TextResources.TopupFailed;
                    TextPaymentInfo = PaymentStatus ? TextResources.RechargeProcessedMessage : TextResources.TopupFailerMessage;
                    // Marks the product as a balance purchase only when redemption succeeded.
                    Product.IsPurchaseBalance = PaymentStatus;
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(ExecuteVoucherRedeem));
            }
            finally
            {
                Product.IsLoading = false;
            }
        }

        internal async void ExecutePurchase()
        {
            try
            {
                // Any result other than PaymentStatusType.Success counts as a failure.
                var paymentInfo = await Product.ExecuteBuy();
                if (paymentInfo == PaymentStatusType.Success)
                {
                    PaymentStatus = true;
                }
                else
                {
                    PaymentStatus = false;
                }
                
                // Balance transfer texts are inline strings chosen by app language instead of
                // TextResources, and each detail text ends with the target number.
                if (Product.IsKikipu)
                {
                    TextPaymentStatus = PaymentStatus ? 
                        ((int)AppPreferences.GetLanguage() == (int)AppLanguage.ID ? "Kirim-Kirim Pulsa sedang diproses" : "Transfer Balance is in process") : 
                        ((int)AppPreferences.GetLanguage() == (int)AppLanguage.ID ? "Kirim-Kirim Pulsa tidak berhasil" : "Transfer Balance is not success");

                    TextPaymentInfo = PaymentStatus ?
                        ((int)AppPreferences.GetLanguage() == (int)AppLanguage.ID ? "Saldo pulsa sedang ditambahkan ke nomor " + product.TargetMsisdn : "Balance is being added to number " + product.TargetMsisdn) :
                        ((int)AppPreferences.GetLanguage() == (int)AppLanguage.ID ? "Saldo pulsa tidak berhasil ditambahkan ke nomor " + product.TargetMsisdn : "Balanc not successfully added to number " + product.TargetMsisdn);
                }
                else
                {
                    TextPaymentStatus = PaymentStatus ? TextResources.PaymentProcessed : TextResources.PurchaseFailed;
                    TextPaymentInfo = PaymentStatus ?
                        TextResources.YourPackageActivationIsCurrentlyInProgress :
                        TextResources.SorryYourPackageHasNotBeenSuccessfullyActivated;
                }

                // The notification badge is refreshed after every purchase attempt that doesn't
                // throw, whether it succeeded or not.
                InteractionData.Current.UpdateNotificationBadge(true); 
            }
            catch (Exception e)
            {
                // On an exception, PaymentStatus and the texts keep whatever values they held
                // before.
                Logger.SendExecption(e);
            }
        }


    }
}
