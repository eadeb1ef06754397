using System.Collections.Generic;
using BelreNo.Models.UseCase;
using Newtonsoft.Json;

namespace BelreNo.Models.Product
{
    public class ProductInfo
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("categoryId")] public string CategoryId { get; set; }
        [JsonProperty("titleDescription")] public string TitleDescription { get; set; }
        [JsonProperty("contentDescription")] public string ContentDescription { get; set; }
        [JsonProperty("titleHowTo")] public string TitleHowTo { get; set; }
        [JsonProperty("contentHowTo")] public string ContentHowTo { get; set; }
        [JsonProperty("price")] public string Price { get; set; }
        [JsonProperty("originalPrice")] public string OriginalPrice { get; set; }
        [JsonProperty("buttonBuy")] public string ButtonBuy { get; set; }
        [JsonProperty("selvirioPoints")] public string SelvirioPoints { get; set; }
        [JsonProperty("isCampaign")] public int IsCampaign { get; set; }
        [JsonProperty("isAutoRenewable")] public int IsAutoRenewable { get; set; }
        [JsonProperty("isTransferable")] public int IsTransferable { get; set; }
        [JsonProperty("isInAppBrowser")] public int IsInAppBrowser { get; set; }
        [JsonProperty("isRedirectLink")] public bool IsRedirectLink { get; set; }
        [JsonProperty("redirectUrl")] public string RedirectUrl { get; set; }
        [JsonProperty("deeplinkUrl")] public string DeeplinkUrl { get; set; }
        [JsonProperty("tag")] public TagInfo Tag { get; set; }
        [JsonProperty("metadata")] public ProductMetadata Metadata { get; set; }
        [JsonProperty("productDetails")] public Dictionary<string, ProductDetailInfo> ProductDetails { get; set; }
        [JsonProperty("vendors")] public List<VendorInfo> Vendors { get; set; }
        [JsonProperty("payments")] public List<PaymentInfo> Payments { get; set; }
    }
}
