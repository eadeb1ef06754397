/*
 * Holds the signed-in subscriber's session state (credentials, language, app mode, profile,
 * credit, home data and notifications) and persists the whole object through CacheService under
 * the "Identity" tag. Most mutators follow one pattern: assign fields, call Save, then push the
 * change to the UI through MessagingCenter messages, the root menu's badge, the app-icon badge or
 * the Android widget, catching and logging their own exceptions. The device numbers PhoneMsisdn,
 * PhoneImsi and Imei are read live from App.DeviceIdentifier, while Msisdn is stored from the
 * server user. Language and app-mode changes also call APIService.CancelAll and
 * PageService.RemoveAll before saving.
 */
using BelreNo.API;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BelreNo.Models.User;

namespace BelreNo
{
    /// <summary>
    /// Status comes from APIResponse, so a User deserialized from a response carries it, and
    /// Update(User) copies it into both IsAuthenticated and this object's Status.
    /// </summary>
    public class User : APIResponse
    {

        /// <summary>
        /// Starts as Normal and is not touched by Clear, so the mode survives a sign-out;
        /// SetLowDevice or the settings page change it.
        /// </summary>
        public UserAppMode AppMode { get; set; } = UserAppMode.Normal;
        /// <summary>
        /// Cache key that Save passes to CacheService for this object.
        /// </summary>
        private const string TAG = "Identity";

        /// <summary>
        /// Clear runs with clearCache false, so a new instance gets the signed-out defaults
        /// (Prepaid, Vietnamese, empty notifications) without cancelling requests, removing pages
        /// or wiping the cache.
        /// </summary>
        public User()
        {
            Clear();
        }

        public string SecretKey { get; set; }
        public string SubscriberType { get; set; }
        public DiscountResponse prepaidDiscountValue { get; set; }
        

        public UserLanguage Language { get; set; }

        /// <summary>
        /// Set by SetLowDevice whether or not the device was found to be low-end.
        /// </summary>
        public bool IsRamChecked { get; set; }
        public string CallPlan { get; set; }
        public string Balance { get; set; }
        public string CreditLimit { get; set; }
        public string ProfileColor { get; set; }


        public string token { get; set; }

        public bool IsManualLogin { get; set; }

        public UserProfile Profile { get; set; }

        public UserCredit Credit { get; set; }

        public RevampModel HomeProfile { get; set; }

        // The newer pages' view of the subscriber: the profile name, the profile picture (the
        // default picture's name when none is set), the segmentation title, and the home profile
        // that UpdateHomeProfileInfo reads.
        public string Name => Profile?.ProfileName;

        public string ProfilePicture => StringHelpers.IsEmpty(Profile?.ProfilePicture) ? "ic_default_photo" : Profile.ProfilePicture;

        public string CustomerSegmentationTitle => Profile?.Segmentation?.Title;

        /// <summary>
        /// Excluded from Newtonsoft.Json serialization; its value is set only by
        /// UpdateHomeProfileInfo.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public ViewModels.HomeProfileViewModel HomeData { get; set; }

        /// <summary>
        /// Read from the device on every access and never stored, unlike Msisdn, which holds the
        /// number copied from the server user.
        /// </summary>
        public string PhoneMsisdn { get { return App.DeviceIdentifier.GetMSISDN(); } }

        public string Msisdn { get; set; }

        public String PhoneImsi { get { return App.DeviceIdentifier.GetIMSI(); } }

        /// <summary>
        /// Get-only; returns Constant.DUMMY_IMSI while DEVELOPER_MODE is on, otherwise the device
        /// IMSI.
        /// </summary>
        public string Imsi
        {
            get
            {
                if (Constant.DEVELOPER_MODE == true)
                {
                    return Constant.DUMMY_IMSI;
                }

                return PhoneImsi;

            }
        }
        public string Imei { get { return App.DeviceIdentifier.GetIMEI(); } }
        

        public bool IsAlreadyRedeem { get; set; }

        public bool IsAuthenticated { get; set; }

        public ObservableRangeCollection<NotificationItem> Notifications { get; set; }

        // The promo pull-notification settings the settings page shows and saves, and the side menu's links.
        public bool PullNotificationEnable { get; set; }
        public int PromoThreshold { get; set; }
        public int PromoThresholdLeft { get; set; }
        public int MinThreshold { get; set; }
        public int MaxThreshold { get; set; }
        public List<Models.SideMenuModel> SideMenus { get; set; }

        /// <summary>
        /// A PromoThreshold text that doesn't parse falls back to MinThreshold: "5" gives 5, "abc"
        /// gives MinThreshold. A language change passes isFirst false, so no analytics event is
        /// sent. ChangeAppMode runs even when the mode is unchanged, and its Save also persists the
        /// notification flag and threshold set here. A null settings argument throws, because
        /// nothing here catches.
        /// </summary>
        public void UpdateSettings(ViewModels.Pages.SettingPageViewModel settings)
        {
            PullNotificationEnable = settings.IsNotificationTurnOn;
            PromoThreshold = int.TryParse(settings.NumberRequestPromo, out var threshold) ? threshold : MinThreshold;
            if (Language != settings.SelectedLanguage)
                ChangeLanguage(settings.SelectedLanguage, false);
            ChangeAppMode(settings.SelectedAppMode);
        }

        /// <summary>
        /// Failures are logged and not rethrown, so the in-memory state can differ from the cached
        /// copy without the caller knowing.
        /// </summary>
        public void Save()
        {
            try
            {
                CacheService.Save(this, TAG);
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLineError(exc);
            }
        }

        /// <summary>
        /// A null user is ignored. The server fields are copied, the culture is applied, and push
        /// registration is started before saving; Credit, HomeProfile and Notifications are not
        /// copied.
        /// </summary>
        public void Update(User user, bool isManualLogin = false) 
        {
            try
            {
                if (user != null)
                {
                    Msisdn = user.Msisdn;
                    SecretKey = user.SecretKey;
                    SubscriberType = user.SubscriberType;
                    Language = user.Language;
                    Language = user.Language;

                    // The culture is set on App.Localize first, so the TextResources culture on
                    // the next line is read from the updated localizer.
                    App.Localize.SetCulture(user.Language);
                    BelreNo.Localization.TextResources.Culture = App.Localize?.GetCulture();

                    IsAuthenticated = user.Status;
                    Status = user.Status;
                    Profile = user.Profile;
                    CallPlan = user.CallPlan;
                    Balance = user.Balance;
                    CreditLimit = user.CreditLimit;
                    ProfileColor = user.ProfileColor;

                    IsManualLogin = isManualLogin;

                    // Registration runs only when a Firebase token exists and App.Identity is
                    // authenticated; the started task is not awaited, so its result and exceptions
                    // are not observed here.
                    try
                    {
                        if (!StringHelpers.IsEmpty(App.NativeHelper.FirebaseToken) && App.Identity.IsAuthenticated)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                return NotificationService.RegisterDevice();
                            });
                        }
                    }
                    catch (Exception)
                    {

                    }

                    Save();
                }
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User Update() ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }

        /// <summary>
        /// For Name the message is sent before ProfileName is set, so subscribers get the new name
        /// from the message argument. With a null Profile the assignment throws, the exception is
        /// logged and Save is skipped; a type other than Name or ProfilePicture only saves.
        /// </summary>
        public void Update(string text, TypeUpdateString typeUpdateString)
        {
            try
            {
                switch (typeUpdateString)
                {
                    case TypeUpdateString.Name:
                        MessagingCenter.Send(this, "UpdateName", text);
                        Profile.ProfileName = text;
                        break;
                    case TypeUpdateString.ProfilePicture:
                        Profile.ProfilePicture = text;
                        break;
                }
                Save();
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User Update() ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }


        /// <summary>
        /// As Update(text, type); a new profile picture is also sent, as its base64 image (empty
        /// when it was removed), to the views that show it.
        /// </summary>
        public void Update(string text, TypeUpdateString typeUpdateString, string base64Image)
        {
            // The inner Update catches its own errors, so the picture message is sent even if that
            // update failed.
            Update(text, typeUpdateString);
            if (typeUpdateString == TypeUpdateString.ProfilePicture)
                MessagingCenter.Send(this, "UpdateProfilePicture", base64Image);
        }

        /// <summary>
        /// Reads the home profile (homescreen/profile) into HomeData and sends it to the views that
        /// show it.
        /// </summary>
        public async Task UpdateHomeProfileInfo()
        {
            try
            {
                // The setting is written before the POST and keeps the value "1" after the call.
                Helpers.Settings.APISecure = "1";
                // The language is sent as the enum's integer value, and callplan comes from
                // APIService.CallPlan rather than this object's CallPlan.
                var homeProfile = await APIService.POST<Models.HomeProfileModel>("homescreen/profile", new
                {
                    msisdn = Msisdn,
                    secretKey = SecretKey,
                    language = (int)Language,
                    subscribertype = SubscriberType,
                    callplan = APIService.CallPlan,
                    deviceID = Imei
                }, true);
                // On a null response HomeData keeps its previous value and no message is sent.
                if (homeProfile != null)
                {
                    HomeData = new ViewModels.HomeProfileViewModel(homeProfile);
                    // The sender is the HomeProfileViewModel, not the User, so subscribers must
                    // subscribe with that sender type to receive it.
                    MessagingCenter.Send(HomeData, "UpdateHomeProfileInfo");
                }
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User UpdateHomeProfileInfo () ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }

        /// <summary>
        /// A null profile leaves everything unchanged; otherwise the profile is saved before the
        /// Android widget is refreshed.
        /// </summary>
        public void Update(UserProfile profile, bool updateSidebar = true)
        {
            try
            {
                if (profile != null)
                {
                    Profile = profile;
                    Save();
                    RefreshProfileWidget();
                }
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User Update UserProfile () ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }

        public void Update(RevampModel homeRevamp)
        {
            try
            {
                if (homeRevamp != null)
                {
                    HomeProfile = homeRevamp;
                    Save();
                }
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User Update() ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }
        /// <summary>
        /// Unlike the profile overload, a null credit is stored and saved.
        /// </summary>
        public void Update(UserCredit credit)
        {
            try
            {
                Credit = credit;
                Save();
                RefreshProfileWidget();
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User Update UserCredit () ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }

        /// <summary>
        /// The list is copied into a new collection. The unread count is taken from the argument
        /// list inside the main-thread callback, which runs later, so Save may run before the
        /// badges change; a null list makes AddRange throw, and the error is shown as a toast.
        /// </summary>
        public void Update(List<NotificationItem> notifications)
        {

            try
            {
                Notifications = new ObservableRangeCollection<NotificationItem>();
                Notifications.AddRange(notifications);

                // Badge and menu updates are UI work, so they are posted to the main thread; for
                // items with IsRead 0, 1, 0 the badges show 2.
                Device.BeginInvokeOnMainThread(
                () =>
                {
                    try
                    {
                        // update notification icon
                        var unreadIndicator = notifications
                            .Count(c => (c.IsRead == 0));

                        App.Root.RootMaster.UpdateNotificationBadge(unreadIndicator);

                        MessagingCenter.Send(this, "UpdateBadge", unreadIndicator);

                        // Update Application Icon Notification Badge in IOS and Android
                        App.Notification.SetBadge(unreadIndicator);

                    }
                    catch (Exception exc)
                    {
                        DebugHelper.WriteLine("User Update List<NotificationItem> () ===> " + exc.Message + "\n" + exc.StackTrace);
                    }
                }
                );

                Save();
            }
            catch (Exception exc)
            {
                ToastHelper.SendToastError(exc);
            }
        }
        /// <summary>
        /// Marks the stored item with the same Id as read; an unknown Id changes nothing but the
        /// badge is still recounted and saved.
        /// </summary>
        public void Update(NotificationItem notification)
        {
            try
            {
                var OldNotificationItem = Notifications
                .FirstOrDefault(x => x.Id == notification.Id);

                if (OldNotificationItem != null)
                {
                    OldNotificationItem.IsRead = 1;
                }


                SetNotificationBadge();
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User Update NotificationItem () ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }

        /// <summary>
        /// Matches the stored item's Id against the view model's IdNotification.
        /// </summary>
        public void Update(ViewModels.NotificationItemViewModel notification)
        {
            try
            {
                var OldNotificationItem = Notifications
                    .FirstOrDefault(x => x.Id == notification.IdNotification);

                if (OldNotificationItem != null)
                {
                    OldNotificationItem.IsRead = 1;
                }

                SetNotificationBadge();
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User Update NotificationItem () ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }

        public void Update(ViewModels.NotificationViewModel notification)
        {
            try
            {
                var OldNotificationItem = Notifications
                    .FirstOrDefault(x => x.Id == notification.Id);

                if (OldNotificationItem != null)
                {
                    OldNotificationItem.IsRead = 1;
                }

                SetNotificationBadge();
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User Update NotificationViewModel () ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }

        /// <summary>
        /// Forgets the deleted notifications.
        /// </summary>
        public void Update(List<ViewModels.NotificationViewModel> deletedNotifications)
        {
            try
            {
                // A deleted notification with no stored match passes null to Remove, which removes
                // nothing.
                foreach (var notification in deletedNotifications)
                    Notifications.Remove(Notifications.FirstOrDefault(x => x.Id == notification.Id));

                SetNotificationBadge();
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User Update List<NotificationViewModel> () ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }

        /// <summary>
        /// Counts stored items with IsRead 0 and pushes the count to the menu badge, the
        /// "UpdateBadge" message and the app-icon badge, then saves; if any UI step throws, the
        /// Save is skipped.
        /// </summary>
        private void SetNotificationBadge()
        {
            try
            {
                // update notification icon
                var unreadIndicator = Notifications
                    .Count(c => (c.IsRead == 0));

                App.Root.RootMaster.UpdateNotificationBadge(unreadIndicator);

                MessagingCenter.Send(this, "UpdateBadge", unreadIndicator);

                // Update Application Icon Notification Badge in IOS and Android
                App.Notification.SetBadge(unreadIndicator);

                Save();
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User SetNotificationBadge () ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }

        /// <summary>
        /// Stores the redeem flag and persists it right away.
        /// </summary>
        public void SetRedeem(bool status)
        {
            try
            {
                IsAlreadyRedeem = status;
                Save();
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User SetRedeem () ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }

        /// <summary>
        /// Resets the session fields to the signed-out defaults. AppMode, IsRamChecked, the
        /// notification thresholds, SideMenus and HomeData are kept. With clearCache true it also
        /// cancels API calls, clears PageService, wipes every cached entry (including the saved
        /// identity) and refreshes the widget. GC.Collect runs in both cases.
        /// </summary>
        public void Clear(bool clearCache = false)
        {
            try
            {
                Msisdn = null;
                SecretKey = null;
                SubscriberType = "Prepaid";
                Language = UserLanguage.Vietnamese;

                Profile = null;

                Credit = null;

                HomeProfile = null;
                IsAlreadyRedeem = false;
                prepaidDiscountValue = null;

                Balance = null;
                CallPlan = null;
                CreditLimit = null;
                ProfileColor = null;

                IsAuthenticated = false;
                IsManualLogin = false;

                Notifications = new ObservableRangeCollection<NotificationItem>();

                if (clearCache)
                {
                    APIService.CancelAll();
                    PageService.RemoveAll();
                    CacheService.RemoveAll();
                    RefreshProfileWidget();
                }

                GC.Collect();
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User Clear () ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }

        public void DeezerLogout()
        {
        }

        /// <summary>
        /// With isFirst true the change is tracked under the Setting category, once through this
        /// object and once through App.GoogleAdWord. The culture is then set on App.Localize,
        /// TextResources and the community toolkit's LocalizationResourceManager, so text bound
        /// through that manager picks up the new language.
        /// </summary>
        public void ChangeLanguage(UserLanguage language, bool isFirst = true)
        {

            try
            {
                if (isFirst == true)
                {
                    //track event language
                    GoogleAnalyticService.TrackEvent(this, "Setting", "Change Language", language.ToString());
                    GoogleAnalyticService.TrackEvent(App.GoogleAdWord, "Setting", "Change Language", language.ToString());
                }

                Language = language;
                App.Localize.SetCulture(language);
                BelreNo.Localization.TextResources.Culture = App.Localize.GetCulture();
                Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager.Current.CurrentCulture = BelreNo.Localization.TextResources.Culture;

                APIService.CancelAll();
                PageService.RemoveAll();

                Save();

                GC.Collect();
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User ChangeLanguage () ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }

        /// <summary>
        /// Only switches to Light and never back to Normal, and it marks the RAM check as done
        /// either way.
        /// </summary>
        public void SetLowDevice(bool isLowDevice)
        {
            if (isLowDevice)
                ChangeAppMode(UserAppMode.Light);
            IsRamChecked = true;
        }

        /// <summary>
        /// The mode is assigned first, then pending API calls are cancelled and PageService cleared
        /// before the new mode is saved.
        /// </summary>
        public void ChangeAppMode(UserAppMode appMode)
        {
            try
            {
                AppMode = appMode;

                APIService.CancelAll();
                PageService.RemoveAll();

                Save();
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User ChangeAppMode () ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }

        /// <summary>
        /// Does nothing off Android, and App.Widget may be null; errors are logged.
        /// </summary>
        public void RefreshProfileWidget()
        {
            try
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    App.Widget?.RefreshProfile();
                }
            }
            catch (Exception exc)
            {
                DebugHelper.WriteLine("User RefreshProfileWidget () ===> " + exc.Message + "\n" + exc.StackTrace);
            }
        }
    }
}
