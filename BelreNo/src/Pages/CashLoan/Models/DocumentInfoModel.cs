using Newtonsoft.Json;

namespace BelreNo.Pages.CashLoan.Models
{
    public class DocumentInfoModel
    {
        [JsonProperty("info")] public string Info { get; set; }
    }
}
