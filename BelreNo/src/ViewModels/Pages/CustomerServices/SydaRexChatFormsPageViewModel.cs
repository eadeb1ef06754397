/*
 * Collects a name, phone number and service type for starting a chat. Submit checks that all three
 * are filled in. It then logs the values and opens the chat room page without handing the values
 * to it.
 */
using System.Collections.Generic;
using BelreNo.Utils.Helpers;
using System;
using Xamarin.Forms;
using System.Windows.Input;
using BelreNo.Pages.CustomerServices;
using BelreNo.Localization;

namespace BelreNo.ViewModels.Pages.CustomerServices
{
    public class SydaRexChatFormsPageViewModel : NewBaseViewModel
    {
        public string PhoneNumberText
        {
            get => _phoneNumberText;
            set => SetProperty(ref _phoneNumberText, value);
        }
        /// <summary>
        /// The initializer reads App.Identity.Msisdn when the view model is created, so a null
        /// App.Identity throws during construction.
        /// </summary>
        string _phoneNumberText = App.Identity.Msisdn;

        string _nameText;
        public string NameText
        {
            get => _nameText;
            set => SetProperty(ref _nameText, value);
        }

        public List<string> ListServiceType => new List<string>() { TextResources.Complaint, TextResources.Inquiry };
        /// <summary>
        /// -1 means no service type is selected. Otherwise it indexes ListServiceType: 0 is
        /// Complaint and 1 is Inquiry.
        /// </summary>
        int _selectedIndexServices = -1;
        public int SelectedIndexServices
        {
            get => _selectedIndexServices;
            set => SetProperty(ref _selectedIndexServices, value);
        }
        public ICommand SubmitCommand => new Command(SubmitAction);

        void SubmitAction(object obj)
        {
            // If any field is empty, a toast is shown and nothing else happens.
            if (StringHelpers.IsEmpty(NameText) || SelectedIndexServices == -1 || StringHelpers.IsEmpty(PhoneNumberText))
            {
                MessageHelper.SendToast(TextResources.PleaseInputAllRequiredField);
            }
            else
            {
                MessageHelper.Console($"Phone number : {PhoneNumberText}\nName : {NameText}\nServices Type : {ListServiceType[SelectedIndexServices]}");
                NavigationService.PushPage(new SydaRexChatRoom());
            }
        }

    }
}
