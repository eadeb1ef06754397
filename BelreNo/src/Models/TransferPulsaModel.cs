/*
 * Holds one pulsa transfer record as strings; TransferPulsaText adds a read-only label that is
 * read from TextResources.TransferAgain on every get rather than stored.
 */
using BelreNo.Localization;

namespace BelreNo.Models
{
    public class TransferPulsaModel
    {
        public string dateReg
        {
            get;
            set;
        }
        public string msisdnTarget
        {
            get;
            set;
        }
        public string amount
        {
            get;
            set;
        }
        public string TransferPulsaText
        {
            get
            {
                return TextResources.TransferAgain;
            }
        }
    }
}
