/*
 * Backs the account page: display values start from App.Identity when the view model is created.
 * LoadProfile refreshes them from AccountService.GetProfile, copies the result into App.Identity,
 * and then rebuilds the card, package and profile child view models from it. A MessagingCenter
 * subscription replaces the profile image when an "UpdateProfilePicture" message arrives from a
 * User. The OnProgress flag stops LoadProfile from overlapping itself. Failures go to the page's
 * ShowError, which receives LoadProfile itself.
 */
using System;
using System.IO;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using BelreNo.Pages.Accounts;
using BelreNo.Services;
using BelreNo.Utils;
using BelreNo.Pages.MenuPage;
using BelreNo.Utils.Enums;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Interfaces;

namespace BelreNo.ViewModels.Pages.Accounts
{
    public class MainAccountPageViewModel : NewBaseViewModel
    {
        #region Fields

        /// <summary>
        /// Only LoadProfile writes these. The edit flag is true when the stored picture differs
        /// from the default resource name.
        /// </summary>
        private bool _isVisibleEdit, _isRegistered;

        /// <summary>
        /// Each successful load replaces these with new instances, so their constructors run
        /// against the freshly updated App.Identity.
        /// </summary>
        private CardInfoViewModel _cardInfoVM;
        private PackageInfoViewModel _packageInfoVM;
        private ProfileInfoViewModel _profileInfoVM;

        #endregion

        #region Command

        public ICommand ChangeProfileImageCommand =>
            new Command(() =>
            {
                NavigationService.PushPage(new ProfileImagePage());
            });

        public ICommand RegisterCardCommand =>
            new Command(() =>
            {
                // Reads App.Identity.Profile.DukcapilUrl when executed, so Profile must be set by
                // then.
                NavigationService.PushPage(new WebViewPage(App.Identity.Profile.DukcapilUrl, false));
            });

        #endregion

        #region Properties

        public ImageSource ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }

        public bool IsVisibleEdit
        {
            get => _isVisibleEdit;
            set => SetProperty(ref _isVisibleEdit, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Msisdn
        {
            get => _msisdn;
            set => SetProperty(ref _msisdn, value);
        }

        public string CustomerSegmentationTitle
        {
            get => _customerSegmentationTitle;
            set => SetProperty(ref _customerSegmentationTitle, value);
        }

        public bool IsRegistered
        {
            get => _isRegistered;
            set => SetProperty(ref _isRegistered, value);
        }

        /// <summary>
        /// Precedence makes this (!(Profile?.FirstLogin.IsEmpty()) ?? false) ? ... : "-". A null
        /// Profile gives null, which is coalesced to false and shows "-", and so does an empty
        /// FirstLogin. The value is re-read from App.Identity on every get.
        /// </summary>
        public string FirstLoginDate =>
            !App.Identity.Profile?.FirstLogin.IsEmpty() ?? false
                ? App.Identity.Profile.FirstLogin
                : "-";

        public string LastLoginDate =>
            !App.Identity.Profile?.LastLogin.IsEmpty() ?? false
                ? App.Identity.Profile?.LastLogin
                : "-";

        public string DeviceType => DeviceInfo.Manufacturer + " " + DeviceInfo.Model;

        public CardInfoViewModel CardInfoVM
        {
            get => _cardInfoVM;
            set => SetProperty(ref _cardInfoVM, value);
        }

        public PackageInfoViewModel PackageInfoVM
        {
            get => _packageInfoVM;
            set => SetProperty(ref _packageInfoVM, value);
        }

        public ProfileInfoViewModel ProfileInfoVM
        {
            get => _profileInfoVM;
            set => SetProperty(ref _profileInfoVM, value);
        }

        /// <summary>
        /// Passed to ProfileInfoViewModel each time LoadProfile rebuilds it.
        /// </summary>
        public RedirectTo RedirectTo { get; set; } = RedirectTo.Automatic;
        #endregion

        #region Local Properties

        /// <summary>
        /// Field initializers run before the constructor body, so these show App.Identity as it was
        /// at creation until a load succeeds.
        /// </summary>
        private ImageSource _profileImage = (ImageSource) "ic_default_photo";
        private string _name = App.Identity.Name;
        private string _msisdn = App.Identity.Msisdn;
        private string _customerSegmentationTitle = App.Identity.CustomerSegmentationTitle;
        #endregion

        public MainAccountPageViewModel(IBasePage page, RedirectTo redirectTo = RedirectTo.Automatic)
        {
            _currentPage = page;

            RedirectTo = redirectTo;

            MessagingCenter.Subscribe<User, string>(this, "UpdateProfilePicture", (sender, arg) =>
            {
                var base64Image = arg;
                // An empty payload falls back to the default photo resource instead of decoding.
                if (base64Image.IsEmpty())
                {
                    ProfileImage = "ic_default_photo";
                    return;
                }
                    

                // FromStream stores the factory, so the base64 text is decoded when the image is
                // loaded, not when the message arrives.
                ProfileImage = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(base64Image)));
            });
        }

        public async void LoadProfile()
        {
            try
            {
                // A call made while a load is still running returns at once without loading.
                if (OnProgress) return;

                OnProgress = true;

                await _currentPage.StartLoading();

                var identity = await AccountService.GetProfile();
                if (identity != null)
                {
                    // Update runs before the reads below so every property reflects the new
                    // profile.
                    App.Identity?.Update(identity);

                    ProfileImage = App.Identity.ProfilePicture;
                    IsVisibleEdit = !App.Identity.ProfilePicture.Equals("ic_default_photo");
                    Name = App.Identity.Name;
                    Msisdn = App.Identity.Msisdn;
                    CustomerSegmentationTitle = App.Identity.CustomerSegmentationTitle;
                    // False when Profile or DukcapilName is null, as well as when the name is
                    // empty.
                    IsRegistered = !App.Identity.Profile?.DukcapilName?.IsEmpty() ?? false;
                    CardInfoVM = new CardInfoViewModel();
                    PackageInfoVM = new PackageInfoViewModel();
                    ProfileInfoVM = new ProfileInfoViewModel(RedirectTo);

                    await _currentPage.StopLoading();
                }
                else
                {
                    await _currentPage.ShowError(LoadProfile);
                }
                OnProgress = false;
            }
            catch (Exception e)
            {
                // Cleared before ShowError so a LoadProfile started from it is not stopped by the
                // guard.
                OnProgress = false;
                await _currentPage.ShowError(LoadProfile);
            }
        }

    }
}
