using Newtonsoft.Json;

namespace BelreNo.Models.Selvirio
{
    public class SelvirioPoin
    {
        [JsonProperty("totalPoin")] public string TotalPoin { get; set; }
    }
}
