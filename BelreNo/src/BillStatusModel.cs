/*
 * Maps a bill status JSON payload with Newtonsoft.Json, where MainBillStatus holds a string-keyed
 * dictionary of BillStatusModel entries under the "content" key. Every field, amounts and dates
 * included, stays a string, so any parsing or arithmetic happens where the values are read.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo
{
	public class BillStatusModel
	{
		[JsonProperty("BillType")]
		public string BillType { get; set; }

		[JsonProperty("BalanceBroughtForward")]
		public string BalanceBroughtForward { get; set; }

		[JsonProperty("AmountPaid")]
		public string AmountPaid { get; set; }

		[JsonProperty("Amount")]
		public string Amount { get; set; }

		[JsonProperty("BalanceDue")]
		public string BalanceDue { get; set; }

		/// <summary>
		/// The JSON key BillStatus binds to this differently named property.
		/// </summary>
		[JsonProperty("BillStatus")]
		public string BillStatusBillStatus { get; set; }

		[JsonProperty("BillDueDate")]
		public string BillDueDate { get; set; }

		[JsonProperty("BillDate")]
		public string BillDate { get; set; }

		[JsonProperty("PaymentStatus")]
		public string PaymentStatus { get; set; }
		[JsonProperty("InvoiceNum")]
		public string InvoiceNum { get; set; }
		[JsonProperty("PaymentStatusFlag")]
		public string PaymentStatusFlag { get; set; }

	}
	public class MainBillStatus
	{
		[JsonProperty("content")]
		public Dictionary<string, BillStatusModel> Content { get; set; }
	}

}
