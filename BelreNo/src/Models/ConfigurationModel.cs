/*
 * Holds app-wide settings from a JSON reply: the side menu entries, a pull-notification setting
 * and several service URLs, all kept as received.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class ConfigurationModel : BaseModel
    {
        [JsonProperty("sideMenu")] public List<SideMenuModel> SideMenu { get; set; }
        /// <summary>
        /// Stays raw text, and nothing here splits or parses it.
        /// </summary>
        [JsonProperty("pullNotifMinMax")] public string PullNotifMinMax { get; set; }
        [JsonProperty("chatbotUrl")] public string ChatbotUrl { get; set; }
        [JsonProperty("leaveMessageUrl")] public string LeaveMessageUrl { get; set; }
        [JsonProperty("ecommerceUrl")] public string EcommerceUrl { get; set; }
        [JsonProperty("kms3care")] public string KMS3CareUrl { get; set; }
    }
}
