/*
 * Subcategory lookup body with a category id and an optional nullable main category id.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests
{
    public class GetSubcategoriesRequest : BaseRequest
    {
        [JsonProperty("categoryId")] public long CategoryId { get; set; }
        [JsonProperty("mainCategoryId")] public long? MainCategoryId { get; set; }
    }
}
