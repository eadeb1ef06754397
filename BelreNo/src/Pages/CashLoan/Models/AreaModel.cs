using Newtonsoft.Json;

namespace BelreNo.Pages.CashLoan.Models
{
    public class AreaModel
    {
        [JsonProperty("id")] public long Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
    }
}
