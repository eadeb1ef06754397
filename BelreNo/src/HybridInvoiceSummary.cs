/*
 * Holds an invoice summary and its usage entries as plain data classes, keeping every date, amount
 * and status as a string with no parsing or checks.
 */
using System;
using System.Collections.Generic;

namespace BelreNo
{
    public class HybridInvoiceSummary
    {
        public string Id { get; set; }
        public string InvoiceDate { get; set; }
        public string InvoiceStatus { get; set; }
        public string AmountPaid { get; set; }
        public string OutstandingAmount { get; set; }
        public string CurrentDue { get; set; }
        public string PreviousDue { get; set; }
        public string DueDate { get; set; }
        /// <summary>
        /// Nothing initialises this list, so it stays null until a caller assigns one.
        /// </summary>
        public List<Usage> UsageList { get; set; }


    }
    public class Usage {
        public string Date { get; set; }
        public string Amount { get; set; }
        public string Type { get; set; }
    }
}
