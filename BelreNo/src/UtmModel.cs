/*
 * Groups a Utm value with its source, medium, campaign, content and term strings.
 */
namespace BelreNo
{
	public class UtmModel
	{
		public string Utm { get; set; }
		public string UtmSource { get; set; }
		public string UtmMedium { get; set; }
		public string UtmCampaign { get; set; }
		public string UtmContent { get; set; }
		public string UtmTerm { get; set; }
	}
}
