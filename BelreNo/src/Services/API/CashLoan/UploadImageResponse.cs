using Newtonsoft.Json;

namespace BelreNo.Services.API.CashLoan
{
    public class UploadImageResponse : APIResponse
    {
        [JsonProperty("data")]
        public UploadedImage Data { get; set; }
    }

    public class UploadedImage
    {
        [JsonProperty("fileName")]
        public string FileName { get; set; }
    }
}
