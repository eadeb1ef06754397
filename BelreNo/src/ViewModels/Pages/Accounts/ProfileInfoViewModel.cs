/*
 * Shows and edits the user's profile: name, the email login, linked Facebook, Google, Twitter and
 * Apple accounts, and a link to an address web page. The constructor branches on RedirectTo.
 * Password verifies the email with App.token. ForgetPassword loads the data and then opens the
 * forget-password popup if the email is secured. Every other value just loads the data. Commands
 * open edit popups or start a platform login. After an account is linked or unlinked, the
 * MainAccountPage on the navigation stack is told to refresh, and one shared loading popup is
 * shown during each network call.
 */
using BelreNo.Controls.Popups;
using BelreNo.Localization;
using BelreNo.Models;
using BelreNo.Pages.Accounts;
using BelreNo.Services.API;
using BelreNo.Socials;
using BelreNo.Pages.MenuPage;
using BelreNo.Utils.Enums;
using BelreNo.Utils.Helpers;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BelreNo.Utils.Helpers.MessageHelper;

namespace BelreNo.ViewModels.Pages.Accounts
{
    public class ProfileInfoViewModel : NewBaseViewModel
    {
        #region Fields
        /// <summary>
        /// One popup instance is pushed and removed around each network call in OnLoginComplete,
        /// RemoveSocialMedia and ActivatedEmail.
        /// </summary>
        readonly LoadingMessagePopup _loadingPopup = new LoadingMessagePopup(TextResources.PleaseWait);
        private RedirectTo _redirectTo;
        /// <summary>
        /// These placeholders keep the bindings non-null until LoadProfileInfoData replaces them
        /// with server data.
        /// </summary>
        private EmailAndSocialDetailViewModel _email = new EmailAndSocialDetailViewModel();
        private EmailAndSocialDetailViewModel _facebook = new EmailAndSocialDetailViewModel();
        private EmailAndSocialDetailViewModel _google = new EmailAndSocialDetailViewModel();
        private EmailAndSocialDetailViewModel _twitter = new EmailAndSocialDetailViewModel();
        private EmailAndSocialDetailViewModel _apple = new EmailAndSocialDetailViewModel();

        /// <summary>
        /// One-shot flag that is cleared once the forget-password popup has been shown.
        /// </summary>
        bool forgetPassword = false;
        /// <summary>
        /// The address page URL, taken from cached home data or fetched in LoadProfileInfoData; it
        /// stays empty until that load finishes.
        /// </summary>
        string UrlAddress;
        private string _name;
        #endregion

        #region Constructor

        /// <summary>
        /// The called loaders are async void and are not awaited, so this try only catches errors
        /// raised before their first await.
        /// </summary>
        public ProfileInfoViewModel(RedirectTo redirectTo = RedirectTo.Automatic)
        {
            _redirectTo = redirectTo;
            try
            {
                switch (redirectTo)
                {
                    case RedirectTo.Password:
                        ActivatedEmail();
                        break;
                    case RedirectTo.ForgetPassword:
                        forgetPassword = true;
                        LoadProfileInfoData();
                        break;
                    default:
                        LoadProfileInfoData();
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        /// <summary>
        /// Fills the name and account rows from SocialCheck, then resolves the address URL. If
        /// SocialCheck returns null, the rows keep their placeholders but the URL lookup still
        /// runs.
        /// </summary>
        private async void LoadProfileInfoData()
        {
            var result = await AccountService.SocialCheck();
            if (result != null)
            {
                Name = App.Identity?.Profile?.ProfileName;

                Email = new EmailAndSocialDetailViewModel(result.Email);
                Facebook = new EmailAndSocialDetailViewModel(result.Facebook);
                Google = new EmailAndSocialDetailViewModel(result.Google);
                Twitter = new EmailAndSocialDetailViewModel(result.Twitter);
                Apple = new EmailAndSocialDetailViewModel(result.Apple);

                if (forgetPassword)
                {
                    // The forget-password popup opens only for a secured email and receives that
                    // email's Id.
                    if (Email?.IsSecured ?? false)
                    {
                        NavigationService.PushPopup(new ChangePasswordPopup(NavigationService.CurrentPage, PopupPassword.ForgetPassword, Email.Id));
                        forgetPassword = false;
                    }
                }
            }


            UrlAddress = App.Identity?.HomeData?.EcommerceUrl?.EcommerceAddressUrl;
            // Falls back to fetching home data only when the cached identity has no address URL.
            if (UrlAddress.IsEmpty())
            {
                var url = await AccountService.GetHomeRevampData(false);
                if (url != null)
                {
                    UrlAddress = url.EcommerceUrls?.EcommerceAddressUrl;
                }
            }
        }

        #endregion

        #region Properties
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public EmailAndSocialDetailViewModel Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public EmailAndSocialDetailViewModel Facebook
        {
            get => _facebook;
            set => SetProperty(ref _facebook, value);
        }

        public EmailAndSocialDetailViewModel Google
        {
            get => _google;
            set => SetProperty(ref _google, value);
        }

        public EmailAndSocialDetailViewModel Twitter
        {
            get => _twitter;
            set => SetProperty(ref _twitter, value);
        }

        public EmailAndSocialDetailViewModel Apple
        {
            get => _apple;
            set => SetProperty(ref _apple, value);
        }

        public bool IsIos
        {
            get
            {
                return Device.RuntimePlatform == "iOS" || true;
            }
        }
        #endregion

        #region ICommand
        /// <summary>
        /// A new Command is built on each read; each one forwards its CommandParameter to the
        /// method named.
        /// </summary>
        public ICommand EditCommand => new Command(EditAction);
        public ICommand VerifyCommand => new Command(VerifyAction);
        public ICommand AddressCommand => new Command(AddressAction);
        public ICommand SocialAccountCommand => new Command(SocialAccountAction);

        #endregion

        #region Functions
        /// <summary>
        /// Expects the string "Name", "Email" or "Password" as CommandParameter; any other string,
        /// or null, matches no case and does nothing.
        /// </summary>
        private void EditAction(object obj)
        {
            var typeData = (string)obj;

            switch (typeData)
            {
                case nameof(Name):
                    NavigationService.PushPopup(new NamePopup(NavigationService.CurrentPage, Name));
                    break;
                case nameof(Email):
                    NavigationService.PushPopup(new EmailPopupStepOne(NavigationService.CurrentPage, Email.Id, Email.Status));
                    break;
                case "Password":
                    // Chooses Update when the email is already secured, and Create otherwise.
                    NavigationService.PushPopup(new ChangePasswordPopup(NavigationService.CurrentPage, Email.IsSecured ? PopupPassword.Update : PopupPassword.Create, Email.Id));
                    break;
                default:
                    break;
            }
        }

        private void VerifyAction(object sender)
        {
            try
            {
                // Opens the same popup as editing the email, but passes Email.IsSecured as the
                // third argument where EditAction passes Email.Status.
                NavigationService.PushPopup(new EmailPopupStepOne(NavigationService.CurrentPage, Email.Id, Email.IsSecured));
            }
            catch (System.Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        /// <summary>
        /// If the URL has not loaded yet, the user gets a retry toast instead of the page; all
        /// exceptions here are swallowed.
        /// </summary>
        private void AddressAction(object obj)
        {
            try
            {
                if (!StringHelpers.IsEmpty(UrlAddress))
                {
                    NavigationService.PushPage(new WebViewPage(UrlAddress));
                }
                else
                {
                    ToastHelper.SendToast(TextResources.SorryTryAgain);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The parameter must match a property name. Status true means the account is linked, so
        /// the user is asked to unlink it. Otherwise the platform login starts with OnLoginComplete
        /// as its callback. Example: "Google" with Status false opens Google sign-in, and with
        /// Status true asks to remove "google".
        /// </summary>
        private async void SocialAccountAction(object obj)
        {
            var typeSocial = (string)obj;

            switch (typeSocial)
            {
                case nameof(Facebook):
                    if (Facebook.Status)
                    {
                        ConfirmationRemoveAccount(typeSocial.ToLower());
                    }
                    else
                    {
                        DependencyService.Get<FacebookLoginService>().Login(OnLoginComplete);
                    }
                    break;
                case nameof(Google):
                    if (Google.Status)
                    {
                        ConfirmationRemoveAccount(typeSocial.ToLower());
                    }
                    else
                    {
                        DependencyService.Get<IGoogleSignin>().Login(OnLoginComplete);
                    }
                    break;
                case nameof(Twitter):
                    if (Twitter.Status)
                    {
                        ConfirmationRemoveAccount(typeSocial.ToLower());
                    }
                    else
                    {
                        DependencyService.Get<SocialLogin.ITwitterLogin>().Login(OnLoginComplete);
                    }
                    break;
                case nameof(Apple):
                    if (Apple.Status)
                    {
                        ConfirmationRemoveAccount(typeSocial.ToLower());
                    }
                    else
                    {
                        // Only the Apple login is awaited; the other providers return at once and
                        // report through the callback.
                        await DependencyService.Get<IAppleLogin>().Login(OnLoginComplete);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Yes runs RemoveSocialMedia; No has no action, so the popup just closes.
        /// </summary>
        private void ConfirmationRemoveAccount(string typeAccount)
        {
            NavigationService.PushPopup(new AlertPopup(TextResources.AreYouSureYouWouldLikeToRemoveThisAccountFromWelratra, "", TextResources.Yes, () =>
            {
                RemoveSocialMedia(typeAccount.ToLower());
            }, TextResources.No, null));
        }

        /// <summary>
        /// Callback from every provider's login. A null user shows the provider's message as a
        /// toast. Otherwise the account is linked on the server, and success refreshes the account
        /// page.
        /// </summary>
        private async void OnLoginComplete(CommonUser commonUser, string message)
        {
            try
            {
                if (commonUser != null)
                {
                    await NavigationService.PushPopup(_loadingPopup);
                    // An empty AccessTokenSecret is sent as null.
                    var result = await AccountService.AddSocialLogin(commonUser.Media, commonUser.AccessToken, commonUser.AccessTokenSecret.IsEmpty() ? null : commonUser.AccessTokenSecret);

                    // The loading popup is removed before the result is checked, so it is gone on
                    // success, on failure and on a null result.
                    await NavigationService.RemovePopupPage(_loadingPopup);
                    if (result != null)
                    {
                        if (result.Status)
                        {
                            // Searches the current navigation stack for the first MainAccountPage
                            // and refreshes it; if there is none, the user is asked to refresh by
                            // hand.
                            if (NavigationService.CurrentPage.Navigation.NavigationStack.FirstOrDefault(x => x is MainAccountPage) is MainAccountPage page && page != null)
                            {
                                page.RefreshClicked(null, null);
                            }
                            else
                            {
                                ToastHelper.SendToast("Please refresh the page.");
                            }
                        }
                        else
                        {
                            NavigationService.PushPopup(new MessagePopup(result.Message));
                        }
                    }
                    else
                    {
                        NavigationService.PushPopup(new MessagePopup(TextResources.Message_ConnectionProblem_TryAgain));
                    }
                }
                else
                {
                    ToastHelper.SendToast(message);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        /// <summary>
        /// Unlinks the given account type through the same popup-and-refresh flow as linking, but
        /// shows a generic retry toast on a false status.
        /// </summary>
        private async void RemoveSocialMedia(string socialType)
        {
            try
            {
                await NavigationService.PushPopup(_loadingPopup);
                var result = await AccountService.RemoveEmailAndSocialLogin(socialType);

                await NavigationService.RemovePopupPage(_loadingPopup);
                if (result != null)
                {
                    if (result.Status)
                    {
                        var page = NavigationService.CurrentPage.Navigation.NavigationStack.FirstOrDefault(x => x is MainAccountPage) as MainAccountPage;
                        if (page != null)
                        {
                            page.RefreshClicked(null, null);
                        }
                        else
                        {
                            ToastHelper.SendToast("Please refresh the page.");
                        }
                    }
                    else
                    {
                        ToastHelper.SendToast(TextResources.SorryTryAgain);
                    }
                }
                else
                {
                    ToastHelper.SendToast(TextResources.SorryTryAgain);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        /// <summary>
        /// Runs on the main thread because it pushes popups and touches the current page. Whether
        /// verification succeeds or fails, the account page is refreshed, and a failure also shows
        /// the server's message.
        /// </summary>
        private async void ActivatedEmail()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await NavigationService.PushPopup(_loadingPopup);
                    var result = await AccountService.VerifyEmail(App.token);

                    await NavigationService.RemovePopupPage(_loadingPopup);
                    if (result != null)
                    {
                        if (result.Status)
                        {
                            (NavigationService.CurrentPage as MainAccountPage).RefreshClicked(null, null);
                        }
                        else
                        {
                            (NavigationService.CurrentPage as MainAccountPage).RefreshClicked(null, null);
                            ToastHelper.SendToast(result.Message);
                        }
                    }
                    else
                    {
                        ToastHelper.SendToast(TextResources.SorryTryAgain);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged with the stack trace; the user gets no message, and the
                    // loading popup is not removed on this path.
                    DebugHelper.WriteLine($"ProfileView ActivatedEmail() ===> {ex.Message}\n{ex.StackTrace}", true);
                }
            });
        }
        #endregion
    }
}
