/*
 * Carries gadget application form input; name, ID number, NoHP, email and invoice are single
 * strings, and brand, type and date pickers each hold string lists.
 */
using System.Collections.Generic;

namespace BelreNo
{
	public class GadgetApplicationModel
	{
		public string FullNameBind { get; set; }
		public string IDNumberBind { get; set; }
		public string NoHPBind { get; set; }
		public string EmailBind { get; set; }
		public string InvoiceBind { get; set; }
		public List<string> PickerBrandBind { get; set; }
		public List<string> PickerTypeBind { get; set; }
		public List<string> PickerDateBind { get; set; }
		public List<string> PickerMonthBind { get; set; }
		public List<string> PickerYearBind { get; set; }

	}
}
