/*
 * Models the purchase history reply. Data lists one entry per record, with status, price, period,
 * partner, transaction and document or claim links, and each entry holds detail blocks whose
 * claim, service and terms lines are plain string lists. Each list is created in a constructor, so
 * new objects start with empty lists rather than null ones.
 */
using System.Collections.Generic;
using BelreNo.Utils.Helpers;

namespace BelreNo
{
    public class InsuranceHistoryResponse : APIResponse
	{
        public InsuranceHistoryResponse()
        {
            Data = new List<InsuranceHistoryData>();
        }

        public string Code { get; set; }
        /// <summary>
        /// Data is a public field, not a property, but the constructor still starts it as an empty
        /// list.
        /// </summary>
        public List<InsuranceHistoryData> Data;

    }

    public class InsuranceHistoryData
    {
        public string ApplicationNo { get; set; }
        public string ClaimUrl { get; set; }
        public string Code { get; set; }
        public List<InsuranceHistoryDetail> Details { get; set; }
        public string DocumentUrl { get; set; }
        public string GeneralTnc { get; set; }
        public string Partner { get; set; }
        public string Period { get; set; }
        public string Price { get; set; }
        public string ProductName { get; set; }
        public string ProductPurchaseDate { get; set; }
        public string ProductType { get; set; }
        public string Status { get; set; }
        public string TransactionDate { get; set; }
        public string TxnId { get; set; }
        public string PartnerLogo { get; set; }


        public InsuranceHistoryData()
        {
            Details = new List<InsuranceHistoryDetail>();
        }
    }

    public class InsuranceHistoryDetail
    {
        public List<string> Claim { get; set; }
        public List<string> Services { get; set; }
        public List<string> Tnc { get; set; }


        public InsuranceHistoryDetail()
        {
            Claim = new List<string>();
            this.Services = new List<string>();
            Tnc = new List<string>();
        }
    }
}
