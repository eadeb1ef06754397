/*
 * Wraps three welcome-reward API calls: fetching the offered reward, checking whether it was
 * already redeemed, and redeeming a chosen product. Each call sets the shared
 * Helpers.Settings.APISecure value to "1" before posting. Each then sends the same identity fields
 * plus CallPlan. Replies are read into RewardResponse for the offer, or into RewardStatusResponse
 * for the two status calls.
 */
using System.Threading.Tasks;

namespace BelreNo
{
    public class RewardResponse: APIResponse
    {
        public Product Product { set; get; }
        public string CampaignId { set; get; }
        public string Description { set; get; }
        public string Title { set; get; }

    }
    public class RewardStatusResponse: APIResponse
    {
        public bool IsSms { set; get; }
        public string SmsTo { set; get; }
        public string SmsKeyword { set; get; }

    }

    public class RewardService : APIService
    {
        /// <summary>
        /// Gets the welcome reward.
        /// </summary>
        /// <returns>The reward.</returns>
        public static Task<RewardResponse> GetReward()
        {
            // This is shared settings state set just before POST, so it stays "1" for later
            // requests unless other code changes it.
            Helpers.Settings.APISecure = "1";

            return POST<RewardResponse>("welcome-reward/get-reward", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                sub_type = App.Identity?.SubscriberType,
                call_plan = CallPlan
            });
        }

        /// <summary>
        /// Checks whether the welcome reward was already redeemed.
        /// </summary>
        /// <returns>The redeem status.</returns>
        public static Task<RewardStatusResponse> AlreadyRedeem()
        {
            Helpers.Settings.APISecure = "1";

            return POST<RewardStatusResponse>("welcome-reward/is-already-redeem", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                sub_type = App.Identity?.SubscriberType,
                call_plan = CallPlan
            });
        }

        /// <summary>
        /// Redeems a chosen reward by adding productId, vendorId, plan and method to the same
        /// identity fields. These arguments are passed through without checks, and the reply has
        /// the same status type as AlreadyRedeem.
        /// </summary>
        public static Task<RewardStatusResponse> RedeemReward(string productId, string vendorId, string plan, string method)
        {
            Helpers.Settings.APISecure = "1";

            return POST<RewardStatusResponse>("welcome-reward/redeem",new{
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                sub_type = App.Identity?.SubscriberType,
                call_plan = CallPlan,
                productId = productId,
                vendorId = vendorId,
                plan = plan,
                method = method
            });
        }
    }
}
