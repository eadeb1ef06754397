using Newtonsoft.Json;

namespace BelreNo.Services.API.CashLoan
{
    public class ParameterDataResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
