/*
 * Holds one invoice transaction as display strings copied once from an
 * InvoiceTransactionDataModel. It also offers a command that opens that transaction's detail page.
 * The command first requests storage permission. Once that is granted, it shows a loading popup,
 * fetches the transaction by invoice number and pushes a detail page built from a new view model
 * over the fetched data. A failed or unsuccessful response shows a retry toast, and the popup is
 * removed in every outcome.
 */
using BelreNo.Localization;
using BelreNo.Models;
using BelreNo.Pages.Invoices;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.ViewModels
{
    public class InvoiceTransactionDataViewModel
    {
        public string PhoneNumber { get; set; }
        public string Number { get; set; }
        public string TransactionDate { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Price { get; set; }
        public string PPN { get; set; }
        public string TotalAmount { get; set; }

        /// <summary>
        /// This holds the same list reference as the source model, so changes made through either
        /// one show in both.
        /// </summary>
        public List<string> Footer { get; set; }
        public ICommand DetailTransactionCommand => new Command(DetailTransactionAction);

        /// <summary>
        /// The permission request runs outside the try block, so an exception thrown there is not
        /// caught by this handler.
        /// </summary>
        private async void DetailTransactionAction(object obj)
        {
           var per =  await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
            // Only Storage is requested, so a Granted value in the result dictionary means storage
            // access was granted.
            if(per.ContainsValue(PermissionStatus.Granted))
            {
                var loadingPopup = new LoadingMessagePopup(TextResources.PleaseWait);
                try
                {
                    await NavigationService.PushPopup(loadingPopup);
                    var getInvoiceResponse = await InvoiceService.GetInvoiceTransactionById(Number);
                    // A null response, or a Status that is false or null, counts as a failure and
                    // shows a toast.
                    if (getInvoiceResponse?.Status == true)
                    {
                        await NavigationService.PushPage(new InvoiceTransactionDetailPage(new InvoiceTransactionDataViewModel(getInvoiceResponse.Data)));
                    }
                    else
                    {
                        ToastHelper.SendToast(TextResources.SorryTryAgain);
                    }
                }
                catch (System.Exception ex)
                {
                    BelreNo.Utils.Helpers.MessageHelper.Console(ex);
                    ToastHelper.SendToast(TextResources.SorryTryAgain);
                }
                finally
                {
                    // Runs even if PushPopup or the fetch throws, so the popup removal is always
                    // attempted.
                    await NavigationService.RemovePopupPage(loadingPopup);
                }
            }
            else
            {
                Utils.Helpers.MessageHelper.SendToast("Please enable permission storage");
            }
        }
        /// <summary>
        /// Title and Description both come from ProductDescription.
        /// </summary>
        public InvoiceTransactionDataViewModel(InvoiceTransactionDataModel invoice)
        {
            Title = invoice.ProductDescription;
            TransactionDate = invoice.DateOfTransaction;
            PhoneNumber = invoice.Msisdn;
            Number = invoice.InvoiceNumber;
            Description = invoice.ProductDescription;
            Price = invoice.PriceFormatted;
            PPN = invoice.PpnFormatted;
            TotalAmount = invoice.TotalAmountFormatted;
            Footer = invoice.Footer;
        }
    }
}
