/*
 * Sharing the quota of a data package with up to three other numbers: GetChilds lists the numbers
 * that share it, UpdateChild adds a number with a quota code or removes it.
 */
using System.Threading.Tasks;

namespace BelreNo
{
    public class ShareQuotaService : APIService
    {
        public enum ShareQuotaAction { Add, Remove }

        public static Task<ShareQuotaResponse> GetChilds()
        {
            Helpers.Settings.APISecure = "1";

            return POST<ShareQuotaResponse>("share-quota/get-childs", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language
            });
        }

        public static Task<ShareQuotaResponse> UpdateChild(string childMsisdn, string quotaCode, ShareQuotaAction action)
        {
            Helpers.Settings.APISecure = "1";

            return POST<ShareQuotaResponse>("share-quota/update-child", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                childMsisdn,
                quotaCode,
                action
            });
        }
    }
}
