/*
 * Holds a header text and a description text read from JSON.
 */
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class NewTransferPulsaModel : BaseModel
    {
        [JsonProperty("descHdr")] public string DescHdr { get; set; }
        [JsonProperty("desc")] public string Desc { get; set; }
    }
}
