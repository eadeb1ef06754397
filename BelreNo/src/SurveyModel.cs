/*
 * Maps a survey JSON object with Newtonsoft.Json: integer ids and survey type, text and name, a
 * URL, and three button labels (single, left and right).
 */
using Newtonsoft.Json;

namespace BelreNo
{
	public class SurveyModel
	{
		/// <summary>
		/// Integer fields read 0 when their key is absent.
		/// </summary>
		[JsonProperty("surveyId")]
		public int SurveyId { get; set; }

		[JsonProperty("subMenuCategoryId")]
		public int SubMenuCategoryId { get; set; }

		[JsonProperty("surveyType")]
		public int SurveyType { get; set; }

		[JsonProperty("surveyText")]
		public string SurveyText { get; set; }

		[JsonProperty("surveyName")]
		public string SurveyName { get; set; }

		[JsonProperty("surveyUrl")]
		public string SurveyUrl { get; set; }

		[JsonProperty("buttonText")]
		public string ButtonText { get; set; }
		[JsonProperty("buttonTextRight")]
		public string ButtonTextRight { get; set; }
		[JsonProperty("buttonTextLeft")]
		public string ButtonTextLeft { get; set; }
	}
}
