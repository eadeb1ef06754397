/*
 * Describes a basic-info form exchanged as JSON: whether it is the first time, the step names in
 * array order, a description, and a string-keyed map of entries, each carrying a lookup code,
 * display name, value and lookup reference. Newtonsoft attributes fix the JSON member names. A C#
 * property can be renamed without changing the wire format, but editing an attribute string stops
 * that member from binding to the payload.
 */
using System.Collections.Generic;

namespace BelreNo.Services.API.CashLoan
{
    public class BasicForm
    {
        /// <summary>
        /// Every constant below holds a string identical to its own name. Together they cover the
        /// name, identity number, birth date, gender, address levels, education, marital status,
        /// income, occupation and credit-card fields.
        /// </summary>
        public const string HOME_BASIC_INFO_CREDITCARD = "HOME_BASIC_INFO_CREDITCARD";
        public const string HOME_BASIC_INFO_ADDRESS_KECAMATAN = "HOME_BASIC_INFO_ADDRESS_KECAMATAN";
        public const string HOME_BASIC_INFO_OCCUPATION = "HOME_BASIC_INFO_OCCUPATION";
        public const string HOME_BASIC_INFO_ADDRESS_PROVINSI = "HOME_BASIC_INFO_ADDRESS_PROVINSI";
        public const string HOME_BASIC_INFO_ADDRESS_KOTA = "HOME_BASIC_INFO_ADDRESS_KOTA";
        public const string HOME_BASIC_INFO_INCOME = "HOME_BASIC_INFO_INCOME";
        public const string HOME_BASIC_INFO_MARITAL_STATUS = "HOME_BASIC_INFO_MARITAL_STATUS";
        public const string HOME_BASIC_INFO_EDUCATION = "HOME_BASIC_INFO_EDUCATION";
        public const string HOME_BASIC_INFO_NIK = "HOME_BASIC_INFO_NIK";
        public const string HOME_BASIC_INFO_DOB = "HOME_BASIC_INFO_DOB";
        public const string HOME_BASIC_INFO_GENDER = "HOME_BASIC_INFO_GENDER";
        public const string HOME_BASIC_INFO_ADDRESS_KELURAHAN = "HOME_BASIC_INFO_ADDRESS_KELURAHAN";
        public const string HOME_BASIC_INFO_LAST_NAME = "HOME_BASIC_INFO_LAST_NAME";
        public const string HOME_BASIC_INFO_FIRST_NAME = "HOME_BASIC_INFO_FIRST_NAME";


        [Newtonsoft.Json.JsonProperty("isFirstTime")]
        public bool IsFirstTime { get; set; }

        /// <summary>
        /// Read from a JSON array; an absent formStep leaves this null rather than an empty array.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("formStep")]
        public string[] FormStep { get; set; }

        [Newtonsoft.Json.JsonProperty("formDescription")]
        public string FormDescription { get; set; }

        /// <summary>
        /// Each property of the JSON object under basicForm becomes a key here. An absent basicForm
        /// leaves the dictionary null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("basicForm")]
        public Dictionary<string,NameValueData> BasicFormData { get; set; }
    }


    /// <summary>
    /// One form entry. All four members are strings, so any numeric value arrives as text and must
    /// be parsed by its reader.
    /// </summary>
    public class NameValueData
    {
        [Newtonsoft.Json.JsonProperty("lookupCode")]
        public string LookupCode { get; set; }

        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("value")]
        public string Value { get; set; }

        [Newtonsoft.Json.JsonProperty("apiLookUp")]
        public string ApiLookUp { get; set; }
    }



}
