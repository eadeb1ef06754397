/*
 * Base view model for the frontliner pages that tracks a loading flag, a message flag and message
 * text, and holds one retry action. StartLoading, StopLoading and ShowMessage each set both flags,
 * so at most one of them is true afterward. ShowMessage also stores the action that
 * AdditionalCommand runs when tapped.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BelreNo.Pages.MenuPage.Frontliners.ViewModels
{
    public class FrontlinerBaseViewModel : BelreNo.ViewModels.NewBaseViewModel
    {
        public bool IsMessage
        {
            get => _isMessage;
            set => SetProperty(ref _isMessage, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        private Action _additionalAction;

        public ICommand AdditionalCommand
        {
            get { return new Command(AdditionalAction); }
        }

        internal void StartLoading()
        {
            IsMessage = false;
            IsLoading = true;
        }

        internal void StopLoading()
        {
            IsMessage = false;
            IsLoading = false;
        }

        internal void ShowMessage(string text, Action action = null)
        {
            IsLoading = false;
            IsMessage = true;
            Message = text;
            // Passing null here clears any earlier action, so the command then does nothing.
            _additionalAction = action;
        }

        void AdditionalAction(object obj)
        {
            _additionalAction?.Invoke();
        }

        private bool _isMessage;
        private bool _isLoading;
        private string _message;
    }
}
