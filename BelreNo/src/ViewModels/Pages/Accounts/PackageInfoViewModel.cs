/*
 * Builds the package summary for the account page. On construction it reads
 * App.Identity.Profile.SumOfBonuses into three InfoModel tiles (internet, call, SMS), each with a
 * command. Each command toggles two detail sections: entries from Profile.PackageList matched by
 * GroupId, and entries from Profile.PackageProductList matched by a GroupIds lookup. Each list is
 * filled from the profile the first time its section opens and kept afterwards, so one instance
 * does not see later profile changes. MainAccountPageViewModel creates a new instance on every
 * successful load. Exceptions in the handlers are logged through MessageHelper.Console rather than
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Models;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using BelreNo.Localization;

namespace BelreNo.ViewModels.Pages.Accounts
{
    public class PackageInfoViewModel : NewBaseViewModel
    {
        #region Local properties
        /// <summary>
        /// The three summary tiles stay null when Profile is null at construction.
        /// </summary>
        private InfoModel _internetInfo;
        private InfoModel _callInfo;
        private InfoModel _smsInfo;

        /// <summary>
        /// Each section is a visible flag plus its list. The list stays null until the section is
        /// first opened, then is cached.
        /// </summary>
        private bool _userInfoPackagesVisible;
        private List<UserPackage> _userInfoPackages;
        private bool _userProductPackagesVisible;
        private List<PackageProduct> _userProductPackages;

        private bool _userInfoVoicesVisible;
        private List<UserPackage> _userInfoVoices;
        private bool _userProductVoicesVisible;
        private List<PackageProduct> _userProductVoices;

        private bool _userInfoSmsVisible;
        private List<UserPackage> _userInfoSms;
        private bool _userProductSmsVisible;
        private List<PackageProduct> _userProductSms;
        #endregion

        #region Properties
        public InfoModel InternetInfo { get => _internetInfo;
            set => SetProperty(ref _internetInfo, value);
        }

        public InfoModel CallInfo { get => _callInfo; set => SetProperty(ref _callInfo, value); }

        public InfoModel SmsInfo { get => _smsInfo; set => SetProperty(ref _smsInfo, value); }


        public bool UserInfoPackagesVisible
        {
            get => _userInfoPackagesVisible;
            set => SetProperty(ref _userInfoPackagesVisible, value);
        }
        public List<UserPackage> UserInfoPackages
        {
            get => _userInfoPackages;
            set => SetProperty(ref _userInfoPackages, value);
        }

        public bool UserProductPackagesVisible
        {
            get => _userProductPackagesVisible;
            set => SetProperty(ref _userProductPackagesVisible, value);
        }
        public List<PackageProduct> UserProductPackages
        {
            get => _userProductPackages;
            set => SetProperty(ref _userProductPackages, value);
        }


        public bool UserInfoVoicesVisible
        {
            get => _userInfoVoicesVisible;
            set => SetProperty(ref _userInfoVoicesVisible, value);
        }
        public List<UserPackage> UserInfoVoices
        {
            get => _userInfoVoices;
            set => SetProperty(ref _userInfoVoices, value);
        }

        public bool UserProductVoicesVisible
        {
            get => _userProductVoicesVisible;
            set => SetProperty(ref _userProductVoicesVisible, value);
        }
        public List<PackageProduct> UserProductVoices
        {
            get => _userProductVoices;
            set => SetProperty(ref _userProductVoices, value);
        }


        public bool UserInfoSmsVisible
        {
            get => _userInfoSmsVisible;
            set => SetProperty(ref _userInfoSmsVisible, value);
        }
        public List<UserPackage> UserInfoSms
        {
            get => _userInfoSms;
            set => SetProperty(ref _userInfoSms, value);
        }

        public bool UserProductSmsVisible
        {
            get => _userProductSmsVisible;
            set => SetProperty(ref _userProductSmsVisible, value);
        }
        public List<PackageProduct> UserProductSms
        {
            get => _userProductSms;
            set => SetProperty(ref _userProductSms, value);
        }

        #endregion

        /// <summary>
        /// Loads synchronously, so App.Identity must already be set when this runs.
        /// </summary>
        public PackageInfoViewModel()
        {
            LoadPackageData();
        }


        private void LoadPackageData()
        {
            // With no profile, no tiles are built and all three tile properties stay null.
            if (App.Identity.Profile == null)
                return;
            // A missing SumOfBonuses becomes an empty PackageInfo so the tiles still render. A
            // null Data shows "", while Voice and SMS are concatenated with a space and a unit
            // label. For example, a Voice of 30 gives "30" plus a space and
            // TextResources.minuteLbl. The SMS tile uses TextResources.SMS as both its title and
            // its unit.
            var sum = App.Identity.Profile.SumOfBonuses ?? new PackageInfo();

            // INFORMATION

            // INTERNET SECTION
            InternetInfo = new InfoModel
            {
                Icon = "ic_internet_profile",
                Title = TextResources.Internet,
                Value = (sum.Data ?? ""),
                InfoCommand = new Command(ShowInternetDetail)
            };
            // VOICE SECTION
            CallInfo = new InfoModel
            {
                Icon = "ic_call_profile",
                Title = TextResources.Call,
                Value = sum.Voice + " " + TextResources.minuteLbl,
                InfoCommand = new Command(ShowVoiceDetail)
            };
            // MESSAGE SECTION
            SmsInfo = new InfoModel
            {
                Icon = "ic_message_profile",
                Title = TextResources.SMS,
                Value = sum.SMS + " " + TextResources.SMS,
                InfoCommand = new Command(ShowSmsDetail)
            };
        }

        /// <summary>
        /// Toggles the internet detail sections. PackageList entries match when their lowercased
        /// GroupId is "data" or "hidden". Product entries match when GroupIds.IndexOf("DATA") is
        /// above -1. A null GroupIds gives null &gt; -1, which is false.
        /// </summary>
        private void ShowInternetDetail()
        {
            try
            {
                // The section toggles only when at least one entry matches. With no match, or a
                // null PackageList that is coalesced to false, its flag never changes and it never
                // opens.
                if (App.Identity.Profile.PackageList?.Any(x =>
                        x.GroupId.CheckNullOrNot().ToLower().Equals("data") ||
                        x.GroupId.CheckNullOrNot().ToLower().Equals("hidden")) ?? false)
                {

                    // Each tap flips the flag, so a second tap hides the section again.
                    UserInfoPackagesVisible = !UserInfoPackagesVisible;

                    // The list is built only on the first opening. Later openings reuse it even if
                    // the profile list has changed since.
                    if (UserInfoPackagesVisible && UserInfoPackages == null)
                        UserInfoPackages = App.Identity.Profile.PackageList?.Where(x =>
                            x.GroupId.CheckNullOrNot().ToLower().Equals("data") ||
                            x.GroupId.CheckNullOrNot().ToLower().Equals("hidden")).ToList();
                }

                // The product section is checked on its own, so a tap can flip one section, both
                // or neither.
                if (App.Identity.Profile.PackageProductList?.Any(x => x.GroupIds?.IndexOf("DATA") > -1) ?? false)
                {
                    UserProductPackagesVisible = !UserProductPackagesVisible;

                    if (UserProductPackagesVisible && UserProductPackages == null)
                        UserProductPackages = App.Identity.Profile.PackageProductList
                            ?.Where(x => x.GroupIds?.IndexOf("DATA") > -1).ToList();
                }
            }
            catch (Exception ex)
            {
                // A null Profile throws inside the try on the first read and ends up here, so the
                // tap does nothing visible.
                MessageHelper.Console(ex, false);
            }
        }

        /// <summary>
        /// Same pattern as ShowInternetDetail for voice. It matches a lowercased GroupId of "voice"
        /// or GroupIds containing "VOICE".
        /// </summary>
        private void ShowVoiceDetail()
        {
            try
            {

                if (App.Identity.Profile.PackageList?.Any(x => x.GroupId.CheckNullOrNot().ToLower().Equals("voice")) ?? false)
                {
                    UserInfoVoicesVisible = !UserInfoVoicesVisible;
                    // The filter runs only when the section opens with no cached list.
                    if (UserInfoVoicesVisible && UserInfoVoices == null)
                        UserInfoVoices = App.Identity.Profile.PackageList?.Where(x =>
                         x.GroupId.CheckNullOrNot().ToLower().Equals("voice")).ToList();
                }

                if (App.Identity.Profile.PackageProductList?.Any(x => x.GroupIds?.IndexOf("VOICE") > -1) ?? false)
                {
                    UserProductVoicesVisible = !UserProductVoicesVisible;

                    if (UserProductVoicesVisible && UserProductVoices == null)
                        UserProductVoices = App.Identity.Profile.PackageProductList
                            ?.Where(x => x.GroupIds?.IndexOf("VOICE") > -1).ToList();
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex, false);
            }
        }

        /// <summary>
        /// Same pattern for SMS. It matches a lowercased GroupId of "sms" or a GroupIds lookup of
        /// "SMS".
        /// </summary>
        private void ShowSmsDetail()
        {
            try
            {

                if (App.Identity.Profile.PackageList?.Any(x => x.GroupId.CheckNullOrNot().ToLower().Equals("sms")) ?? false)
                {

                    UserInfoSmsVisible = !UserInfoSmsVisible;
                    // The list is built once on the first opening and reused when the section is
                    // toggled again.
                    if (UserInfoSmsVisible && UserInfoSms == null)
                        UserInfoSms = App.Identity.Profile.PackageList?.Where(x => x.GroupId.CheckNullOrNot().ToLower().Equals("sms")).ToList();

                }

                // Product entries toggle independently of the package entries above.
                if (App.Identity.Profile.PackageProductList?.Any(x => x.GroupIds?.IndexOf("SMS") > -1) ?? false)
                {
                    UserProductSmsVisible = !UserProductSmsVisible;

                    if (UserProductSmsVisible && UserProductSms == null)
                        UserProductSms = App.Identity.Profile.PackageProductList
                            ?.Where(x => x.GroupIds?.IndexOf("SMS") > -1).ToList();
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex, false);
            }
        }
    }
}
