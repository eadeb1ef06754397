/*
 * Reads up to four installment offers, each under its own rank key rather than in an array, with
 * title and description given in two language variants.
 */
using Newtonsoft.Json;

namespace BelreNo.Models.Products
{
    /// <summary>
    /// Each rank is its own property, so a key missing from the reply leaves that rank null.
    /// </summary>
    public class RankModel
    {
        [JsonProperty("rank1")] public InstallmentDetailModel Rank1 { get; set; }
        [JsonProperty("rank2")] public InstallmentDetailModel Rank2 { get; set; }
        [JsonProperty("rank3")] public InstallmentDetailModel Rank3 { get; set; }
        [JsonProperty("rank4")] public InstallmentDetailModel Rank4 { get; set; }
    }

    public class InstallmentDetailModel : BaseModel
    {
        /// <summary>
        /// These attributes map the snake_case JSON keys onto the PascalCase property names.
        /// </summary>
        [JsonProperty("registration_key")] public string RegistrationKey { get; set; }
        [JsonProperty("price")] public string Price { get; set; }
        [JsonProperty("title_en")] public string TitleEn { get; set; }
        [JsonProperty("desc_en")] public string DescEn { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("desc")] public string Desc { get; set; }
    }
}
