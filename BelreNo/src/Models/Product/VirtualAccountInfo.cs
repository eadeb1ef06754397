using System.Collections.Generic;
using BelreNo.Controls.Popups.PaymentMethods;
using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class VirtualAccountInfo
    {
        [JsonProperty("icon")] public string Icon { get; set; }
        [JsonProperty("accountNumber")] public string AccountNumber { get; set; }
        [JsonProperty("details")] public List<PaymentHowToDetail> Details { get; set; }
    }
}
