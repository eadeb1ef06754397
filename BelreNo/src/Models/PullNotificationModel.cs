/*
 * Wraps the promo list of a pull-notification reply as Product entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class PullNotificationModel : BaseModel
    {
        [JsonProperty("listOfPromo")] public List<BelreNo.Product> ListOfPromo { get; set; }
    }
}
