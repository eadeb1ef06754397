/*
 * Generic search wrapper with results of type T and a boolean totalData flag.
 */
using BelreNo.Models.Product;
using Newtonsoft.Json;

namespace BelreNo.Services.API.Response
{
    public class SearchResponse<T>
    {
        [JsonProperty("results")] public T Results { get; set; }
        [JsonProperty("totalData")] public bool TotalData { get; set; }
    }
}
