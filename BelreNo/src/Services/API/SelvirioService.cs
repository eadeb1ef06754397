/*
 * Fetches two Selvirio results, a URL response and a points value, each by posting a base request
 * carrying the stored secret key. SelvirioUrl is a local alias for SelvirioSeemlesLoginResponse.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Models.Selvirio;
using BelreNo.Services.API.Requests;
using BelreNo.Utils;
using SelvirioUrl = BelreNo.SelvirioSeemlesLoginResponse;

namespace BelreNo.Services.API
{
    public class SelvirioService : ApiService
    {
        public static async Task<SelvirioUrl> GetSelvirioUrl() => await Post<SelvirioUrl>("selvirio/get-url", new Requests.BaseRequest { SecretKey = await AppPreferences.GetSecretKey() });
        public static async Task<SelvirioPoin> GetSelvirioPoin() => await Post<SelvirioPoin>("selvirio/getpoin", new Requests.BaseRequest { SecretKey = await AppPreferences.GetSecretKey() });
    }
}
