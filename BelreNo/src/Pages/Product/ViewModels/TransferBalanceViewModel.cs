/*
 * Backs the transfer-pulsa page by fetching its terms-and-conditions wording and showing it in a
 * popup. LoadInfoWording stores the fetched wording in a field and opens the popup by itself while
 * the user has not yet agreed. InformationCommand reopens the same popup on demand. Agreement is
 * kept in AppPreferences, so later visits skip the automatic popup.
 */
using BelreNo.Controls.Popups;
using BelreNo.Models;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.Pages.Product.ViewModels
{
    public class TransferBalanceViewModel : BaseViewModel
    {
        /// <summary>
        /// Stays null until a load succeeds, and InformationAction does nothing while it is null.
        /// </summary>
        InfoWording infoWording;
        string nominalTextInfo;
        bool isErrorPhoneNumber;

        public string NominalTextInfo
        {
            get
            {
                return nominalTextInfo;
            }
            set
            {
                SetProperty(ref nominalTextInfo, value);
            }
        }

        public bool IsErrorPhoneNumber
        {
            get
            {
                return isErrorPhoneNumber;
            }
            set
            {
                SetProperty(ref isErrorPhoneNumber, value);
            }
        }

        public ICommand InformationCommand
        {
            get
            {
                // Each read of the property builds a new Command wrapping InformationAction.
                return new Command(InformationAction);
            }
        }

        public TransferBalanceViewModel()
        {

        }

        internal async void LoadInfoWording()
        {
            // A call made while another load is running is dropped, not queued; the finally block
            // clears the flag so a failed load does not block retries.
            if (IsLoading)
            {
                return;
            }
            IsLoading = true;
            try
            {
                InfoWording infoWording = await SettingService.GetInfoWording("transfer-pulsa");
                if (infoWording != null)
                {
                    this.infoWording = infoWording;

                    if (!AppPreferences.IsTermAndConditionTermAndConditionTransferPulsaAgreed())
                        InformationAction();
                }
                else
                {
                    // A null result shows a snackbar whose retry action calls this method again,
                    // while thrown exceptions are only logged.
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain,
                                           TextResources.TryAgain,
                                           LoadInfoWording);
                }
            }
            catch (Exception exc)
            {
                Logger.SendExecption(exc, "LoadInfoWording");
            }
            finally
            {
                IsLoading = false;
            }
        }

        void InformationAction()
        {
            if (infoWording == null)
                return;

            Utils.NavigationService.PushPopup(new TermAndConditionPopup(infoWording.Title, infoWording.Description, () =>
            {
                // Accepting records agreement, so the popup is no longer opened automatically.
                if (!AppPreferences.IsTermAndConditionTermAndConditionTransferPulsaAgreed())
                    AppPreferences.SetTermAndConditionTransferPulsaAnsweer(true);
                Utils.NavigationService.PopPopup();
            }, () => {
                // Declining leaves the page only if the user has never agreed before.
                if (AppPreferences.IsTermAndConditionTermAndConditionTransferPulsaAgreed())
                    return;
                Utils.NavigationService.Pop(true);
            }));
        }
    }
}
