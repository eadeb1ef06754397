using Newtonsoft.Json;

namespace BelreNo.Services.API.CashLoan
{
    public class AreaResponse
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
