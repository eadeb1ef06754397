/*
 * Carries graph data read from JSON, where Janet, Lainnya and Total arrive as strings rather than
 * numbers and Months holds one FrontlinerMonthModel per month.
 */
using Newtonsoft.Json;

namespace BelreNo.Pages.MenuPage.Frontliners.Models
{
    public class FrontlinerGraphPelangganModel
    {
        [JsonProperty("janet")]
        public string Janet { get; set; }
        
        [JsonProperty("lainnya")]
        public string Lainnya { get; set; }
        
        [JsonProperty("total")]
        public string Total { get; set; }
        
        [JsonProperty("months")]
        public FrontlinerMonthModel[] Months { get; set; }
    }
}
