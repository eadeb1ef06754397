/*
 * Groups the user's active packages by bonus type and loads the balance and point total. Load
 * clears GroupPackage, then awaits the profile and then the points in turn, both under one
 * IsLoading flag. For each TotalBonus key, LoadProfile collects the matching content lines from
 * every package and the simple packages tagged with that group, and builds one
 * GroupPackageViewModel. IsEmpty ends true when no group has any simple package. Unsubscribing
 * clears the flag and calls Load again.
 */
using BelreNo.Models.Account;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace BelreNo.Pages.Account.ViewModels
{
    public class DetailActivePackageViewModel : BaseViewModel
    {

        private bool isEmpty;

        /// <summary>
        /// Balance and SelvirioPoin show "0" until a load sets them.
        /// </summary>
        private string balance = "0";

        public string Balance { get => balance; set => SetProperty(ref balance, value); }

        private string selvirioPoin = "0";

        public string SelvirioPoin { get => selvirioPoin; set => SetProperty(ref selvirioPoin, value); }

        public bool IsEmpty { get => isEmpty; set => SetProperty(ref isEmpty, value); }

        private Dictionary<string, GroupPackageViewModel> groupPackage = new Dictionary<string, GroupPackageViewModel>();

        public Dictionary<string, GroupPackageViewModel> GroupPackage { get => groupPackage; set => SetProperty(ref groupPackage, value); }

        /// <summary>
        /// A new Command is created on each read, and each one simply runs Load.
        /// </summary>
        public ICommand RefreshCommand => new Command(Load);
        internal async void Load()
        {
            // Refreshing is cleared even when the busy check below returns early, so the pull
            // spinner stops either way.
            IsEmpty = IsRefershing = false;

            if (IsLoading)
                return;

            IsLoading = true;
            // GroupPackage is reset to null so that, if the profile fails, the finally block in
            // LoadProfile marks the page empty.
            GroupPackage = null;
            await LoadProfile();
            await LoadSelvirioPoin();
            IsRefershing = IsLoading = false;
        }

        private async Task LoadProfile()
        {
            try
            {
                var profile = await Services.API.AccountService.GetProfile();
                if (profile != null)
                {
                    if (profile.Data != null)
                    {
                        Balance = profile.Data.Balance;
                        var groupPackage = new Dictionary<string, GroupPackageViewModel>();
                        // Each TotalBonus entry gives a group key, such as a bonus type, and its
                        // total value.
                        foreach (var item in profile.Data.TotalBonus)
                        {
                            List<DetailPackageInfoViewModel> listData = new List<DetailPackageInfoViewModel>();
                            List<PackageInfoViewModel> simplePackage = new List<PackageInfoViewModel>();
                            foreach (var p in profile.Data.Packages)
                            {

                                // Types are compared in upper case, and DONGLE counts as DATA. For
                                // example, a content line with BonusType "dongle" lands in the
                                // group keyed "Data".
                                var content = p.Content?.Where(x => (x.BonusType.ToUpper() == "DONGLE" ? "DATA" : x.BonusType.ToUpper()) == item.Key.ToUpper()).Select(x => new DetailPackageInfoViewModel(x)).ToList();

                                if (content != null && content.Any())
                                {
                                    listData.AddRange(content);
                                }
                            }

                            if (listData != null && listData.Any())
                            {
                                // Marking the last line lets the view treat it differently, for
                                // example without a separator.
                                listData[listData.Count - 1].IsLastItem = true;
                            }

                            foreach (var package in profile.Data.SimplePackages)
                            {
                                // A package joins the group when its GroupIds contains the
                                // upper-cased key. Null GroupIds gives null, which is not greater
                                // than -1, so the package is skipped.
                                if (package.GroupIds?.IndexOf(item.Key.ToUpper()) > -1)
                                {
                                    simplePackage.Add(new PackageInfoViewModel(package)
                                    {
                                        UnsubscribeCommand = new Command(() =>
                                        {
                                            NavigationService.PushPopup(new ConfirmationPopup(TextResources.AreYouSureWantToUnsubscribe, TextResources.ByUnsubscribingYourDataPlanWillNotBeRenewed, TextResources.Continue, TextResources.Cancel, () =>
                                            {
                                                UnsubscribeProduct(package.ProductId);
                                            }));

                                        })
                                    });
                                }
                            }
                            // For example, key "sms" with value 100 gives "100 " plus the SMS
                            // label, and VOICE uses the minute label. Any other key gets an empty
                            // unit, leaving a trailing space.
                            string type = item.Key.ToUpper() == "SMS" ? TextResources.SMS : item.Key.ToUpper() == "VOICE" ? TextResources.Minute : "";
                            groupPackage.Add(item.Key, new GroupPackageViewModel()
                            {
                                Name = item.Key,
                                TotalBonus = $"{item.Value} {type}",
                                Content = listData,
                                Packages = simplePackage
                            });
                        }
                        GroupPackage = groupPackage;
                    }
                    else
                    {
                        // This retry runs LoadProfile alone: it does not set IsLoading and does
                        // not reload the points.
                        Messenger.SendSnackBar(profile.Message, TextResources.Reload, () => LoadProfile());
                    }
                }
                else
                {
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.Reload, () => LoadProfile());
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "LoadProfile", true);
            }
            finally
            {
                // GroupPackage has not been replaced when the profile fails, so it stays null. An
                // empty dictionary also makes All true, so IsEmpty becomes true in both cases.
                if (GroupPackage == null)
                    IsEmpty = true;
                else
                    IsEmpty = GroupPackage.Select(x => x.Value.Packages?.Any()).ToList().All(x => x == false);
            }


        }

        private async Task LoadSelvirioPoin()
        {
            try
            {
                var res = await SelvirioService.GetSelvirioPoin();
                if (res != null)
                {
                    // A null result leaves the earlier point total in place.
                    SelvirioPoin = res.TotalPoin;
                }

            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "LoadSelvirioPoin", true);
            }
        }

        private async void UnsubscribeProduct(string productId)
        {
            if (IsLoading)
                return;

            // An empty product id does nothing and leaves IsLoading unset.
            if (StringHelper.IsEmpty(productId))
                return;

            IsLoading = true;

            try
            {
                var response = await Services.API.PaymentService.Unsubscribe(productId);
                if (response?.Status ?? false)
                {
                    // IsLoading is cleared first because Load returns at once while the flag is
                    // set.
                    IsLoading = false;
                    Load();
                }
                else
                {
                    IsLoading = false;
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () => {
                        UnsubscribeProduct(productId);
                    });
                }

            }
            catch (Exception e)
            {
                IsLoading = false;
                Logger.SendExecption(e, "UnsubscribeProduct", true);
            }
        }
    }
}
