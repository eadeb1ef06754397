/*
 * Exposes an InvoiceSummary's invoice number, end period and total due as read-through properties
 * for binding. PaymentStatus is kept separately, because the summary model does not supply it.
 */
using BelreNo.Localization;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.ViewModels
{
    public class InvoiceSummaryViewModel : BaseViewModel
    {
        public InvoiceSummary _invoiceSummaryModel { get; set; }
        public InvoiceSummaryViewModel(InvoiceSummary invoiceSummaryModel)
        {
            _invoiceSummaryModel = invoiceSummaryModel;
        }
        public string InvoiceNumber => _invoiceSummaryModel.InvoiceNumber;
        /// <summary>
        /// A plain settable value with no link to the wrapped model.
        /// </summary>
        public string PaymentStatus { get; set; }
        public string Endperiod => _invoiceSummaryModel.EndPeriod;
        public string Totaldue => _invoiceSummaryModel.TotalDue;
        /// <summary>
        /// The getter builds a new Command on each read, so bindings receive a fresh instance each
        /// time.
        /// </summary>
        public ICommand DetailCommand => new Command(DetailAction);
        private void DetailAction(object obj)
        {

        }
    }

}
