/*
 * Shows a confirmation popup for transferring a product package to another number, gated by a
 * one-time code. The constructor fills the labels, makes sure the product has at least one payment
 * method, and stores the view model as the binding context. The OTP-request and buy handlers both
 * read that view model back from the binding context. The buy handler does not call the service
 * until the OTP field holds text, and the close handler removes the popup.
 */
using Xamarin.Forms;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Services.API;
using System;
using static BelreNo.Utils.AppEnums;
using Xamarin.Essentials;
using BelreNo.Localization;
using BelreNo.Utils;
using System.Linq;
using BelreNo.Models.Product;
using BelreNo.Utils.Helpers;

namespace BelreNo.Pages.Product.Popups
{
    public partial class TransferConfirmationPopUp
    {
        public TransferConfirmationPopUp(ProductInfoViewModel product)
        {
            InitializeComponent();
            try
            {
                packageLabel.Text = TextResources.PackageName;
                buyButton.Text = TextResources.Buy;
                // An absent or empty payment list gets one default entry with code "00", named for
                // the current app language, so that index 0 below exists.
                if (product.GetProduct().Payments?.Count == 0 || product.GetProduct().Payments == null)
                {
                    product.GetProduct().Payments = new System.Collections.Generic.List<Models.Product.PaymentInfo>();
                    product.GetProduct().Payments.Add(new PaymentInfo()
                    {
                        Code = "00",
                        Name = (int)AppPreferences.GetLanguage() == (int)LanguageTypeEnum.Id ? "Pulsa Utama" : "Main Balance"
                    });
                }
                // Only the first payment entry is shown.
                labelPaymentMethod.Text = product.GetProduct().Payments[0].Name;
                // Both click handlers cast this binding context back to the view model.
                BindingContext = product;
            }
            catch (System.Exception ex)
            {
                // Setup errors are logged and the popup stays open with whatever was already set.
                Logger.SendExecption(ex);
            }
        }

        private async void BuyCliked(object sender, EventArgs e)
        {
            try
            {
                if (StringHelper.IsEmpty(entryOtp.Text))
                {
                    // A blank OTP stops here with a toast in the current language, so no service
                    // call is made.
                    Messenger.SendToast((int)AppPreferences.GetLanguage() == (int)LanguageTypeEnum.Id ? "Mohon isi kode OTP" : "Please fill in the OTP code");
                    return;
                }
                var product = BindingContext as ProductInfoViewModel;
                var data = await Services.API.ProductService.TransferMyPackageWithOtp(product.TargetMsisdn, product.GetProduct().Price, product.Id, entryOtp.Text);
                if (data != null)
                {
                    if (data.Status)
                    {
                        // The success popup gets the first price of the first vendor, or null if
                        // any level is missing.
                        await Utils.NavigationService.PushPopup(new PaymentSuccessPopup(product.GetProduct().Vendors?.FirstOrDefault()?.PriceList?.FirstOrDefault()));
                    }
                    else
                    {
                        Messenger.SendToast(data.Message);
                    }
                }
                else
                {
                    // A null reply means the transfer got no usable response.
                    Messenger.SendToast(TextResources.FailTransferPackage);
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }
        
        private async void Close_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Utils.NavigationService.RemovePopup(this);
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        private async void RequestOtpClicked(object sender, EventArgs e)
        {
            // Clears any earlier code so it is not submitted alongside a newly requested one.
            entryOtp.Text = "";

            var product = BindingContext as ProductInfoViewModel;
            var data = await Services.API.ProductService.TransferMyPackageRequestOtp(product.TargetMsisdn, product.Price, product.Id);
            if (data != null)
            {
                if (data.Status)
                {
                    Messenger.SendToast(data.Message);
                }
                else
                {
                    Messenger.SendToast(data.Message);
                }
            }
            else
            {
                // A null reply is reported as a connection problem; otherwise the server's message
                // is shown.
                Messenger.SendToast(TextResources.UnableToConnectTryAgain);
            }
        }
    }
}
