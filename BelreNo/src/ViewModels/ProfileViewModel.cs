/*
 * Backs the profile screen. On construction it refreshes the signed-in identity from the account
 * service and copies the name, number, registration flag and segment title into bindable
 * properties. It then rebuilds a three-tab menu and picks the starting tab from the redirect
 * value. It keeps the page, loading overlay, tab control and profile image it was given and writes
 * to them directly rather than through bindings. A messaging subscription keeps Name in step with
 * later "UpdateName" messages.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BelreNo.Controls;
using BelreNo.Localization;
using BelreNo.Pages.MenuPage.ProfilePage;
using BelreNo.Pages.MenuPage.ProfilePage.ProfileContentView;
using BelreNo.Pages.Views;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace BelreNo.ViewModels
{
    public class ProfileViewModel : BaseViewModel
    {
        #region Variable

        private Page _currentPage;
        private ActivityLayout activityLayout;
        private TabView TabMenu;
        private CachedImage profileImage;
        private string name;
        private string msisdn;
        private string subsciberType;
        private bool isRegistred, isShow;
        private bool isVisibleEdit;
        /// <summary>
        /// A new Command is built on each get. The command parameter is compared with "1" to get
        /// the flag passed to the upload page.
        /// </summary>
        public ICommand TapCommand => new Command(GoToUploadPhotoPage);

        public string Title { get; set; }

        public string Icon { get; set; }

        public string Name
        {
            get => name;

            set
            {
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Msisdn
        {
            get => msisdn;

            set
            {
                msisdn = value;
                OnPropertyChanged(nameof(Msisdn));
            }
        }

        public string SubsciberType
        {
            get => subsciberType;

            set
            {
                subsciberType = value;
                OnPropertyChanged(nameof(SubsciberType));
            }
        }

        public bool IsRegistred
        {
            get => isRegistred;

            set
            {
                isRegistred = value;
                OnPropertyChanged(nameof(IsRegistred));
            }
        }

        public bool IsShow
        {
            get => isShow;

            set
            {
                isShow = value;
                OnPropertyChanged(nameof(IsShow));
            }
        }

        public bool IsVisibleEdit
        {
            get => isVisibleEdit;

            set
            {
                isVisibleEdit = value;
                OnPropertyChanged(nameof(IsVisibleEdit));
            }
        }

        public ProfileView ProfileView { get; set; }

        /// <summary>
        /// Focuses the Entry given as the command parameter.
        /// </summary>
        public ICommand ShowKeyboardHandlerCommand => new Command<Entry>(entry => entry.Focus());

        #endregion

        #region Constructor

        /// <summary>
        /// InitProfile is not awaited, so the constructor returns before the profile fetch ends.
        /// The bound properties fill in later through change notifications.
        /// </summary>
        public ProfileViewModel(Page page, ActivityLayout activityLayout, TabView tabMenu, CachedImage image, BelreNo.Pages.MenuPage.RedirectTo viewSelected)
        {
            Title = TextResources.WelratraAccount;
            Icon = "ic_sidemenu_profile";
            TabMenu = tabMenu;
            _currentPage = page;

            this.activityLayout = activityLayout;
            profileImage = image;
            InitProfile(viewSelected);

            // The subscriber key is App.Identity, not this view model. Unsubscribing first drops
            // the handler of any earlier instance, so only the newest instance updates its Name.
            MessagingCenter.Unsubscribe<User, string>(App.Identity, "UpdateName");
            MessagingCenter.Subscribe<User, string>(App.Identity, "UpdateName", (user, name) =>
            {
                Name = name;      
            });
        }

        #endregion

        #region Method

        public async Task InitProfile(BelreNo.Pages.MenuPage.RedirectTo viewSelected = BelreNo.Pages.MenuPage.RedirectTo.Automatic)
        {
            try
            {
                // Clearing first keeps repeated calls from stacking duplicate tabs.
                TabMenu.ClearTab();

                // The fetched profile is passed to App.Identity.Update. Every value below is then
                // read from App.Identity.
                await TaskHelper.OnSuccess(AccountService.GetProfile(), obj =>
                {
                    App.Identity?.Update(obj);
                });

                // Uses the profile name, falling back to the home profile's subscriber name when
                // the profile name is empty.
                Name = StringHelpers.IsEmpty(App.Identity?.Profile?.ProfileName) ? App.Identity?.HomeProfile?.subscriberName : App.Identity?.Profile?.ProfileName;
                Msisdn = App.Identity?.Msisdn;
                // True when no DukcapilName is present.
                IsRegistred = StringHelpers.IsEmpty(App.Identity?.Profile?.DukcapilName);

                // A title of "-" counts as no segment. IsShow is only ever set to true here, so a
                // later call never hides it again.
                if (App.Identity?.Profile?.Segmentation?.Title != null && !App.Identity.Profile.Segmentation.Title.Equals("-"))
                {
                    IsShow = true;
                    SubsciberType = App.Identity?.Profile?.Segmentation?.Title;
                }

                TabMenu.AddMenu(TextResources.SimInfo, new CardInfoContentView(), false);
                TabMenu.AddMenu(TextResources.PackageInfo, new PackageInfoContentView(), false);
                // The third tab's view is also kept in the ProfileView property.
                TabMenu.AddMenu(TextResources.MyProfile, ProfileView = new ProfileView(_currentPage, viewSelected) { }, true);
                ShowSavedImage();

                // Tab order is SIM info 0, package 1, profile 2. Paket opens the package tab and
                // ForgetPassword the profile tab. Automatic reselects the tab menu's current
                // position, and any other value falls back to 0.
                switch (viewSelected)
                {
                    case BelreNo.Pages.MenuPage.RedirectTo.Paket:
                        TabMenu.SelectIndex(1);
                        break;
                    case BelreNo.Pages.MenuPage.RedirectTo.ForgetPassword:
                        TabMenu.SelectIndex(2);
                        break;
                    case BelreNo.Pages.MenuPage.RedirectTo.Automatic:
                        TabMenu.SelectIndex(TabMenu.CurrentPosition);
                        break;
                    default:
                        TabMenu.SelectIndex(0);
                        break;
                }


                // The loading overlay is finished on both the success and exception paths, so it
                // never stays up after a failure.
                activityLayout.LoadingFinish(1000, null);
            }
            catch (Exception e)
            {
                DebugHelper.ShowConsole(e);
                activityLayout.LoadingFinish(1000, null);
            }
        }

        internal void OpenRegistrationPage()
        {
            try
            {
                // Opens DukcapilUrl in a web view. Any exception, such as a null Profile, is
                // silently ignored.
                App.Root.RootDetail.Navigation.PushAsync(new WebViewPage(App.Identity.Profile.DukcapilUrl, false));
            }
            catch (Exception)
            {
            }
        }

        private void GoToUploadPhotoPage(object obj)
        {
            try
            {
                // The image field is passed by ref, so the upload page's constructor can replace
                // it. A null parameter throws on ToString, and the exception is logged.
                App.Root.RootDetail.Navigation.PushAsync(new BelreNo.Pages.UploadPhotoPage(ref profileImage, obj.ToString().Equals("1")));
            }
            catch (Exception e)
            {
                DebugHelper.ShowConsole(e);
            }
        }

        public void ShowSavedImage()
        {
            try
            {
                // Shows the stored picture and the edit control when a picture exists. Otherwise
                // it shows the default icon and hides the edit control.
                if (App.Identity?.Profile?.ProfilePicture != null && !StringHelpers.IsEmpty(App.Identity.Profile.ProfilePicture))
                {
                    profileImage.Source = App.Identity.Profile.ProfilePicture;
                    IsVisibleEdit = true;
                }
                else
                {
                    profileImage.Source = "ic_default_photo";
                    IsVisibleEdit = false;
                }
            }
            catch (Exception e)
            {
                DebugHelper.ShowConsole(e);
            }
        }

        #endregion
    }
}
