/*
 * Holds one invoice as plain strings, so amounts such as pulsa, serviceFee, vat and total stay
 * unparsed text.
 */
namespace BelreNo
{
	public class InvoiceModel
	{
		public string transactionId { get; set; }	
		public string acceptanceDate { get; set; }
		public string msisdn { get; set; }
		public string pulsa { get; set; }
		public string serviceFee { get; set; }
		public string vat { get; set; }
		public string total { get; set; }
		public string serialNumber { get; set; }
		public string productDetails { get; set; }
	}
}
