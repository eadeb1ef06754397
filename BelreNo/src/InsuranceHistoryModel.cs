/*
 * Extends an insurance history record with button commands and enable flags for the UI. SetData
 * fills the inherited record fields from another instance and leaves the commands and flags for
 * the caller to assign.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class InsuranceHistoryModel : InsuranceHistoryData
    {
        /// <summary>
        /// These stay null until the caller assigns them, because SetData does not touch them.
        /// </summary>
        public Command ButtonDownloadCommand { get; set; }
        public Command ButtonClaimCommand { get; set; }
        public Command ButtonDetailCommand { get; set; }

        /// <summary>
        /// Plain auto-properties, so changing them later raises no change notification from this
        /// class.
        /// </summary>
        public bool IsButtonDownloadEnable { get; set; }
        public bool IsButtonClaimEnable { get; set; }
        public bool IsButtonDetailEnable { get; set; }

        /// <summary>
        /// Copies the listed fields one by one from data onto this object. A null data throws
        /// NullReferenceException on the first read.
        /// </summary>
        public void SetData(InsuranceHistoryData data)
        {
            ApplicationNo = data.ApplicationNo;
            ClaimUrl = data.ClaimUrl;
            Code = data.Code;
            Details = data.Details;
            DocumentUrl = data.DocumentUrl;
            GeneralTnc = data.GeneralTnc;
            Partner = data.Partner;
            Period = data.Period;
            Price = data.Price;
            ProductName = data.ProductName;
            ProductPurchaseDate = data.ProductPurchaseDate;
            ProductType = data.ProductType;
            Status = data.Status;
            TransactionDate = data.TransactionDate;
            TxnId = data.TxnId;
            PartnerLogo = data.PartnerLogo;
        }
    }
}
