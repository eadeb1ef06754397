/*
 * Response models that each extend APIResponse: a discount record, a payment result with order and
 * transaction ids plus a status code, and a wrapper holding a list of discount records.
 */
using System.Collections.Generic;
using Newtonsoft.Json; 

namespace BelreNo.API
{
	public class DiscountResponse : APIResponse
	{
		/// <summary>
		/// id is numeric, while the recharge fields stay strings and are not parsed here.
		/// </summary>
		public double id { get; set; }
		public string code { get; set; }
		public string description { get; set; }
		public string details { get; set; }
		public string rechage_amount { get; set; }
		public string rechage_dicount { get; set; }
		public string status { get; set; }
	}
	public class IntpaymentResponse : APIResponse
	{
		public string orderId { get; set; }
		public string transecId { get; set; }
		public int statusCode { get; set; }
		public string message { get; set; }
	}
	public class  DiscountResponseList : APIResponse
	{
		public List<DiscountResponse> resultList { get; set; }
	}
}
