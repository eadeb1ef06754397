/*
 * Keeps the screen state shared by the cash loan steps. Loading and message are kept mutually
 * exclusive, so each helper sets both flags together. A message can carry an action, which the
 * bound AdditionalCommand runs when invoked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// The form of a step: each entry or picker that carries a lookup code in its ClassId, with its value.
        /// </summary>
        internal static Dictionary<string, string> FormValues(Element view)
        {
            var values = new Dictionary<string, string>();
            foreach (var element in ((IElementController)view).LogicalChildren)
            {
                if (element is Entry entry && !string.IsNullOrEmpty(entry.ClassId))
                    values[entry.ClassId] = entry.Text;
                else if (element is Picker picker && !string.IsNullOrEmpty(picker.ClassId))
                    values[picker.ClassId] = picker.SelectedItem?.ToString();
                else
                    foreach (var child in FormValues(element))
                        values[child.Key] = child.Value;
            }
            return values;
        }
    }
}
