/*
 * Carries car application form input: text fields hold single strings, while date, month, year and
 * build-year pickers each hold a list of string options.
 */
using System.Collections.Generic;

namespace BelreNo
{
	public class CarApplicationModel
	{
		public string FullNameBind { get; set; }
		public List<string> PickerDateBind { get; set; }
		public List<string> PickerMonthBind { get; set; }
		public List<string> PickerYearBind { get; set; }
		public string EmailBind { get; set; }
		public string NoHPBind { get; set; }
		public string FrameNumberBind { get; set; }
		public string PickerBrandBind { get; set; }
		public string PickerTypeBind { get; set; }
		public List<string> PickerBuildYearBind { get; set; }
	}
}
