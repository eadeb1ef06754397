/*
 * Invoice status body; the invoices are sent as one string, not as a list.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests
{
    public class InvoiceStatusRequest : BaseRequest
    {
        [JsonProperty("invoices")] public string Invoices { get; set; }
    }
}
