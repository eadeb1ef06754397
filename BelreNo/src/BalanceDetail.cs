/*
 * Holds a title, a value and a string-to-string map of further detail.
 */
using System.Collections.Generic;

namespace BelreNo
{
	public class BalanceDetail
	{
		public string Title { get; set; }
		public string Value { get; set; }
		public Dictionary<string, string> Detail { get; set; }
	}
}
