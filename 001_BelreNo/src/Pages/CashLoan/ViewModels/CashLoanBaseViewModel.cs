/*
 * Keeps the screen state shared by the cash loan steps. Loading and message are kept mutually
 * exclusive, so each helper sets both flags together. A message can carry an action, which the
 * bound AdditionalCommand runs when invoked.
 */
using System;
using System.Windows.Input;

using BelreNo.ViewModels;

using Xamarin.Forms;

namespace BelreNo.Pages.CashLoan.ViewModels
{
    public class CashLoanBaseViewModel : NewBaseViewModel
    {
        /// <summary>
        /// Only ShowMessage sets this, and each new message replaces it, or clears it to null when
        /// no action is passed.
        /// </summary>
        Action _additionalAction;
        bool _isMessage;
        bool _isLoading;
        string _message;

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

        /// <summary>
        /// Wraps AdditionalAction, so invoking it runs the action stored by the latest ShowMessage,
        /// or does nothing when none is stored.
        /// </summary>
        public ICommand AdditionalCommand => new Command(AdditionalAction);

        public CashLoanBaseViewModel()
        {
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
            _additionalAction = action;
        }

        void AdditionalAction(object obj) 
        {
            _additionalAction?.Invoke();
        }
    }
}
