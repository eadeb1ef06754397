/*
 * Builds request bodies for the billing and invoice endpoints and passes them to the POST and GET
 * helpers inherited from APIService, returning their tasks without awaiting them. Every method
 * except the usage-history call first writes "1" to the shared Helpers.Settings.APISecure value
 * and then posts an anonymous object built from App.Identity fields and its arguments. The
 * usage-history call instead puts the encoded Authorization setting and the language in the URL
 * path.
 */
using System.Threading.Tasks;
using System.Text;

namespace BelreNo
{
    /// <summary>
    /// Holds no fields of its own; each static method reads App.Identity, CallPlan and its
    /// arguments at the moment it is called.
    /// </summary>
    public class BillService : APIService
    {
        /// <summary>
        /// Changes the hybrid subscription.
        /// </summary>
        /// <returns>The subscription.</returns>
        /// <param name="isSubscribe">true to subscribe, false to unsubscribe</param>
        public static Task<AuthResponse> BillSubscription(bool isSubscribe)
        {
            // Written before the POST call, so the shared setting already holds "1" when the
            // request is issued; nothing here resets it afterwards.
            Helpers.Settings.APISecure = "1";

            // The flag travels as an integer: true is sent as isSubscribe = 1 and false as 0. The
            // (int) cast on the nullable Language throws if App.Identity is null, so an identity
            // must be set before any of these calls.
            return POST<AuthResponse>("hybrid/subscription", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                sub_type = App.Identity?.SubscriberType,
                isSubscribe = isSubscribe ? 1 : 0
            });
        }

        // Postpaid info
        public static Task<Bill> PostpaidInfo()
        {
            Helpers.Settings.APISecure = "1";

            // Unlike BillSubscription, this body adds call_plan from the inherited CallPlan value
            // next to sub_type.
            return POST<Bill>("profile/postpaid/get-info", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                sub_type = App.Identity?.SubscriberType,
                call_plan = CallPlan
            });
        }

        // Postpaid payment
        public static Task<Bill> PostpaidPaid(string accountNumber, decimal amount, string paymentMethod)
        {
            Helpers.Settings.APISecure = "1";

            return POST<Bill>("profile/postpaid/paid", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                sub_type = App.Identity?.SubscriberType,
                call_plan = CallPlan,
                accountNumber = accountNumber,
                amount = amount,
                paymentMethod = paymentMethod
            });
        }

        // Hybrid invoices
        public static Task<HybridInvoiceResponse> GetHybridBills()
        {
            Helpers.Settings.APISecure = "1";

            // Sends only the identity fields, without call_plan.
            return POST<HybridInvoiceResponse>("hybrid/bills", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                sub_type = App.Identity?.SubscriberType
            });
        }

        public static Task<InvoiceResponse> GetLast3MonthInvoices()
        {
            Helpers.Settings.APISecure = "1";

            return POST<InvoiceResponse>("invoices/last-3", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                sub_type = App.Identity?.SubscriberType,
                call_plan = CallPlan
            });
        }

        public static Task<AuthResponse> SendMailInvoice(string invoiceDate)
        {
            Helpers.Settings.APISecure = "1";

            // The address comes from App.Identity.Profile.Email, and invoiceDate is sent exactly
            // as the caller formatted it.
            return POST<AuthResponse>("email/resend-invoice", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                sub_type = App.Identity?.SubscriberType,
                call_plan = CallPlan,
                email = App.Identity?.Profile?.Email,
                date = invoiceDate
            });
        }


        public static Task<RootPostPaidPaymentHistory> PostpaidHillhistory(string AcNumber, string Invoiceno)
        {
            Helpers.Settings.APISecure = "1";

            // This body carries no msisdn, imei or secretKey; the invoice is named only by bill
            // account number and invoice number.
            return POST<RootPostPaidPaymentHistory>("postpaid/billhistory", new
            {
                billAccountNo = AcNumber,
                invoiceNo = Invoiceno,
                language = (int)App.Identity?.Language,
            });
        }

        public static Task<RootObjectPostpaidBillhistorymail> PostpaidBillhistorymail(string InvoiceNo, string mail)
        {
            Helpers.Settings.APISecure = "1";

            return POST<RootObjectPostpaidBillhistorymail>("postpaid/billhistorymail", new
            {
                invoiceNo = InvoiceNo,
                billAcctId = "",
                BillingAccNumber = "",
                eMail = mail,
                msisdn = App.Identity?.Msisdn,
                language = (int)App.Identity?.Language                
            });
        }

        /// <summary>
        /// Same endpoint as the two-argument overload, but it also sends amount due, due date and
        /// billing date, and puts the number under the key Msisdn rather than msisdn. Billingdate
        /// is the long written as decimal text, so 1234 is sent as "1234".
        /// </summary>
        public static Task<RootObjectPostpaidBillhistorymail> PostpaidBillhistorymail(string InvoiceNo, string mail, string Totalamountdue,
                                                                                      string Invoiceduedate, long InvoiceDate)
        {
            Helpers.Settings.APISecure = "1";

            return POST<RootObjectPostpaidBillhistorymail>("postpaid/billhistorymail", new
            {
                invoiceNo = InvoiceNo,
                billAcctId = "",
                BillingAccNumber = "",
                eMail = mail,
                Amount = Totalamountdue,
                DueDate = Invoiceduedate,
                Msisdn = App.Identity?.Msisdn,
                Billingdate = InvoiceDate.ToString(),
                language = (int)App.Identity?.Language
            });
        }

        public static Task<System.Collections.Generic.List<ResultHistory>> GetCallAndSMSHistory()
        {
            int lang = (int)App.Identity?.Language;
            // The Authorization setting is converted to UTF-8 bytes and then to Base64 text, which
            // becomes one segment of the URL path.
            string encodedAuthorization = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(Helpers.Settings.Authorization));
            // Uses GET with a full URL instead of a POST body; the language number ends the path,
            // so language 2 gives a path ending in /2.
            return GET<System.Collections.Generic.List<ResultHistory>>($"https://api.example:4200/api/v1//subscriber/usagehistory/{encodedAuthorization}/{lang}", true);
        }

    }
}
