/*
 * Backs a list row for a past airtime transfer. Clicking the row's button reads the bound model
 * and opens a confirmation popup. Only on OK does it show a waiting popup, call
 * AccountService.TransferPulsa, toast the outcome and close all popups. A flag blocks a second tap
 * while the confirmation popup is being pushed.
 */
using System;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class TransferPulsaViewCell : ViewCell
    {
        /// <summary>
        /// True means a new tap may start. It is cleared while the confirmation popup is pushed and
        /// restored in finally.
        /// </summary>
        bool onProgress = true;

        public TransferPulsaViewCell()
        {
            InitializeComponent();
        }

        void TransferPulsa_Clicked(object sender, EventArgs e)
        {
            // The button's BindingContext is the row's own context, so this yields the row model;
            // any other context gives null and nothing happens.
            var model = (sender as Xamarin.Forms.Button).BindingContext as BelreNo.Models.TransferPulsaModel;
            if (model != null)
                Transfer_Tapped(model.amount, model.msisdnTarget);
        }

        async void Transfer_Tapped(string amountValue, string msisdn)
        {
            try
            {
                if (onProgress)
                {
                    onProgress = false;
                    ConfirmationPopup confirmationPopup = new ConfirmationPopup(string.Format(Localization.TextResources.MessageConfirmationTransferPulsa, amountValue, msisdn));
                    // Runs only when the user confirms, after Transfer_Tapped has already returned
                    // and reset the flag.
                    confirmationPopup.OKAction = async () =>
                    {
                        await App.Root.Detail.Navigation.PushPopupAsync(new LoadingMessagePopup(Localization.TextResources.PleaseWait), true);
                        var apiResponse = await AccountService.TransferPulsa(msisdn, int.Parse(amountValue));
                        // A null response shows the generic failure text, while a false Status
                        // shows the service's own message.
                        if (apiResponse != null)
                        {
                            if (apiResponse.Status)
                                ToastHelper.SendToast(string.Format(Localization.TextResources.MessageSuccessTransferPulsa, App.Identity.Msisdn, msisdn));
                            else
                                ToastHelper.SendToast(apiResponse.Message);
                        }
                        else
                            ToastHelper.SendToast(Localization.TextResources.RequrestFailed);

                        // Closes every open popup, including the loading popup, once the toast is
                        // sent.
                        await App.Root.Detail.Navigation.PopAllPopupAsync(true);
                    };

                    //Add new popup
                    await App.Root.Detail.Navigation.PushPopupAsync(confirmationPopup, true);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ReloadPage Transfer_Tapped() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
            finally
            {
                onProgress = true;
            }
        }
    }
}
