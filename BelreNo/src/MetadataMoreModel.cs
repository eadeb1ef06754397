/*
 * Maps three banner entries from upper-case JSON keys, such as BMP_BANNER, onto Pascal-case string
 * properties.
 */
using Newtonsoft.Json;

namespace BelreNo
{
	public class MetadataMoreModel
	{
		[JsonProperty("BMP_VID_BANNER")]
		public string BmpVidBanner { get; set; }

		[JsonProperty("BMP_BANNER")]
		public string BmpBanner { get; set; }

		[JsonProperty("BMP_BANNER_BIG")]
		public string BmpBannerBig { get; set; }
	}
}
