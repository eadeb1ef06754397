/*
 * Groups Twitter, Facebook, Google, Apple and e-mail link details into one model that Newtonsoft.Json
 * fills from lower-case keys. Each entry starts as an empty EmailAndSocialDetailModel, so a key
 * missing from the JSON still leaves a non-null object to read.
 */
using Newtonsoft.Json;
using BelreNo.Services;
using Xamarin.Forms;
using BelreNo.Services.API;

namespace BelreNo.Models
{
    public class EmailAndSocialModel : BaseModel
    {
        [JsonProperty("twitter")]
        public EmailAndSocialDetailModel Twitter { get; set; } = new EmailAndSocialDetailModel();
        [JsonProperty("facebook")]
        public EmailAndSocialDetailModel Facebook { get; set; } = new EmailAndSocialDetailModel();
        [JsonProperty("google")]
        public EmailAndSocialDetailModel Google { get; set; } = new EmailAndSocialDetailModel();
        [JsonProperty("apple")]
        public EmailAndSocialDetailModel Apple { get; set; } = new EmailAndSocialDetailModel();
        [JsonProperty("email")]
        public EmailAndSocialDetailModel Email { get; set; } = new EmailAndSocialDetailModel();
    }
}
