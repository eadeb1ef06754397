/*
 * Payment body built on the product fields, adding a postpaid detail object. Assigning Msisdn
 * through a FintechPaymentRequest reference sets this msisdnTarget property, not the inherited
 * msisdn.
 */
using BelreNo.Models.Product;
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests
{
    public class FintechPaymentRequest : BaseProductRequest
    {
        [JsonProperty("msisdnTarget")] public string Msisdn { get; set; }
        [JsonProperty("postpaidDetail")] public TransactionPostpaidInfo PostpaidInfo { get; set; }
    }
}
