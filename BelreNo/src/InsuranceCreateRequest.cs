/*
 * Carries every field the insurance create call can send, grouped by product kind: common payment
 * and contact fields, then gadget fields, then life and motor fields, then motor-only vehicle
 * fields. All values are strings and nothing is checked here. CreateInsurance copies each one into
 * its request body under a camel-case name.
 */
namespace BelreNo
{
	public class InsuranceCreateRequest : BaseRequest
	{
        public InsuranceCreateRequest()
		{
		}

        public string EmailId { get; set; }
        /// <summary>
        /// InputMSISDN and PhoneNo are sent as inputMSISDN and phoneNo, separate from the msisdn
        /// that CreateInsurance takes from App.Identity.
        /// </summary>
        public string InputMSISDN { get; set; }
        public string InsuranceType { get; set; }
        public string PaymentCode { get; set; }
        public string PhoneNo { get; set; }
        public string ProductId { get; set; }
        public string ProductKey { get; set; }
        public string ProductName { get; set; }

        // GADGET
        public string GadgetBrand { get; set; }
        public string GadgetColor { get; set; }
        public string GadgetImei { get; set; }
        public string GadgetModel { get; set; }
        public string GadgetPremiumPeriod { get; set; }
        public string GadgetPurchaseInvoiceDate { get; set; }
        public string GadgetPurchaseInvoiceNo { get; set; }
        public string GadgetSumInsured { get; set; }

        // LIFE & MOTOR
        public string Address { get; set; }
        public string DOB { get; set; }
        public string Gender { get; set; }
        public string KTPId { get; set; }
        public string Name { get; set; }
        public string PartnerId { get; set; }

        // MOTOR
        public string VehicleChasisNo { get; set; }
        public string VehicleType { get; set; }
        public string VehicleYear { get; set; }
        public string VehicleMaker { get; set; }
    }
}
