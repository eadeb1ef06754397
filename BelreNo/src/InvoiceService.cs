/*
 * Fetches invoice data by POSTing small anonymous bodies built from App.Identity to the invoices
 * endpoints, passing false as the third POST argument on every call. Credit invoices go to
 * invoices/credit with an optional id. The e-invoice calls add device, subscriber and call plan
 * fields and either list transactions or fetch one by id.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Models;

namespace BelreNo
{
    public class InvoiceService : APIService
    {
        public static async Task<InvoiceResponseModel> GetInvoice()
        {
            // Delegates with an empty id, which takes the no-id branch of the overload.
            return await GetInvoice(string.Empty);
        }

        public static async Task<InvoiceResponseModel> GetInvoice(string invoiceId)
        {
            // A null or empty id sends only msisdn, secretkey and language; any other id is also
            // sent, as senzitiveid.
            if (string.IsNullOrEmpty(invoiceId))
            {
                var data = new
                {
                    msisdn = App.Identity?.Msisdn,
                    secretkey = App.Identity?.SecretKey,
                    language = (int)App.Identity.Language
                };

                return await POST<InvoiceResponseModel>($"invoices/credit", data, false);
            }
            else
            {
                var data = new
                {
                    msisdn = App.Identity?.Msisdn,
                    secretkey = App.Identity?.SecretKey,
                    language = (int)App.Identity.Language,
					senzitiveid = invoiceId
				};

				return await POST<InvoiceResponseModel>($"invoices/credit   ", data, false);
            }
        }


        public static async Task<InvoiceTransactionModel> GetInvoiceTransaction()
        {
			// callPlan comes from App.Identity here, whereas InsuranceService reads
			// APIService.CallPlan.
			var data = new
			{
				msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
				secretkey = App.Identity?.SecretKey,
				language = (int)App.Identity?.Language,
                subscriberType = App.Identity?.SubscriberType,
                callPlan = App.Identity?.CallPlan
			};

			return await POST<InvoiceTransactionModel>($"invoices/e-invoice", data, false);
        }

        public static async Task<BaseModel<InvoiceTransactionDataModel>> GetInvoiceTransactionById(string id)
        {
            var data = new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                secretkey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscriberType = App.Identity?.SubscriberType,
                callPlan = App.Identity?.CallPlan,
                transactionID = id
            };

			// The id goes both into the URL path, inserted as given, and into the body as
			// transactionID.
			return await POST<BaseModel<InvoiceTransactionDataModel>>($"invoices/e-invoice/{id}", data, false);
        }
    }
}
