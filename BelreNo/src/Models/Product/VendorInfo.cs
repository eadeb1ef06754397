using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class VendorInfo
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("priceList")] public List<PriceInfo> PriceList { get; set; }
    }
}
