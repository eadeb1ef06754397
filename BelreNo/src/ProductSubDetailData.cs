/*
 * Pairs a value with a string-to-string map of child entries.
 */
using System.Collections.Generic;

namespace BelreNo
{
	public class ProductSubDetailData
	{
		public string Value { get; set; }
		public Dictionary<string, string> Child { get; set; }
	}
}
