/*
 * Static helpers call payment endpoints through the base class's GET and POST methods and return
 * tasks of typed responses. The details query is built from the product, the price of the chosen
 * vendor's plan, and the app's identity and device values. The fintech loader call sends identity
 * credentials together with product and postpaid data. PaymentMethodResponse carries a method code
 * and name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Models.Payment;
using BelreNo.Payment;

namespace BelreNo
{
    public class PaymentService : APIService
    {
        public static Task<List<PaymentMethodResponse>> GetPaymentMethods()
        {
            return GET<List<PaymentMethodResponse>>("profile/postpaid/payment-method", true, false);
        }

        public static Task<PaymentMethodDetailResponseModel> GetPaymentMethodDetails(Product product, string paymentMethod, string vendorId, string planName)
        {
            // Takes the first vendor whose id matches, then that vendor's first price entry with
            // the matching plan name. For example, vendor "V1" with plan "Monthly" gives that
            // entry's price; any missing link yields null, and AMOUNT is then sent empty.
            var price = product?.VendorList?.FirstOrDefault(v => v.VendorId == vendorId)?.PriceList?.FirstOrDefault(p => p.PlanName == planName)?.Price;

            // Free-text names are URI-escaped, while ids, codes and the device model are appended
            // as they are. A new GUID gives each call its own merchant transaction id.
            return GET<PaymentMethodDetailResponseModel>("payment-gateway/product?" +
                "PRODUCTNAME=" + Uri.EscapeDataString(product?.ProductName ?? "") +
                "&AMOUNT=" + price +
                "&TRANSIDMERCHANT=" + Guid.NewGuid() +
                "&NAME=you&EMAIL=you@mail.com" +
                "&MSISDN=" + App.Identity?.Msisdn +
                "&PRODUCTID=" + product?.ProductId +
                "&PAYMENTMETHODCODE=" + paymentMethod +
                "&SUBCATEGORY=" + Uri.EscapeDataString(product?.SubCategoryName ?? "") +
                "&CATEGORY=" + Uri.EscapeDataString(product?.CategoryName ?? "") +
                "&SERVICEPLAN=" + Uri.EscapeDataString(planName ?? "") +
                "&VENDORID=" + vendorId +
                "&DEVICE=" + App.DeviceInfo?.Model +
                "&LANGUAGE=" + (int)App.Identity?.Language);
        }

        public static Task<PaymentMethodDetailResponseModel> GetInsurancePaymentMethodDetails(string insuranceUrl)
        {
            // The caller's URL is used unchanged, with GET's default flags.
            return GET<PaymentMethodDetailResponseModel>(insuranceUrl);
        }

        public static Task<GoPayResponse> PaymentGatewayFintech(string paymentMethodCode, string planName, string vendorId, Product product, PaymentDetailRequest paymentDetail)
        {
            // This shared setting is changed before the POST is sent, and nothing here resets it
            // afterwards.
            Helpers.Settings.APISecure = "1";

            return POST<GoPayResponse>("payment-gateway/rest/loader", new
            {
                Msisdn = App.Identity?.Msisdn,
                SecretKey = App.Identity?.SecretKey,
                Imei = App.Identity?.Imei,
                SubscriberType = App.Identity?.SubscriberType,
                ProductId = product?.ProductId,
                CategoryName = product?.CategoryName,
                SubcategoryName = product?.SubCategoryName,
                PaymentMethodCode = paymentMethodCode,
                PlanName = planName,
                VendorId = vendorId,
                PostpaidInfo = paymentDetail
            });
        }
    }

    public class PaymentMethodResponse : APIResponse
    {
        public string MethodCode
        {
            set;
            get;
        }

        public string MethodName
        {
            set;
            get;
        }
    }
}
