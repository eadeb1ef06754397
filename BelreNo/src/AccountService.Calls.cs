/*
 * The rest of AccountService's server calls, as its callers name them: the low-end ("lite") check
 * after a login, a number's active status before a payment, the Mabar banner and quota, and the
 * airtime transfer confirmed by an OTP.
 */
using System.Threading.Tasks;
using BelreNo.Helpers;
using BelreNo.Models;
using BelreNo.Services.API.Account;

namespace BelreNo
{
    public partial class AccountService
    {
        public static Task<APIResponse> IsLite()
        {
            return POST<APIResponse>("login/is-lite", new
            {
                msisdn = App.Identity?.Msisdn,
                deviceID = App.Identity?.Imei,
                deviceModel = App.DeviceInfo?.Model,
                brand = App.NativeHelper.GetDeviceManufacturer,
                platform = App.DeviceInfo?.Version,
                language = (int)App.Identity?.Language
            });
        }

        public static Task<CheckMSISDNResponse> CekMSISDNActiveStatus(string productId)
        {
            Settings.APISecure = "1";

            return POST<CheckMSISDNResponse>("product/check-msisdn-status", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                productId,
                language = (int)App.Identity?.Language
            });
        }

        public static Task<MabarBannerResponse> GetMaBarBanner()
        {
            Settings.APISecure = "1";

            return POST<MabarBannerResponse>("mabar/banner", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language
            });
        }

        public static Task<APIResponse> RedeemMaBarKuota(string targetMsisdn)
        {
            Settings.APISecure = "1";

            return POST<APIResponse>("mabar/redeem", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                targetmsisdn = targetMsisdn,
                language = (int)App.Identity?.Language
            });
        }

        public static Task<NewTransferPulsaModel> NewTransferPulsaInfo()
        {
            Settings.APISecure = "1";

            return POST<NewTransferPulsaModel>("product/transfer-pulsa/new-info", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language
            });
        }

        public static Task<APIResponse> RequestOtpTransferPulsa(string targetMsisdn, int amount)
        {
            Settings.APISecure = "1";

            return POST<APIResponse>("product/transfer-pulsa/request-otp", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                targetmsisdn = targetMsisdn,
                amount,
                language = (int)App.Identity?.Language
            });
        }

        public static Task<APIResponse> TransferPulsaWithOtp(string targetMsisdn, int amount, string otp)
        {
            Settings.APISecure = "1";

            return POST<APIResponse>("product/transfer-pulsa-with-otp", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                targetmsisdn = targetMsisdn,
                amount,
                otp,
                language = (int)App.Identity?.Language
            });
        }
    }
}
