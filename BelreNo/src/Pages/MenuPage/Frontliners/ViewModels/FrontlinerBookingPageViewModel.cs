/*
 * Collects up to nine phone numbers and a QR code for a booking and submits them through
 * FrontlinerService.AddBookingList. Each number lives in a PhoneNumberModel whose PhoneNumber
 * setter raises OnTextChange, which the page view model uses to enable or disable the add button.
 * Submitting checks the QR code length, checks every number, drops a trailing empty field, and
 * sends only when all remaining numbers pass. On success the result message is stored and the page
 * is told to show it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BelreNo.Localization;
using BelreNo.Services.API.Frontliner;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo.Pages.MenuPage.Frontliners.ViewModels
{
    public class FrontlinerBookingPageViewModel : FrontlinerBaseViewModel
    {
        public ICommand AddCommand
        {
            get { return new Command(AddAction); }
        }

        public ICommand SubmitCommand
        {
            get { return new Command(SubmitAction); }
        }

        public ICommand BackCommand
        {
            get { return new Command(BackAction); }
        }

        public string Qrcode
        {
            get { return _qrcode; }
            set { SetProperty(ref _qrcode, value); }
        }

        public string SuccessMessage
        {
            get { return _successMessage; }
            set { SetProperty(ref _successMessage, value); }
        }

        public bool EnableAddButton
        {
            get { return _enableAddButton; }
            set { SetProperty(ref _enableAddButton, value); }
        }

        public ObservableCollection<PhoneNumberModel> PhoneNumbers
        {
            get { return _phoneNumbers; }
            set { SetProperty(ref _phoneNumbers, value); }
        }

        public bool ShowErrorMessage
        {
            get => showerrorMessage;
            set => SetProperty(ref showerrorMessage, value);
        }

        private FrontlinerBookingPage _view;
        private ObservableCollection<PhoneNumberModel> _phoneNumbers = new ObservableCollection<PhoneNumberModel>();
        private string _qrcode;
        private string _successMessage;
        private bool _enableAddButton;
        private bool showerrorMessage;

        public FrontlinerBookingPageViewModel(FrontlinerBookingPage view)
        {
            _view = view;
            
            // The page starts with one empty number field.
            AddField();
        }

        void AddField()
        {
            var model = new PhoneNumberModel();
            // Subscribing here is what lets typing in any field re-evaluate EnableAddButton.
            model.OnTextChange += PhoneNumberOnTextChange;
            PhoneNumbers.Add(model);
        }

        /// <summary>
        /// The result depends on the newly typed text being a phone number and on each model's
        /// IsNotPass, stopping at the first model whose IsNotPass is false; with an empty
        /// collection the flag is left unchanged.
        /// </summary>
        void PhoneNumberOnTextChange(object sender, TextChangedEventArgs e)
        {
            foreach (var phone in PhoneNumbers)
            {
                EnableAddButton = StringHelpers.IsPhoneNumber(e.NewTextValue) && phone.IsNotPass;
                if (!EnableAddButton) break;
            }
        }

        void BackAction(object obj)
        {
            NavigationService.PopPage();
        }

        void AddAction(object obj)
        {
            // Count is checked before adding, so the list tops out at nine fields; a tap with nine
            // fields already present sets ShowErrorMessage instead. The add button stays disabled
            // until the new field triggers a re-evaluation.
            if (PhoneNumbers.Count < 9)
            {
                EnableAddButton = false;
                AddField();
            }
            else ShowErrorMessage = true;
        }

        async void SubmitAction(object obj)
        {
            try
            {
                // A QR code shorter than six characters, such as "12345", is rejected before any
                // number is checked.
                if (string.IsNullOrEmpty(Qrcode) || Qrcode.Length < 6)
                {
                    ToastHelper.SendToast(TextResources.InvalidQrcode);
                    return;
                }

                for (int i = 0; i < PhoneNumbers.Count ; i++)
                {
                    PhoneNumbers[i].Check();
                    // Only the last field is removed, and only when it is empty and not the sole
                    // field; Check has already run on it, which no longer matters once it is gone.
                    if (i == (PhoneNumbers.Count - 1) && PhoneNumbers.Count > 1 && 
                        StringHelpers.IsEmpty(PhoneNumbers[i].PhoneNumber))
                        PhoneNumbers.RemoveAt(i);
                }

                // Fields that failed Check keep IsNotPass false, and nothing is sent.
                if (PhoneNumbers?.All(x => x.IsNotPass) != true)
                    return;
                
                StartLoading();
                
                var phoneNumbers = new List<string>();

                foreach (var field in PhoneNumbers)
                {
                    phoneNumbers.Add(field.PhoneNumber);
                }
                
                var result = await FrontlinerService.AddBookingList(phoneNumbers, Qrcode);
                if (result == null)
                {
                    ToastHelper.SendToast(TextResources.SorryTryAgain);
                }
                else if (result.Status)
                {
                    SuccessMessage = result.Message;
                    _view.ShowSuccessMessage();
                }
                else
                {
                    ToastHelper.SendToast(result.Message);
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
            finally
            {
                StopLoading();
            }
        }
    }

    public class PhoneNumberModel : BelreNo.ViewModels.NewBaseViewModel
    {
        public event EventHandler<TextChangedEventArgs> OnTextChange;
        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                SetProperty(ref _phoneNumber, value);
                OnTextChange.Invoke(this, new TextChangedEventArgs(_phoneNumber, value));
            }
        }

        public bool IsNotPass
        {
            get { return _isNotPass; }
            set { SetProperty(ref _isNotPass, value); }
        }

        /// <summary>
        /// IsNotPass is true only when the number passes both the phone-number format check and the
        /// second number check.
        /// </summary>
        public bool Check()
        {
            IsNotPass = StringHelpers.IsPhoneNumber(PhoneNumber) && StringHelpers.IsZenvezaNumberCheck(PhoneNumber);
            return IsNotPass;
        }

        private string _phoneNumber;
        private bool _isNotPass;
    }
}
