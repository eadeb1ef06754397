/*
 * Holds the current email for the edit screen and exposes two commands. One opens ConnectEmailPage
 * with the current Email, the other opens ChangeEmailPasswordPage.
 */
using BelreNo.Pages.Account.Popups;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using Rg.Plugins.Popup.Services;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.Pages.Account.ViewModels
{
    public class EditEmailViewModel : BaseViewModel
    {

        private string email;
        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }

        /// <summary>
        /// Each read returns a new Command around the action.
        /// </summary>
        public ICommand EditEmailCommand => new Command(EditEmailAction);

        public ICommand EditPasswordCommand => new Command(EditPasswordAction);

        public EditEmailViewModel()
        {

        }

        private void EditEmailAction(object obj)
        {
            // ConnectEmailPage receives the Email value current at the time of the tap.
            Utils.NavigationService.Push(new ConnectEmailPage(Email, false));
        }

        private void EditPasswordAction(object obj)
        {
            Utils.NavigationService.Push(new ChangeEmailPasswordPage());
        }
    }
}
