/*
 * Carries motor application form input; unlike the other form models, its picker lists drop the
 * Bind suffix, while text fields such as NoRangkaBind keep it.
 */
using System.Collections.Generic;

namespace BelreNo
{
	public class MotorApplicationModel
	{
		public string FullNameBind { get; set; }
		public List<string> PickerDate { get; set; }
		public List<string> PickerMonth { get; set; }
		public List<string> PickerYear { get; set; }
		public string EmailBind { get; set; }
		public string NoHPBind { get; set; }
		public string NoRangkaBind { get; set; }
		public List<string> PickerBrand { get; set; }
		public List<string> PickerMotorType { get; set; }
		public List<string> PickerBuildYear { get; set; }
	}
}
