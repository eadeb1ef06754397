/*
 * Groups transaction view models under a title as one list section. It copies the given list into
 * an ObservableCollection and wraps the given action as the section's command.
 */
using BelreNo.Localization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace BelreNo.ViewModels
{
    public class InvoiceTransactionViewModel
    {
        /// <summary>
        /// These flags are not set here and keep their default false until a caller sets them.
        /// </summary>
        public bool IsDetailVisible { get; set; }
        public bool IsDetailEmpty { get; set; }
        public string Title { get; set; }
        public ObservableCollection<InvoiceTransactionDataViewModel> Data { get; set; }
        public ICommand Command { get; set; }
        public InvoiceTransactionViewModel(string title, List<InvoiceTransactionDataViewModel> invoice, System.Action action)
        {
            Title = title;
            // Copies the elements, so later changes to the caller's list are not reflected in this
            // collection.
            Data = new ObservableCollection<InvoiceTransactionDataViewModel>(invoice);
            Command = new Xamarin.Forms.Command(action);
        }
    }
}
