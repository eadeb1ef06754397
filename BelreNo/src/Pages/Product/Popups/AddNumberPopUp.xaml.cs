/*
 * Popup that collects a target number for transferring the given product's package. The
 * constructor keeps the product view model and shows its name. The confirm handler checks the
 * number's length and prefix, records it on that view model and in the cache, then requests an OTP
 * and, on success, opens the transfer confirmation popup with the same view model.
 */
using BelreNo.Models;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Localization;
using Rg.Plugins.Popup.Pages;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddNumberPopUp : PopupPage
    {
        /// <summary>
        /// Set once in the constructor; the confirm handler writes TargetMsisdn onto it and passes
        /// it to the confirmation popup.
        /// </summary>
        ProductInfoViewModel Product;
        public AddNumberPopUp(ProductInfoViewModel product)
        {
            InitializeComponent();
            try
            {
                Product = product;
                lblHeader.Text = product.Name;
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        async void ConfirmNumberClicked(object sender, EventArgs e)
        {
            try
            {
                // Anchored pattern accepting exactly one of the prefixes +6289, 6289, 089 or 89;
                // it is tested only against the leading slice chosen below.
                Regex pattern = new Regex(@"^((\+62|62)89|089|89)$", RegexOptions.IgnoreCase);
                bool IsNotValid = true;
                // Requiring more than 9 characters also keeps the prefix Substring below, at most
                // 5 characters, in range.
                if (!string.IsNullOrWhiteSpace(txtZenvezaNumber.Text) && txtZenvezaNumber.Text.Length > 9)
                {
                    var firstChar = txtZenvezaNumber.Text.ToCharArray()[0];
                    // The first character sets the prefix length: '0' gives 3, '8' gives 2, '+'
                    // gives 5, anything else 4. For example "0891234567" yields "089", which
                    // matches, while "9123456789" yields "9123", which fails.
                    int firstCharLength = 4;
                    switch (firstChar)
                    {
                        case '0':
                            firstCharLength = 3;
                            break;
                        case '8':
                            firstCharLength = 2;
                            break;
                        case '+':
                            firstCharLength = 5;
                            break;
                        default:
                            break;
                    }

                    if (pattern.Matches(txtZenvezaNumber.Text.Substring(0, firstCharLength)).Count > 0)
                    {
                        // Cleared before the request, so a failed or null response shows only its
                        // own toast, not the invalid-number message.
                        IsNotValid = false;
                        Product.TargetMsisdn = txtZenvezaNumber.Text;
                        CacheProvider.Save(txtZenvezaNumber.Text, "PreviousTransferredNumber");
                        var response = await Services.API.ProductService.TransferMyPackageRequestOtp(txtZenvezaNumber.Text, Product.GetProduct().Price, Product.Id);
                        if (response != null)
                        {
                            if (response.Status)
                            {
                                Messenger.SendToast(response.Message);
                                await Utils.NavigationService.PushPopup(new TransferConfirmationPopUp(Product));
                            }
                            else
                            {
                                Messenger.SendToast(response.Message);
                            }
                        }
                        else
                        {
                            Messenger.SendToast(TextResources.UnableToConnectTryAgain);
                        }

                    }
                }

                if (IsNotValid)
                {
                    Messenger.SendToast(TextResources.PleaseInputZenvezaNumber);
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        void Close_Tapped(object sender, EventArgs e)
        {
            try
            {
                Utils.NavigationService.RemovePopup(this);
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        void CheckLength_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text longer than 15 characters is cut back to 15; the event raised again by that
            // assignment sees length 15 and changes nothing.
            try
            {
                // Max limit for trianumber
                if (e.NewTextValue.Length - 1 > 14)
                {
                    (sender as Entry).Text = e.NewTextValue.Substring(0, 15);
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }
    }
}
