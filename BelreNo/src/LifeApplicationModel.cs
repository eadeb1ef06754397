/*
 * Carries life application form input: name, email, phone and ID number as strings, and date,
 * month and year pickers as string lists.
 */
using System.Collections.Generic;

namespace BelreNo
{
	public class LifeApplicationModel
	{
		public string FullNameBind { get; set; }
		public List<string> PickerDateBind { get; set; }
		public List<string> PickerMonthBind { get; set; }
		public List<string> PickerYearBind { get; set; }
		public string EmailBind { get; set; }
		public string PhoneNoBind { get; set; }
		public string IDNumberBind { get; set; }

	}
}
