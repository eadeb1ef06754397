/*
 * Abstract holder of the device, subscriber and language details that request types share, with no
 * logic of its own. InsuranceService.CreateInsurance reads only ProductType from it and takes
 * identity values from App.Identity instead.
 */
namespace BelreNo
{
    public abstract class BaseRequest
    {
        public string ApnId { get; set; }
        public string AppVersion { get; set; }
        public string CallPlan { get; set; }
        public string DeviceManufacture { get; set; }
        public string DeviceMemory { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceOs { get; set; }
        public string GcmId { get; set; }
        public string Imei { get; set; }
        public string Language { get; set; }
        public string LanguageId { get; set; }
        public string MSISDN { get; set; }
        public string ProductType { get; set; }
        public string SecretKey { get; set; }
        public string SubscriberType { get; set; }
    }
}
