/*
 * Describes one email or social account entry; JsonProperty maps the lowercase JSON keys name, id,
 * status and isSecured to these Pascal-case properties for Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class EmailAndSocialDetailModel
    {
        [JsonProperty("name")]
        public string Name
        {
            get;
            set;
        }
        [JsonProperty("id")]
        public string Id
        {
            get;
            set;
        }
        [JsonProperty("status")]
        public bool Status
        {
            get;
            set;
        }
        [JsonProperty("isSecured")]
        public bool IsSecured
        {
            get;
            set;
        }
    }
}
