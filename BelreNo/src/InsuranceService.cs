/*
 * Builds each insurance API call from the signed-in App.Identity and APIService.CallPlan, and
 * returns the GET or POST task from APIService without awaiting it. Lookups for home, products,
 * gadgets, vehicles and help use GET with their values in the query string. History, form and
 * create POST an anonymous object as the body. Every method except GetInsuranceHome derives
 * languageId the same way.
 */
using System.Threading.Tasks;

namespace BelreNo
{
    public class InsuranceService : APIService
    {
        /// <summary>
        /// Sends only the path, with no identity, language or query values.
        /// </summary>
        public static Task<InsuranceHomeResponse> GetInsuranceHome()
        {
            return GET<InsuranceHomeResponse>($"insurance/home", true);
        }


        // gadget,life,motor
        public static Task<InsuranceProductResponse> GetInsuranceProducts(InsuranceProductType productType)
        {
            // Starts at motor, so a value that matches none of the checks below still sends motor.
            // An enum value whose integer is 0 sends gadget, and Life sends life.
            string strProdType = "motor";
			if ((int)productType == 0)
				strProdType = "gadget";
			
			if (productType == InsuranceProductType.Life)
				strProdType = "life";
			
			if (productType == InsuranceProductType.Motor)
				strProdType = "motor";

			// Indonesia gives 0 and every other language gives 1. A null App.Identity makes the
			// comparison false, so it also gives 1.
			int languageId = App.Identity?.Language == UserLanguage.Indonesia ? 0 : 1;


            // Values are interpolated without URL encoding, and nulls become empty strings.
            // Language is an enum here, so it is sent by name, whereas the POST methods cast it to
            // int.
            return GET<InsuranceProductResponse>(
                $"insurance/products?" +
                $"msisdn={(App.Identity?.Msisdn)}" +
                $"&imei={(App.Identity?.Imei)}" +
                $"&secretkey={(App.Identity?.SecretKey)}" +
                $"&language={(App.Identity?.Language)}" +
                $"&languageId={languageId}" +
                $"&subscriberType={(App.Identity?.SubscriberType)}" +
                $"&callPlan={(APIService.CallPlan)}" +
                $"&productType={strProdType}" +
                $"&isFull={1}", true);
        }


        public static Task<InsuranceHistoryResponse> GetInsuranceHistory()
        {
            int languageId = App.Identity?.Language == UserLanguage.Indonesia ? 0 : 1;
            // Sends the identity MSISDN twice, as msisdn and as insuranceMSISDN, and sends isFull
            // as a boolean rather than the 1 used by the GET calls.
            return POST<InsuranceHistoryResponse>(
                $"insurance/history", new
                {
				msisdn = App.Identity?.Msisdn,
				imei = App.Identity?.Imei,
				secretkey = App.Identity?.SecretKey,
				language = (int)App.Identity?.Language,
				languageId = languageId,
				subscriberType = App.Identity?.SubscriberType,
				callPlan = APIService.CallPlan,
				insuranceMSISDN = App.Identity?.Msisdn,
                    isFull = true
				});
        }


        public static Task<InsuranceFormResponse> GetInsuranceFormApplication(string par_productId, string par_productType, string par_partnerId)
        {
            int languageId = App.Identity?.Language == UserLanguage.Indonesia ? 0 : 1;

            // Partner, product id and product type are passed on as the caller gives them; the
            // rest matches the history body without insuranceMSISDN.
            return POST<InsuranceFormResponse>(
                $"insurance/form", new
                {
                    msisdn = App.Identity?.Msisdn,
					imei = App.Identity?.Imei,
					secretkey = App.Identity?.SecretKey,
					language = (int)App.Identity?.Language,
					languageId = languageId,
					partnerId = par_partnerId,
					subscriberType = App.Identity?.SubscriberType,
					callPlan = APIService.CallPlan,
					productId = par_productId,
					productType = par_productType,
					isFull = true
				});
        }


        public static Task<InsuranceGadgetBrandResponse> GetInsuranceGadgetBrand(string partnerId)
        {
			int languageId = App.Identity?.Language == UserLanguage.Indonesia ? 0 : 1;

			// Same query as GetInsuranceProducts, with partnerId in place of productType and the
			// secret key repeated as an Authorization parameter.
			return GET<InsuranceGadgetBrandResponse>(
                $"insurance/gadgets?" +
                $"msisdn={(App.Identity?.Msisdn)}" +
				$"&imei={(App.Identity?.Imei)}" +
				$"&secretkey={(App.Identity?.SecretKey)}" +
				$"&language={(App.Identity?.Language)}" +
				$"&languageId={languageId}" +
				$"&subscriberType={(App.Identity?.SubscriberType)}" +
				$"&callPlan={(APIService.CallPlan)}" +
                $"&partnerId={partnerId}" +
                $"&Authorization={(App.Identity?.SecretKey)}" +
                $"&isFull={1}", true);
        }


        public static Task<InsuranceVehicleBrandResponse> GetInsuranceVehicleBrand(string partnerId)
        {
            int languageId = App.Identity?.Language == UserLanguage.Indonesia ? 0 : 1;

            // Identical to the gadget query except for the insurance/vehicle path and the response
            // type.
            return GET<InsuranceVehicleBrandResponse>(
                $"insurance/vehicle?" +
                $"msisdn={(App.Identity?.Msisdn)}" +
				$"&imei={(App.Identity?.Imei)}" +
				$"&secretkey={(App.Identity?.SecretKey)}" +
				$"&language={(App.Identity?.Language)}" +
				$"&languageId={languageId}" +
				$"&subscriberType={(App.Identity?.SubscriberType)}" +
				$"&callPlan={(APIService.CallPlan)}" +
                $"&partnerId={partnerId}"+
                $"&Authorization={(App.Identity?.SecretKey)}" +
                $"&isFull={1}", true);
        }


        public static Task<InsuranceHelpResponse> GetInsuranceHelpData()
        {
            int languageId = App.Identity?.Language == UserLanguage.Indonesia ? 0 : 1;

            // Same query as the gadget call, minus partnerId.
            return GET<InsuranceHelpResponse>(
                $"insurance/help?" +
				$"msisdn={(App.Identity?.Msisdn)}" +
				$"&imei={(App.Identity?.Imei)}" +
				$"&secretkey={(App.Identity?.SecretKey)}" +
				$"&language={(App.Identity?.Language)}" +
				$"&languageId={languageId}" +
				$"&subscriberType={(App.Identity?.SubscriberType)}" +
				$"&callPlan={(APIService.CallPlan)}" +
                $"&Authorization={(App.Identity?.SecretKey)}" +
                $"&isFull={1}", true);
        }


        public static Task<InsuranceCreateResponse> CreateInsurance(InsuranceCreateRequest request)
        {
            int languageId = App.Identity?.Language == UserLanguage.Indonesia ? 0 : 1;

            // Identity fields come from App.Identity, not from the BaseRequest fields of request;
            // only ProductType is taken from those. languageId is sent as a string here, unlike
            // the int in the history and form bodies. Every gadget, life and motor field is copied
            // across whatever InsuranceType holds.
            return POST<InsuranceCreateResponse>(
                $"insurance/create", new
				{
					msisdn = App.Identity?.Msisdn,
					imei = App.Identity?.Imei,
					secretkey = App.Identity?.SecretKey,
					language = (int)App.Identity?.Language,
					languageId = languageId.ToString(),
					subscriberType = App.Identity?.SubscriberType,
					callPlan = APIService.CallPlan,
					productId = request.ProductId,
					productType = request.ProductType,
					address = request.Address,
					dob = request.DOB,
					emailId = request.EmailId,
					gadgetBrand = request.GadgetBrand,
					gadgetColor = request.GadgetColor,
					gadgetImei = request.GadgetImei,
					gadgetModel = request.GadgetModel,
					gadgetPremiumPeriod = request.GadgetPremiumPeriod,
					gadgetPurchaseInvoiceDate = request.GadgetPurchaseInvoiceDate,
					gadgetPurchaseInvoiceNo = request.GadgetPurchaseInvoiceNo,
					gadgetSumInsured = request.GadgetSumInsured,
					gender = request.Gender,
					inputMSISDN = request.InputMSISDN,
					insuranceType = request.InsuranceType,
					ktpId = request.KTPId,
					name = request.Name,
					partnerId = request.PartnerId,
					paymentCode = request.PaymentCode,
					phoneNo = request.PhoneNo,
					productKey = request.ProductKey,
					productName = request.ProductName,
					vehicleChasisNo = request.VehicleChasisNo,
					vehicleType = request.VehicleType,
					vehicleYear = request.VehicleYear,
					vehicleMaker = request.VehicleMaker,
					isFull = true
				});
        }


	}
}
