/*
 * Shows a popup asking the user to confirm transferring a product package to another number. The
 * constructor sets the localized label texts, gives the product a default payment entry if it has
 * none, and binds the product to the page. The buy handler reads the product back from
 * BindingContext and sends its transfer number, price and id to ProductService.TransferMyPackage.
 * On success it opens TransactionSuccessPopup; otherwise it shows a failure toast.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferConfirmationPopUp : PopupPage
    {
        public TransferConfirmationPopUp(Product product)
        {
            InitializeComponent();
            try
            {
                lblHeader.Text = Localization.TextResources.ConfirmTransferMsg;
                packageLabel.Text = Localization.TextResources.PackageName;
                viaLabel.Text = Localization.TextResources.Via;
                numberToLabel.Text = Localization.TextResources.NumberToTransferMsg;
                buyButton.Text = Localization.TextResources.Buy;
                // A null list makes `?.Count == 0` false, so the separate null test is needed. A
                // null list is created and then given the default entry. An empty list gets the
                // entry too. A list that already has items is left unchanged.
                if (product.PaymentList?.Count == 0 || product.PaymentList == null)
                {
                    if (product.PaymentList == null)
                        product.PaymentList = new System.Collections.Generic.List<ProductPayment>();
                    product.PaymentList.Add(new ProductPayment()
                    {
                        MethodCode = "00",
                        MethodName = Localization.TextResources.MainBalance1
                    });
                }
                // Binding comes after the default entry is added, so the page sees the filled-in
                // list.
                BindingContext = product;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("TransferConfirmationPopUp TransferConfirmationPopUp() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        async private void ByeCliked(object sender, EventArgs e)
        {
            try
            {
                Product product = BindingContext as Product;
                // If BindingContext is not a Product, `product` is null. The exception this throws
                // is caught and logged below.
                APIResponse apiResponse = await ProductService.TransferMyPackage(product.ToTransferNumber,
                    product.ProductPrice, product.ProductId);

                // A null response and a false Status both give the same failure toast.
                if (apiResponse != null)
                {
                    if (apiResponse.Status)
                    {
                        // The success popup is pushed on top of this one, which stays open.
                        await Navigation.PushPopupAsync(new TransactionSuccessPopup(BindingContext as Product, null), true);
                    }
                    else
                    {
                        ToastHelper.SendToast(Localization.TextResources.FailTransferPackage);
                    }
                }
                else
                {
                    ToastHelper.SendToast(Localization.TextResources.FailTransferPackage);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("TransferConfirmationPopUp ByeCliked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        async private void Close_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopPopupAsync(true);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("TransferConfirmationPopUp Close_Tapped() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
    }
}
