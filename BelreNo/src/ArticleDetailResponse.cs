/*
 * Reply whose JSON article key fills a ProductCategory, which is null if absent.
 */
using Newtonsoft.Json;

namespace BelreNo
{
    public class ArticleDetailResponse : APIResponse
    {
        [JsonProperty("article")]
        public ProductCategory Article { get; set; } = null;
    }
}
