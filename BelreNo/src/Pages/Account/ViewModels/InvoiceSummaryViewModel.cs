/*
 * Wraps one InvoiceSummary for display. InvoiceNumber, Endperiod and Totaldue are read from the
 * wrapped model on every get. PaymentStatus and ColorStatus are plain values the caller sets and
 * do not raise change notifications.
 */
using BelreNo.Models.Account.BillPayment;
using BelreNo.Utils;
using BelreNo.Utils.ViewModels;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.Pages.Account.ViewModels
{
    public class InvoiceSummaryViewModel : BaseViewModel
    {
        /// <summary>
        /// Must be non-null before InvoiceNumber, Endperiod or Totaldue is read, because those
        /// getters use it without a null check.
        /// </summary>
        public InvoiceSummary _invoiceSummaryModel { get; set; }

        public string InvoiceNumber
        {
            get
            {
                return _invoiceSummaryModel.InvoiceNumber;
            }
        }

        public string PaymentStatus { get; set; }

        public string Endperiod
        {
            get
            {
                return _invoiceSummaryModel.EndPeriod;
            }
        }

        public string Totaldue
        {
            get
            {
                return _invoiceSummaryModel.TotalDue;
            }
        }

        public Color ColorStatus { get; set; }
        /// <summary>
        /// Each read builds a new Command, so two reads of this property return two different
        /// instances.
        /// </summary>
        public ICommand DetailCommand
        {
            get
            {
                return new Command(DetailAction);
            }
        }

        public InvoiceSummaryViewModel(InvoiceSummary invoiceSummaryModel)
        {
            _invoiceSummaryModel = invoiceSummaryModel;


        }

        void DetailAction(object obj)
        {

        }
    }
}
