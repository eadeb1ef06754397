/*
 * Pairs one tab's details with its list of ProductCategory entries from a JSON reply.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class ZalneVikProductModel : BaseModel
    {
        [JsonProperty("detailList")] public List<ProductCategory> DetailList { get; set; }
        [JsonProperty("tabDetail")] public ZalneVikModel TabDetail { get; set; }
    }
}
