/*
 * Submenu reply whose generic Data holds products, a submenu flag that defaults to false, and
 * submenu details, each bound to a camel-case JSON key; the lists default to null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo
{
    public class SubmenuResponse : APIResponse<EnhancedRfuResponse>
    {
    }

    public class EnhancedRfuResponse
    {
        [JsonProperty("products")]
        public List<Product> Products { get; set; } = null;

        [JsonProperty("submenuFlag")]
        public bool SubmenuFlag { get; set; } = false;

        [JsonProperty("submenuDetails")]
        public List<SubmenuModel> SubmenuDetails { get; set; } = null;
    }
}
