/*
 * Extends APIResponse with a data block carrying a list of invoices plus top and bottom invoice
 * text.
 */
namespace BelreNo
{
	public class InvoiceResponseModel : APIResponse
	{
		public InvoiceAPIResponse data { get; set; }
	}

	public class InvoiceAPIResponse
	{
		public System.Collections.Generic.List<InvoiceModel> invoices { get; set; }

		public string invoiceTextTop { get; set; }

		public string invoiceTextBottom { get; set; }
	}
}
