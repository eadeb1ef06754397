/*
 * Runs the leave-message form. It collects the name, service type, reply channel with its email or
 * phone, and a message title and body. Submit validates the fields and shows a loading popup. It
 * then calls IPCCProvider's Connect, LeaveMessage and Disconnect in that order, removes the popup,
 * and shows a success or failure dialog. OnProgress blocks a second submit while one is running.
 * The reply index decides which contact field is shown and which contact value is sent.
 */
using BelreNo.Localization;
using BelreNo.Services;
using BelreNo.Utils.Helpers;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages.CustomerServices
{
    public class SydaRexLeaveMessagePageViewModel : NewBaseViewModel
    {
        public string NameText
        {
            get => _nameText;
            set => SetProperty(ref _nameText, value);
        }
        string _nameText;

        /// <summary>
        /// Prefilled from the identity's MSISDN when the view model is created.
        /// </summary>
        string _phoneNumberText = App.Identity.Msisdn;

        public string PhoneNumberText
        {
            get => _phoneNumberText;
            set => SetProperty(ref _phoneNumberText, value);
        }

        public string EmailText
        {
            get => _emailText;
            set => SetProperty(ref _emailText, value);
        }
        string _emailText;

        /// <summary>
        /// The initial reply index is assigned to the field directly, so the setter never runs for
        /// it. EmailVisible and PhoneVisible therefore both start false and only change once the
        /// index is set.
        /// </summary>
        public bool EmailVisible
        {
            get => _emailVisible;
            set => SetProperty(ref _emailVisible, value);
        }
        bool _emailVisible;
        public bool PhoneVisible
        {
            get => _phoneVisible;
            set => SetProperty(ref _phoneVisible, value);
        }
        bool _phoneVisible;

        public List<string> ListServiceType => new List<string>() { TextResources.Complaint, TextResources.Inquiry };
        int _selectedIndexServices = -1;
        public int SelectedIndexServices
        {
            get => _selectedIndexServices;
            set => SetProperty(ref _selectedIndexServices, value);
        }

        public List<string> ListReplyType => new List<string>() { TextResources.Email, TextResources.Phone };
        /// <summary>
        /// Starts at 1, which is Phone in ListReplyType.
        /// </summary>
        int _selectedIndexReply = 1;
        public int SelectedIndexReply
        {
            get => _selectedIndexReply;
            set
            {
                // Index 0 shows the email field. Every other value, including -1, shows the phone
                // field.
                if (value == 0)
                {
                    EmailVisible = true;
                    PhoneVisible = false;
                }
                else
                {
                    EmailVisible = false;
                    PhoneVisible = true;
                }
                SetProperty(ref _selectedIndexReply, value);
            }
        }

        public string MessageTitleText
        {
            get => _messageTitleText;
            set => SetProperty(ref _messageTitleText, value);
        }
        string _messageTitleText;

        public string MessageBodyText
        {
            get => _messageBodyText;
            set => SetProperty(ref _messageBodyText, value);
        }
        string _messageBodyText;

        public ICommand SubmitCommand => new Command(SubmitAction);

        async void SubmitAction(object obj)
        {
            // Ignores taps while a submission is already in progress.
            if (OnProgress)
                return;
            OnProgress = true;
            // Email is required only when the reply channel is 0, and the phone number only when
            // it is 1. On any failure the flag is reset, so the user can correct the input and
            // submit again.
            if (StringHelpers.IsEmpty(NameText) || SelectedIndexServices == -1 || SelectedIndexReply == -1 || 
                (StringHelpers.IsEmpty(EmailText) && SelectedIndexReply == 0) || (StringHelpers.IsEmpty(PhoneNumberText) && SelectedIndexReply == 1) || StringHelpers.IsEmpty(MessageTitleText) || StringHelpers.IsEmpty(MessageBodyText))
            {
                MessageHelper.SendToast(TextResources.PleaseInputAllRequiredField);
                OnProgress = false;
            }
            else
            {
                MessageHelper.Console($"Phone number : {PhoneNumberText}\nName : {NameText}\nEmail : {EmailText}\nServices Type : {ListServiceType[SelectedIndexServices]}\nReply Type : {ListReplyType[SelectedIndexReply]}\nMessage Title : {MessageTitleText}\nMessage Body : {MessageBodyText}");
                var loadingPopup = new LoadingMessagePopup(Localization.TextResources.PleaseBePatient);
                await NavigationService.PushPopup(loadingPopup);
                // The session id is stored only on a successful connect. LeaveMessage is called
                // even when the connect fails or returns null.
                var responseConnect = await IPCCProvider.Connect(NameText, SelectedIndexReply == 0 ? EmailText : PhoneNumberText, ListServiceType[SelectedIndexServices]);
                if (responseConnect != null && responseConnect.ResultCodeEnum == IPCCResultCode.Success) IPCCProvider.SESSION_ID = responseConnect.SessionId;
                // The indexes are sent 1-based. Complaint becomes 1 and Inquiry 2; Email becomes 1
                // and Phone 2.
                var result = await IPCCProvider.LeaveMessage(MessageTitleText, MessageBodyText, NameText,
                    SelectedIndexReply == 0 ? EmailText : PhoneNumberText, SelectedIndexServices + 1, SelectedIndexReply + 1);
                // Disconnect runs after every attempt, whatever LeaveMessage returned, and before
                // the loading popup is removed.
                await IPCCProvider.Disconnect(NameText, "");
                await NavigationService.RemovePopupPage(loadingPopup);
                // A null result counts as a failure, because the null-conditional comparison is
                // then false.
                if (result?.ResultCodeEnum == IPCCResultCode.Success)
                {
                    // Closing the success dialog pops this page.
                    await ViewHelpers.ShowDialog(NavigationService.MainMasterDetail.Detail, TextResources.WeHaveReceiveYourMessage, async () =>
                    {
                        NavigationService.PopPage();
                    });
                }
                else await ViewHelpers.ShowDialog(NavigationService.MainMasterDetail.Detail, TextResources.CannotSendMessage);
                // The flag is cleared only after the dialog call has finished.
                OnProgress = false;
            }
        }
    }
}
