/*
 * Wraps billing and invoice endpoints as static async calls to the inherited Post. Simple reads
 * send only the stored secret key in a BaseRequest. The subscription, postpaid payment and
 * invoice-email calls instead build an anonymous object that also carries device and user values
 * from AppPreferences and App.NativeHelper. Every call awaits the secret key before the request is
 * sent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BelreNo.Models;
using BelreNo.Models.Account.BillPayment;
using BelreNo.Services.API.Requests;
using BelreNo.Services.API.Response;
using BelreNo.Utils;

namespace BelreNo.Services.API
{
    public class BillService : ApiService
    {
        /// <summary>
        /// isSubscribe is sent as an integer rather than a boolean, so true gives SubscriptionBill
        /// = 1 and false gives 0.
        /// </summary>
        public static async Task<BaseModel> BillSubscription(bool isSubscribe) => await Post<BaseModel>("hybrid/subscription", new
            {
                Imei = AppPreferences.GetMsisdn(),
                Manufacturer = App.NativeHelper.UniqueIdentifier,
                SecretKey = await AppPreferences.GetSecretKey(),
                UserLang = AppPreferences.GetLanguage(),
                CustomerType = AppPreferences.GetSubscriberType(),
                SubscriptionBill = isSubscribe ? 1 : 0
            });

        public static async Task<Models.Account.BillPayment.Bill> PostpaidInfo() => await Post<Models.Account.BillPayment.Bill>("profile/postpaid/get-info", new Requests.BaseRequest { SecretKey = await AppPreferences.GetSecretKey() });
        /// <summary>
        /// Sends the same device and user fields as the subscription call plus CallType, then adds
        /// the caller's account number, decimal amount and payment method unchanged.
        /// </summary>
        public static async Task<Models.Account.BillPayment.Bill> PostpaidPaid(string accountNumber, decimal amount, string paymentMethod) => await Post<Models.Account.BillPayment.Bill>("profile/postpaid/paid", new
        {
            Imei = AppPreferences.GetMsisdn(),
            Manufacturer = App.NativeHelper.UniqueIdentifier,
            SecretKey = await AppPreferences.GetSecretKey(),
            UserLang = AppPreferences.GetLanguage(),
            CustomerType = AppPreferences.GetSubscriberType(),
            CallType = AppPreferences.GetCallPlan(),     
            AccountNumber = accountNumber,
            Amount = amount,
            PaymentMethod = paymentMethod
        });

        public static async Task<HybridInvoiceResponse> GetHybridBills() => await Post<HybridInvoiceResponse>("hybrid/bills", new Requests.BaseRequest { SecretKey = await AppPreferences.GetSecretKey() });

        public static async Task<InvoiceSummaryResponse> GetLast3MonthInvoices() => await Post<InvoiceSummaryResponse>("invoices/last-3", new Requests.BaseRequest { SecretKey = await AppPreferences.GetSecretKey() });

        /// <summary>
        /// Invoice ids are joined with commas into one string, so ["A1", "B2"] becomes "A1,B2". An
        /// empty list yields an empty string, and a null list throws from string.Join before any
        /// request is made.
        /// </summary>
        public static async Task<MainBillStatus> GetPaymentStatus(List<string> listIdInvoice)
        {
            var idInvoice = string.Join(",", listIdInvoice);
            var request = new InvoiceStatusRequest
            {
                Invoices = idInvoice,
                SecretKey = await AppPreferences.GetSecretKey()
            };

            return await Post<MainBillStatus>("invoices/payment-status", request);
        }

        /// <summary>
        /// The email address comes from AppPreferences, not from the caller; only the invoice date
        /// is passed in.
        /// </summary>
        public static async Task<BaseModel> SendMailInvoice(string invoiceDate) => await Post<BaseModel>("email/resend-invoice", new
        {
            Email = AppPreferences.GetEmail(),
            InvoiceDate = invoiceDate,
            Imei = AppPreferences.GetMsisdn(),
            Manufacturer = App.NativeHelper.UniqueIdentifier,
            SecretKey = await AppPreferences.GetSecretKey(),
            UserLang = AppPreferences.GetLanguage(),
            CustomerType = AppPreferences.GetSubscriberType(),
            CallType = AppPreferences.GetCallPlan()
        });
    }
}
