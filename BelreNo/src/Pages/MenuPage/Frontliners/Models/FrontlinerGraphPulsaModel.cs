/*
 * Pairs a string Total with an array of FrontlinerMonthModel entries, both filled from JSON by
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace BelreNo.Pages.MenuPage.Frontliners.Models
{
    public class FrontlinerGraphPulsaModel
    {
        [JsonProperty("total")]
        public string Total { get; set; }
        
        [JsonProperty("months")]
        public FrontlinerMonthModel[] Months { get; set; }
    }
}
