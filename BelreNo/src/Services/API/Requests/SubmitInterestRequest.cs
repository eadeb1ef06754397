/*
 * Sends the chosen interest ids as a list of longs under the singular key interestId.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests
{
    public class SubmitInterestRequest : BaseRequest
    {
        [JsonProperty("interestId")] public List<long> Interests { get; set; }
    }
}
