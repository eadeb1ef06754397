/*
 * Holds a product page's banner list of products and its list of tabs, as read from JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class ValtaNia : BaseModel
    {
        [JsonProperty("bannerList")] public List<BelreNo.Product> BannerList { get; set; }
        [JsonProperty("tabList")] public List<ZalneVikModel> TabList { get; set; }
    }
}
