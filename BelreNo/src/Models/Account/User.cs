/*
 * Plain data object that Newtonsoft.Json fills from a subscriber's account response. Each
 * attribute binds a camelCase JSON key to a property, and no member computes or checks anything.
 */
using Newtonsoft.Json;

namespace BelreNo.Models.Account
{
    public class User : BaseModel
    {
        [JsonProperty("balance")]
        public string Balance
        {
            get;
            set;
        }

        [JsonProperty("callPlan")]
        public string CallPlan
        {
            get;
            set;
        }

        [JsonProperty("creditLimit")]
        public string CreditLimit
        {
            get;
            set;
        }

        /// <summary>
        /// Language is the only numeric member, so a JSON value that cannot convert to int makes
        /// deserialization throw, while the string members accept any text.
        /// </summary>
        [JsonProperty("language")]
        public int Language
        {
            get;
            set;
        }

        [JsonProperty("msisdn")]
        public string Msisdn
        {
            get;
            set;
        }

        [JsonProperty("secretKey")]
        public string SecretKey
        {
            get;
            set;
        }

        [JsonProperty("subscriberType")]
        public string SubscriberType
        {
            get;
            set;
        }
    }
}
