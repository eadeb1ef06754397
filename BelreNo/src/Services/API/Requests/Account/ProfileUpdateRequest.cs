/*
 * Profile update body with a name, a hobby, and a birth date sent as a string under birthdate.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests.Account
{
    public class ProfileUpdateRequest : BaseRequest
    {
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("hobby")] public string Hobby { get; set; }
        [JsonProperty("birthdate")] public string BirthOfDate { get; set; }
    }
}
