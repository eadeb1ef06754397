/*
 * Data object that Newtonsoft.Json fills from a subscriber's profile response, carrying identity,
 * balance, dates, segmentation, package lists and bonus totals. Several JSON keys differ from the
 * property names, so the attributes alone decide the binding. Dates and amounts stay as the
 * received strings, and nothing here parses or validates them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BelreNo.Models.User;

namespace BelreNo.Models.Account
{
    public class UserProfile : BaseModel
    {

        [JsonProperty("profileName")]
        public string Name
        {
            get;
            set;
        }

        [JsonProperty("profilePicture")]
        public string ProfilePicture
        {
            get;
            set;
        }

        [JsonProperty("birthDate")]
        public string BirthOfDate
        {
            get;
            set;
        }

        [JsonProperty("balanceTotal")]
        public string Balance
        {
            get;
            set;
        }

        [JsonProperty("firstLogin")]
        public string FirstLoginDate
        {
            get;
            set;
        }

        [JsonProperty("validity")]
        public string ValidityDate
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

        [JsonProperty("email")]
        public string Email
        {
            get;
            set;
        }

        [JsonProperty("dukcapilName")]
        public string DukcapilName
        {
            get;
            set;
        }
        [JsonProperty("emailHybrid")]
        public string EmailHybrid
        {
            get;
            set;
        }
        [JsonProperty("customerSegmentation")]
        public CustomerSegmentation CustomerSegmentation
        {
            get;
            set;
        }
        /// <summary>
        /// Packages and SimplePackages share the PackageInfo type but read separate JSON keys, and
        /// either stays null when its key is absent.
        /// </summary>
        [JsonProperty("packageProductGroupList")]
        public List<PackageInfo> Packages
        {
            get;
            set;
        }

        [JsonProperty("packageProductList")]
        public List<PackageInfo> SimplePackages
        {
            get;
            set;
        }

        /// <summary>
        /// Each property inside sumOfBonuses becomes one string key with a string value, and an
        /// absent key leaves the dictionary null.
        /// </summary>
        [JsonProperty("sumOfBonuses")]
        public Dictionary<string, string> TotalBonus
        {
            get;
            set;
        }
    }
}
