/*
 * Opens the screen for a purchase step. When PaymentMatrix has exactly four entries, the code
 * walks the steps in order starting at paymentStep and opens the first step whose entry equals 1.
 * Otherwise it opens exactly paymentStep. Step 1 pushes a page on the detail navigation, step 2 a
 * vendor popup, step 3 a confirmation popup (the insurance variant when isInsurance is true) and
 * step 4 a success popup. Any exception is shown as an error toast.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace BelreNo
{
    public static class PaymentMatrixHelper
    {
        public static async System.Threading.Tasks.Task NavigateToStep(Product product, int paymentStep = 1, bool isInsurance = false, InsuranceCreateRequest insuranceCreateRequest = null)
        {
            try
            {
                var paymentMartix = product.PaymentMatrix;

                // The first vendor, its first price and the first payment option serve as
                // defaults; each is null when its list is null or empty.
                var defaultVendor = product.VendorList?.FirstOrDefault();
                var defaultVendorRate = defaultVendor?.PriceList.FirstOrDefault();
                var defaultProductPayment = product.PaymentList?.FirstOrDefault();

                if (product.PaymentMatrix != null && product.PaymentMatrix?.Count() == 4)
                {
                    // Example: matrix [0,1,0,1] with paymentStep 1 skips step 1 and opens the
                    // vendor popup at step 2. Matrix [1,0,0,0] with paymentStep 2 finds no enabled
                    // step and opens nothing.
                    for (int i = paymentStep; i <= paymentMartix.Count(); i++)
                    {
                        if (paymentMartix[0].Equals(1) && i == 1)
                        {
                            await App.Root.Detail.Navigation.PushAsync(new Pages.Payments.PaymentSelectionPage(product, defaultVendor));
                            return;
                        }
                        else if (paymentMartix[1].Equals(1) && i == 2)
                        {
                            await App.Root.Detail.Navigation.PushPopupAsync(new PurchaseVendorSelectionPopUp(product));
                            return;
                        }
                        else if (paymentMartix[2].Equals(1) && i == 3)
                        {
                            // Steps 3 and 4 push onto App.Root.Navigation, while steps 1 and 2 use
                            // the detail page's navigation.
                            await App.Root.Navigation.PushPopupAsync(isInsurance ? new Pages.Payments.PaymentConfirmationPopup(product, defaultVendor, defaultVendorRate, defaultProductPayment, isInsurance, insuranceCreateRequest) : new PurchaseConfirmationPopUp(product, defaultVendor, defaultVendorRate, defaultProductPayment));
                            return;
                        }
                        else if (paymentMartix[3].Equals(1) && i == 4)
                        {
                            await App.Root.Navigation.PushPopupAsync(new TransactionSuccessPopup(product, null));
                            return;
                        }
                    }
                }
                else
                {
                    // Without a usable four-entry matrix no steps are skipped, and a paymentStep
                    // outside 1–4 opens nothing.
                    switch (paymentStep)
                    {
                        case 1:
                            await App.Root.Detail.Navigation.PushAsync(new Pages.Payments.PaymentSelectionPage(product, defaultVendor));
                            break;
                        case 2:
                            await App.Root.Detail.Navigation.PushPopupAsync(new PurchaseVendorSelectionPopUp(product));
                            break;
                        case 3:
                            await App.Root.Navigation.PushPopupAsync(isInsurance ? new Pages.Payments.PaymentConfirmationPopup(product, defaultVendor, defaultVendorRate, defaultProductPayment, isInsurance, insuranceCreateRequest) : new PurchaseConfirmationPopUp(product, defaultVendor, defaultVendorRate, defaultProductPayment));
                            break;
                        case 4:
                            await App.Root.Navigation.PushPopupAsync(new TransactionSuccessPopup(product, null));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ToastHelper.SendToastError(ex);
            }
        }
    }
}
