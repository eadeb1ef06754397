/*
 * Models the product list reply for one product type. Each InsuranceProductData describes one
 * product: its partner, premium, banner, detail blocks of claim, service and terms lines, a
 * payment method list and a PaymentMatrix of strings. Every list at every level is created in a
 * constructor, so fresh objects hold empty lists rather than null ones.
 */
using System.Collections.Generic;
using BelreNo.Utils.Helpers;

namespace BelreNo
{
	public class InsuranceProductResponse : APIResponse
    {
        public InsuranceProductResponse()
        {
            Data = new List<InsuranceProductData>();
        }

        public string Code { get; set; }
        public List<InsuranceProductData> Data { get; set; }

    }

    public class InsuranceProductData
    {
        public string BannerUrl { get; set; }
        public List<InsuranceProductDetailData> Details { get; set; }
        public string PartnerContact { get; set; }
        public string PartnerEmailId { get; set; }
        public string PartnerId { get; set; }
        public string PartnerName { get; set; }
        public List<InsuranceProductPaymentData> PaymentList { get; set; }
        /// <summary>
        /// PremiumAmount stays text, so any arithmetic or sorting on it needs parsing first.
        /// </summary>
        public string PremiumAmount { get; set; }
        public string ProductDesc { get; set; }
        public string ProductId { get; set; }
        public string PartnerLogo { get; set; }
        public string ProductName { get; set; }
        public string ProductType { get; set; }
        public List<string> PaymentMatrix { get; set; }


        public InsuranceProductData()
        {
            Details = new List<InsuranceProductDetailData>();
            PaymentList = new List<InsuranceProductPaymentData>();
            PaymentMatrix = new List<string>();
        }
    }

    public class InsuranceProductDetailData
    {
        public List<string> Claim { get; set; }
        public List<string> Services { get; set; }
        public List<string> Tnc { get; set; }
        /// <summary>
        /// GTnC is a fourth string list that the history detail model does not have.
        /// </summary>
        public List<string> GTnC { get; set; }


        public InsuranceProductDetailData()
        {
            Claim = new List<string>();
            this.Services = new List<string>();
            Tnc = new List<string>();
            GTnC = new List<string>();
        }
    }

    public class InsuranceProductPaymentData
    {
        public string MethodCode { get; set; }
        public string MethodName { get; set; }
        /// <summary>
        /// Rest is text here, while InsuranceCreateData has a bool named rest.
        /// </summary>
        public string Rest { get; set; }
    }
}
