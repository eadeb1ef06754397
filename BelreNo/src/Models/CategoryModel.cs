/*
 * Describes one menu category read from JSON: its ids, name, icon, feature page and banner image.
 */
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class CategoryModel
    {
        [JsonProperty("menuCategoryId")] public int MenuCategoryId { get; set; }
        [JsonProperty("mainCategoryId")] public int MainCategoryId { get; set; }
        [JsonProperty("categoryName")] public string CategoryName { get; set; }
        [JsonProperty("icon")] public string Icon { get; set; }
        [JsonProperty("featurePage")] public string FeaturePage { get; set; }
        /// <summary>
        /// The JSON key "banner" fills BannerImage, so the attribute ties the two together whatever
        /// the property is called.
        /// </summary>
        [JsonProperty("banner")] public string BannerImage { get; set; }
    }
}
