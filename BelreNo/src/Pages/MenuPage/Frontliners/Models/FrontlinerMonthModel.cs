/*
 * Describes one month entry of the graph arrays. Its id and name stay strings, while the pelanggan
 * and pulsa values deserialize as 64-bit longs.
 */
using Newtonsoft.Json;

namespace BelreNo.Pages.MenuPage.Frontliners.Models
{
    public class FrontlinerMonthModel
    {
        [JsonProperty("monthId")]
        public string MonthId { get; set; }
        
        [JsonProperty("monthNm")]
        public string MonthNm { get; set; }
        
        [JsonProperty("pelanggan")]
        public long Pelanggan { get; set; }
        
        [JsonProperty("pulsa")]
        public long Pulsa { get; set; }
    }
}
