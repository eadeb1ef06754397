/*
 * Backs the reload page, which has three flows: redeeming a 16-character voucher code, showing
 * transfer information, and transferring pulsa to another number with an OTP step. The constructor
 * fills the voucher product list from dummy data or from ProductService. A transfer takes two
 * passes through TransferAction. The first pass shows a confirmation popup that requests an OTP
 * and sets VisibleEntryOTP. The second pass, with EntryOTP filled, runs ExecuteTransfeAction. The
 * inherited OnProgress flag blocks re-entry into most commands, and _onTransferProgress guards the
 * final transfer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BelreNo.Constants;
using BelreNo.Controls.Popups;
using BelreNo.Extensions;
using BelreNo.Localization;
using BelreNo.Utils.Helpers;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages.Accounts
{
    public class ReloadPageViewModel : NewBaseViewModel
    {
        /// <summary>
        /// Starts as an empty list so bindings have a value before the vouchers load.
        /// </summary>
        private List<ProductViewModel> _listProductVoucher = new List<ProductViewModel>();
        public List<ProductViewModel> ListProductVoucher { 
            get { return _listProductVoucher; } 
            set { SetProperty(ref _listProductVoucher, value); } 
        }
        /// <summary>
        /// Stays false unless a non-empty voucher list arrives, so the voucher section stays hidden
        /// after a failure or an empty result.
        /// </summary>
        private bool _showProductVouchers;
        public bool ShowProductVouchers { get => _showProductVouchers;
            set { SetProperty(ref _showProductVouchers, value); }
        }
        private string _voucherCode;
        public string VoucherCode { get => _voucherCode; set { SetProperty(ref _voucherCode, value); } }
        private string _serialNumber;
        public string SerialNumber { get => _serialNumber; set { SetProperty(ref _serialNumber, value); } }

        private string _destinationPhoneNumber;
        public string DestinationPhoneNumber { get { return _destinationPhoneNumber; } set { SetProperty(ref _destinationPhoneNumber, value); } }
        private string _nominalTransfer;
        public string NominalTransfer { get { return _nominalTransfer; } set { SetProperty(ref _nominalTransfer, value); } }
        private string _entryOTP;
        public string EntryOTP { get { return _entryOTP; } set { SetProperty(ref _entryOTP, value); } }
        /// <summary>
        /// Turns on the second transfer step. It is set true only after an OTP request succeeds
        /// from the confirmation popup.
        /// </summary>
        private bool _visibleEntryOTP;
        public bool VisibleEntryOTP { get { return _visibleEntryOTP; } set { SetProperty(ref _visibleEntryOTP, value); } }
        /// <summary>
        /// Guards ExecuteTransfeAction on its own. That method runs fire-and-forget after
        /// TransferAction has already cleared OnProgress in its finally block.
        /// </summary>
        private bool _onTransferProgress;
        /// <summary>
        /// Each read of these properties builds a new Command around the matching handler.
        /// </summary>
        public ICommand SendCodeCommand => new Command(SendCodeAction);
        public ICommand TransferInfoCommand => new Command(TransferInfoAction);
        public ICommand ResendOtpCommand => new Command(ResendOtpAction);
        public ICommand TransferCommand => new Command(TransferAction);

        public ReloadPageViewModel()
        {
            // With dummy data the list is filled synchronously. Otherwise loading starts and the
            // constructor returns before it finishes.
            if (Constant.GENERATE_DUMMY_DATA)
            {
                ListProductVoucher = GenerateDummy().Select(x => new ProductViewModel(x)).ToList();
                ShowProductVouchers = ListProductVoucher.Any();
            }
            else
            {
                LoadProductVouchers();
            }
        }

        /// <summary>
        /// async void, started from the constructor, so results arrive later through the property
        /// setters. A null result shows a service-problem popup; an empty list keeps the defaults.
        /// </summary>
        private async void LoadProductVouchers()
        {
            var result = await ProductService.GetProductVoucher();
            if (result == null)
            {
                await PopupNavigation.Instance.PushAsync(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
                return;
            }

            if (!result.Any())
            {
                return;
            }
            ListProductVoucher = result.Select(x => new ProductViewModel(x)).ToList();
            // This is true at this point, since the empty case returned above.
            ShowProductVouchers = result.Any();
        }
        /// <summary>
        /// Seven sample vouchers that share one product id and differ only by name.
        /// </summary>
        private List<Product> GenerateDummy()
        {
            return new List<Product>()
            {
                new Product()
                {
                    ProductId = "63017",
                    ProductName = "Pulsa Rp 5.000"
                },
                new Product()
                {
                    ProductId = "63017",
                    ProductName = "Pulsa Rp 10.000"
                },
                new Product()
                {
                    ProductId = "63017",
                    ProductName = "Pulsa Rp 15.000"
                },
                new Product()
                {
                    ProductId = "63017",
                    ProductName = "Pulsa Rp 20.000"
                },
                new Product()
                {
                    ProductId = "63017",
                    ProductName = "Pulsa Rp 25.000"
                },
                new Product()
                {
                    ProductId = "63017",
                    ProductName = "Pulsa Rp 30.000"
                },
                new Product()
                {
                    ProductId = "63017",
                    ProductName = "Pulsa Rp 35.000"
                }
            };
        }

        private async void SendCodeAction(object obj)
        {
            LoadingMessagePopup loadingPopup = null;
            // OnProgress is checked before the try, so a second tap during a reload returns
            // without touching the flag the first call will clear.
            if (OnProgress)
            {
                return;
            }
            try
            {
                OnProgress = true;

                //Validate
                if (StringHelpers.IsEmpty(VoucherCode))
                {
                    // An empty code returns silently; the finally block still clears OnProgress.
                    return;
                }
                // Only the length is checked. A 15- or 17-character code gets the 16-digit toast,
                // while any 16 characters go on to the service.
                if (VoucherCode.Length != 16)
                {
                    MessageHelper.SendToast(TextResources.ReloadVoucher16Digits);
                    return;
                }

                //Push loader
                loadingPopup = new LoadingMessagePopup(TextResources.PleaseWait);
                await PopupNavigation.Instance.PushAsync(loadingPopup);

                //Execute Reload
                var resultReload = await AccountService.Reload(VoucherCode);
                // A null reply means the call failed. A reply with Status false carries the
                // server's reason in Message.
                if (resultReload == null)
                {
                    await PopupNavigation.Instance.PushAsync(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
                }
                else
                {
                    if (resultReload.Status)
                    {
                        await PopupNavigation.Instance.PushAsync(new MessagePopup(TextResources.YourRequestIsBeingProcessed));
                    }
                    else
                    {
                        await PopupNavigation.Instance.PushAsync(new MessagePopup(resultReload.Message));
                    }
                }

                //Remove Loader
                await PopupNavigation.Instance.RemovePageAsync(loadingPopup);
            }
            catch (System.Exception ex)
            {
                ex.Console();
                // The loader is removed only if it was created and is still on the popup stack.
                // The exception may come before the push or after the removal.
                if (loadingPopup != null && PopupNavigation.Instance.PopupStack.Contains(loadingPopup))
                {
                    await PopupNavigation.Instance.RemovePageAsync(loadingPopup);
                }
                await PopupNavigation.Instance.PushAsync(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
            }
            finally
            {
                OnProgress = false;
            }

        }

        private async void TransferInfoAction(object obj)
        {
            // This check comes before the loader is pushed, so a blocked tap shows nothing.
            if (OnProgress)
            {
                return;
            }

            //Push loader
            var popupLoading = new LoadingMessagePopup(TextResources.PleaseWait);
            // The loader is pushed outside the try and removed in finally. It goes away after a
            // success, a null reply or an exception.
            await PopupNavigation.Instance.PushAsync(popupLoading);

            try
            {
                OnProgress = true;

                //Execute service
                var resutl = await AccountService.NewTransferPulsaInfo();
                if (resutl != null)
                {
                    await PopupNavigation.Instance.PushAsync(new TransfePulsaInfoPopup(resutl.DescHdr, resutl.Desc));
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
                }

            }
            catch (System.Exception ex)
            {
                ex.Console();
            }
            finally
            {
                await PopupNavigation.Instance.RemovePageAsync(popupLoading);
                OnProgress = false;
            }
        }

        private async void ResendOtpAction(object obj)
        {
            // Only parsing is checked here. The multiple-of-1000 rule is enforced in
            // TransferAction, and this handler has no OnProgress guard.
            if (!int.TryParse(NominalTransfer, out int nominalTransferValue))
            {
                await PopupNavigation.Instance.PushAsync(new MessagePopup(TextResources.ErrorMessageTransferPulsaAmount, TextResources.TransferFailed));
                return;
            }
            // Clears the previously typed code before a new one is sent.
            EntryOTP = "";
            //Push loader
            var loadingPopup = new LoadingMessagePopup(TextResources.PleaseWait);
            await PopupNavigation.Instance.PushAsync(loadingPopup);

            var resultOTP = await AccountService.RequestOtpTransferPulsa(DestinationPhoneNumber, nominalTransferValue);
            if (resultOTP == null)
            {
                await PopupNavigation.Instance.PushAsync(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
            }
            else
            {
                if (resultOTP.Status)
                {
                    // Both outcomes show the server message; a failure adds the TransferFailed
                    // title.
                    await PopupNavigation.Instance.PushAsync(new MessagePopup(resultOTP.Message));
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new MessagePopup(resultOTP.Message, TextResources.TransferFailed));
                }
            }

            //Remove Loader
            await PopupNavigation.Instance.RemovePageAsync(loadingPopup);
        }

        private async void ExecuteTransfeAction()
        {
            // A second call while a transfer is running returns at once, so a double tap sends one
            // transfer.
            if (_onTransferProgress)
            {
                return;
            }
            _onTransferProgress = true;

            //Push loader
            var loadingPopup = new LoadingMessagePopup(TextResources.PleaseWait);
            await PopupNavigation.Instance.PushAsync(loadingPopup);

            // int.Parse relies on TransferAction having validated NominalTransfer just before it
            // calls this method.
            var resultTransfer = await AccountService.TransferPulsaWithOtp(DestinationPhoneNumber, int.Parse(NominalTransfer), EntryOTP);
            if (resultTransfer != null)
            {
                if (resultTransfer.Status)
                {
                    await PopupNavigation.Instance.PushAsync(new MessagePopup(resultTransfer.Message));
                }
                else
                {
                    // Failure messages may hold the {getAmount} and {getTargetMsisdn}
                    // placeholders. For example, with NominalTransfer "5000", {getAmount} becomes
                    // 5000 and {getTargetMsisdn} becomes the typed destination number.
                    await PopupNavigation.Instance.PushAsync(new MessagePopup(resultTransfer.Message.Replace("{getAmount}", NominalTransfer).Replace("{getTargetMsisdn}", DestinationPhoneNumber), TextResources.TransferFailed));
                }
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
            }

            //Remove Loader
            await PopupNavigation.Instance.RemovePageAsync(loadingPopup);
            // Clearing the flag after the loader is removed lets the next transfer start.
            _onTransferProgress = false;
        }

        //Transfer
        private void TransferAction(object obj)
        {
            // This handler is synchronous and pushes popups without awaiting them. Its finally
            // resets OnProgress as soon as a popup is queued, before the user answers the
            // confirmation.
            if (OnProgress)
            {
                return;
            }

            try
            {
                OnProgress = true;

                //Validate 
                if (StringHelpers.IsEmpty(NominalTransfer) || StringHelpers.IsEmpty(DestinationPhoneNumber))
                {
                    // An empty amount or number returns without any message.
                    return;
                }

                // The number must pass IsElleMex before the own-number and amount checks run.
                if (!StringHelpers.IsElleMex(DestinationPhoneNumber))
                {
                    PopupNavigation.Instance.PushAsync(new MessagePopup(TextResources.EnterElleMex, TextResources.TransferFailed));
                    return;
                }

                // Rejects the user's own number in three spellings. Example: with Msisdn "628123"
                // the checks look for "628123", "+628123" and "08123"; the last drops the first
                // two digits and adds a leading 0. Contains also matches these inside a longer
                // input.
                if (DestinationPhoneNumber.Contains(App.Identity.Msisdn) || DestinationPhoneNumber.Contains($"+{App.Identity.Msisdn}") || DestinationPhoneNumber.Contains($"0{App.Identity.Msisdn.Substring(2, App.Identity.Msisdn.Length - 2)}"))
                {
                    PopupNavigation.Instance.PushAsync(new MessagePopup(TextResources.CannotAddYourOwnNumber, TextResources.TransferFailed));
                    return;
                }

                if (int.TryParse(NominalTransfer, out int nominalTransferValue))
                {
                    // Amounts must be non-zero multiples of 1000: 5000 passes, while 5500 and 0
                    // fail.
                    if ((nominalTransferValue % 1000 != 0) || nominalTransferValue == 0)
                    {
                        PopupNavigation.Instance.PushAsync(new MessagePopup(TextResources.ErrorMessageTransferPulsaAmount, TextResources.TransferFailed));
                        return;
                    }
                }
                else
                {
                    PopupNavigation.Instance.PushAsync(new MessagePopup(TextResources.ErrorMessageTransferPulsaAmount, TextResources.TransferFailed));
                    return;
                }

                //Execute Transfer
                if (VisibleEntryOTP && !StringHelpers.IsEmpty(EntryOTP))
                {
                    // Second pass: the OTP field is visible and filled, so the transfer runs in
                    // the background without being awaited.
                    ExecuteTransfeAction();
                }
                else if (VisibleEntryOTP && StringHelpers.IsEmpty(EntryOTP))
                {
                    ToastHelper.SendToast("Mohon isi kode otentikasi");
                }
                else
                {
                    // First pass. On Yes, an OTP is requested. On success the confirmation closes,
                    // VisibleEntryOTP turns on and the server message is shown. On failure the
                    // confirmation stays open so the user can try again.
                    var confirmationPopup = new NewConfirmationPopup(string.Format(TextResources.MessageConfirmationTransferPulsa, NominalTransfer, DestinationPhoneNumber), TextResources.Yes, TextResources.No);
                    confirmationPopup.OKAction = async () =>
                    {
                        //Start loading
                        confirmationPopup.StartLoading();

                        // This runs after TransferAction has returned, so OnProgress no longer
                        // blocks other taps while this request is in flight.
                        var resultTransfer = await AccountService.RequestOtpTransferPulsa(DestinationPhoneNumber, int.Parse(NominalTransfer));
                        if (resultTransfer != null)
                        {
                            if (resultTransfer.Status)
                            {
                                VisibleEntryOTP = true;
                                await PopupNavigation.Instance.RemovePageAsync(confirmationPopup);
                                await PopupNavigation.Instance.PushAsync(new MessagePopup(resultTransfer.Message, TextResources.Confirmation));
                            }
                            else
                            {
                                await PopupNavigation.Instance.PushAsync(new MessagePopup(resultTransfer.Message, TextResources.TransferFailed));
                            }
                            //Stop loading
                            confirmationPopup.StopLoading();
                        }
                        else
                        {
                            await PopupNavigation.Instance.PushAsync(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
                            confirmationPopup.StopLoading();
                        }
                    };
                    confirmationPopup.NOAction = () =>
                    {
                        // No closes every popup on the stack, not just the confirmation.
                        PopupNavigation.Instance.PopAllAsync();
                    };
                    PopupNavigation.Instance.PushAsync(confirmationPopup);
                }
            }
            catch (System.Exception ex)
            {
                ex.Console();
            }
            finally
            {
                OnProgress = false;
            }

        }
    }
}
