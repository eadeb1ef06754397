/*
 * The signed-in subscriber's profile as the profile/profile service returns it and
 * App.Identity.Profile keeps it: name, picture, balances and credit, dates, e-mail addresses,
 * registration (Dukcapil) details, segment, subscription state and the active packages.
 */
using System.Collections.Generic;
using BelreNo.Models.User;

namespace BelreNo
{
    public class UserProfile : APIResponse
    {
        public string ProfileName { get; set; }
        public string ProfilePicture { get; set; }
        public string ProfileHobby { get; set; }
        public string CashBack { get; set; }
        public Dictionary<string, BalanceDetail> BalanceDetails { get; set; }
        public string Balance { get; set; }
        public string BalanceOnAndOffNet { get; set; }
        public string CreditLimit { get; set; }
        public string CreditLimitHybrid { get; set; }
        public string unbilledAmount { get; set; }
        public string DueDate { get; set; }
        public string Validity { get; set; }
        public string FirstLogin { get; set; }
        public string LastLogin { get; set; }
        public string Email { get; set; }
        public string EmailHybrid { get; set; }
        public string DukcapilName { get; set; }
        public string DukcapilUrl { get; set; }
        public string CallPlan { get; set; }
        public string SelviRio { get; set; }
        public CustomerSegmentation Segmentation { get; set; }
        public bool StatusSubscription { get; set; }
        public List<UserPackage> PackageList { get; set; }
        public List<PackageProduct> PackageProductList { get; set; }
        public PackageInfo SumOfBonuses { get; set; }
    }
}
