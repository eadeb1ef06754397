/*
 * Voucher redemption body; Voucher is sent under the voucherNumber key.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests
{
    public class VoucherRedeemRequest : BaseRequest
    {
        [JsonProperty("voucherNumber")] public string Voucher { get; set; }
    }
}
