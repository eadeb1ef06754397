/*
 * Declares three nested property bags on the review page, one per application kind. Each holds
 * logo, partner, contact, TnC and Harga values plus its own kind-specific fields. They carry no
 * logic, validation or shared state, so whatever code fills and reads them decides every value.
 */
using BelreNo.Controls;
using BelreNo.Helpers;
using BelreNo.Pages.BasePages;
using Plugin.Connectivity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    public partial class InsuranceApplicationReview : NewBasePage
    {
        /// <summary>
        /// Unlike the other two classes, this one spells the name property FullName rather than
        /// Fullname, so any binding by property name must use each spelling as it stands.
        /// </summary>
        public class InsuranceApplicationReviewMotorData
        {
            public string ImageLogo { get; set; }
            public string PartnerName { get; set; }
            public string PartnerDescription { get; set; }
            public string FullName { get; set; }
            /// <summary>
            /// DOB is a non-nullable DateTime, so an unset value reads as DateTime.MinValue rather
            /// than null.
            /// </summary>
            public DateTime DOB { get; set; }
            public string Email { get; set; }
            public string MobileNo { get; set; }
            public string FrameNo { get; set; }
            public string Brand { get; set; }
            public string BrandType { get; set; }
            /// <summary>
            /// YearAssembly is a string, so no numeric range or format is enforced here.
            /// </summary>
            public string YearAssembly { get; set; }
            public string TnC { get; set; }
            public string Harga { get; set; }
        }

        public class InsuranceApplicationReviewLifeData
        {
            public string ImageLogo { get; set; }
            public string PartnerName { get; set; }
            public string PartnerDescription { get; set; }
            public string Fullname { get; set; }
            public DateTime DOB { get; set; }
            public string Email { get; set; }
            public string MobileNo { get; set; }
            public string IdNumber { get; set; }
            public string TnC { get; set; }
            public string Harga { get; set; }
        }

        public class InsuranceApplicationReviewGadgetData
        {
            public string ImageLogo { get; set; }
            public string PartnerName { get; set; }
            public string PartnerDescription { get; set; }
            public string Fullname { get; set; }
            public string IdNumber { get; set; }
            public string MobileNo { get; set; }
            public string Email { get; set; }
            public string InvoiceNo { get; set; }
            public string Brand { get; set; }
            public string BrandType { get; set; }
            /// <summary>
            /// BuyDate, like DOB, defaults to DateTime.MinValue when never assigned.
            /// </summary>
            public DateTime BuyDate { get; set; }
            public string TnC { get; set; }
            public string Harga { get; set; }
        }
    }
}
