/*
 * Wraps the account, login, profile, top-up and payment endpoints of the backend as static calls
 * on the shared APIService base. Each method reads the signed-in identity from App.Identity and
 * device details from App.DeviceInfo or App.NativeHelper. It merges them with its own arguments
 * into an anonymous request body or a query string, and passes that to the inherited POST,
 * POST_HTTP, GET or GET_Stringtype helper. Most methods first write the process-wide
 * Settings.APISecure flag as "0" or "1". Because that flag is shared, a method that skips the
 * write runs with whatever value the previous call left behind. Paths are either relative or
 * prefixed with Constant.BASE_API, and how each form is resolved is left to those helpers.
 */
using BelreNo.Account;
using BelreNo.API;
using BelreNo.Helpers;
using BelreNo.Models;
using BelreNo.Models.User;
using BelreNo.Services.API;
using BelreNo.Services.API.Account;
using BelreNo.Socials;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class AccountService : APIService
    {
        /// <summary>
        /// Posts an OTT push-notification request. The session id is sent twice, under both uuid
        /// and sessionId. Settings.APISecure is not written here, so the request uses whatever
        /// value the last call left.
        /// </summary>
        public static Task<OTTResponse> OTTCall(string sessionId, string sender, string receiver)
        {
            // The path is relative, so it is resolved by the base POST helper rather than prefixed
            // with Constant.BASE_API here.
            const string controller = "push-notification/ott";

            // The language cast to int needs App.Identity to be set, and deviceID is read without
            // a null check. In practice the call therefore needs a signed-in identity, even though
            // other fields use ?. lookups.
            return POST<OTTResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                language = (int)App.Identity?.Language,
                secretKey = App.Identity?.SecretKey,
                deviceID = App.Identity.Imei,
                deviceModel = App.DeviceInfo.Model,
                platform = App.DeviceInfo.Version,
                sender,
                receiver,
                uuid = sessionId,
                sessionId

            });
        }
    
        /// <summary>
        /// Try to autoregistration login (v2.0)
        /// </summary>
        /// <returns>Async result.</returns>
        /// <param name="isManualLogin">indicate under check manual login or not</param>
        public static Task<User> AutoLogin(bool isManualLogin = true)
        {
            // Starts empty and is then overwritten by the stored msisdn, so the initial value is
            // never sent.
            var prepMsisdn = "";
            // The flag is written before the request is built, so POST_HTTP sees "0" for this call
            // and for any later call that does not set its own value.
            Settings.APISecure = "0";

            prepMsisdn = App.Identity?.Msisdn;
            // An empty stored msisdn is turned into null, so the body carries no msisdn at all
            // rather than an empty string.
            if(StringHelpers.IsEmpty(prepMsisdn))
            {
                prepMsisdn = null;
            }

			// The msisdn is only sent when isManualLogin is false. With the default of true,
			// msisdn is always null and the server gets only device details. Unlike most calls
			// here, this one goes through POST_HTTP.
			return POST_HTTP<User>("login/auto-login", new
            {
                deviceID = App.Identity?.Imei,
                msisdn = isManualLogin ? null : prepMsisdn,
                deviceModel = App.DeviceInfo.Model,
				brand = App.NativeHelper.GetDeviceManufacturer,
                platform = App.DeviceInfo.Version,
            });
        }

        /// <summary>
        /// Will check the network for Deezer available only
        /// </summary>
        /// <returns>The deezer.</returns>
        public static Task<DeezerResponse> CheckDeezer()
        {
            // A plain GET with no body and no Settings.APISecure write, so it inherits the flag
            // from the previous call.
            return GET<DeezerResponse>("deezer/status", true);
        }

        /// <summary>
        /// Rules:
        /// If hasUpdate=1, containsCriticalUpdate=1 force update
        /// If hasUpdate=1 show popup inform user its up to date but optional
        /// If hasUpdate=0, containsCriticalUpdate=1 show an empty screen
        /// IF all are false, just continue
        /// </summary>
        /// <returns>The auto update.</returns>
        public static Task<VersionResponse> CheckAutoUpdate()
        {
            // Forced to "0" so the version check runs regardless of the flag left by an earlier
            // secure call.
            Settings.APISecure = "0";
            // The type field is "ios" only when Device.RuntimePlatform is exactly "iOS"; every
            // other platform reports "android". The app's own build version comes from
            // Constant.Version.
            return POST<VersionResponse>("current-version", new
            {
                deviceID = App.Identity?.Imei,
                deviceModel = App.DeviceInfo?.Model,
				brand = App.NativeHelper.GetDeviceManufacturer,
				platform = App.DeviceInfo?.Version,
                type = Device.RuntimePlatform == "iOS" ? "ios" : "android",
                language = (int)App.Identity?.Language,
                msisdn = App.Identity?.Msisdn,
                currentVersion = Constant.Version
            });
        }

        /// <summary>
        /// Get points.
        /// </summary>
        /// <returns>The points.</returns>
        public static async Task<SelvirioResponse> GetPoin()
        {
            // Delegates to SelvirioService and reshapes the result. A null reply becomes null. Any
            // other reply becomes a SelvirioResponse with Status forced to true and only TotalPoin
            // copied over.
            var poin = await Services.API.SelvirioService.GetSelvirioPoin();
            return poin == null ? null : new SelvirioResponse { Status = true, StotalPoin = poin.TotalPoin };
        }
    
        /// <summary>
        /// Logout the specified msisdn.
        /// </summary>
        /// <returns>The logout.</returns>
        public static Task<AuthResponse> Logout()
        {
            // Sends only the msisdn and secret key and leaves Settings.APISecure untouched. Any
            // clearing of local identity state is left to the caller.
            return POST<AuthResponse>("login/logout", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey
            });
        }


        /// <summary>
        /// otp login / Otp Validate
        /// </summary>
        /// <returns>Async result.</returns>
        /// <param name="loginId">Msisdn.</param>
        /// <param name="credential">Otp.</param>
        public static Task<User> Login(string loginId, string credential)
        {
            // The msisdn and the OTP come from the caller, not from App.Identity, because this
            // runs before a session exists. App.Identity must still be set, since Imei and
            // Language are read from it.
            const string controller = "login/login-with-otp";

            return POST<User>(controller, new
            {
                msisdn = loginId,
                otp_code = credential,
				deviceID = App.Identity.Imei,
                deviceModel = App.DeviceInfo.Model,
                platform = App.DeviceInfo.Version,
				brand = App.NativeHelper.GetDeviceManufacturer,
                language = (int)App.Identity?.Language
            });
        }

        /// <summary>
        /// Send OTP
        /// </summary>
        /// <returns>Async result.</returns>
        /// <param name="msisdn">Msisdn.</param>
        public static Task<AuthResponse> GetOTP(string msisdn)
        {
            // Trim whitespace from input phone number
            msisdn = msisdn.Trim();

            // The msisdn is trimmed first, so a null argument throws before any request is made.
            // For example, " 0912345678 " is sent as "0912345678".
            const string controller = "login/otp-request";

            return POST<AuthResponse>(controller, new
            {
                msisdn = msisdn,
                deviceID = App.Identity.Imei,
                language = (int)App.Identity?.Language
            });
        }

        /// <summary>
        /// Gets the profile.
        /// </summary>
        /// <returns>Async result.</returns>
        public static Task<UserProfile> GetProfile()
        {
            // Profile, credit and reload calls share one body shape of identity fields plus
            // APIService.CallPlan, and all of them set the flag to "1".
            Settings.APISecure = "1";

            const string controller = "profile/profile";

            // The trailing true goes to the base POST helper's third parameter; its meaning lies
            // in APIService.
            return POST<UserProfile>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                deviceID = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscribertype = App.Identity?.SubscriberType,
                callplan = APIService.CallPlan,
            }, true);
        }


        /// <summary>
        /// Gets the credit.
        /// </summary>
        /// <returns>Async result.</returns>
        /// <param name="accountNumber">Account number.</param>
        public static Task<UserCredit> GetCredit(string accountNumber)
        {
            // packageName is always sent as an empty string, and accountNumber is passed through
            // unchanged under its own name.
            Settings.APISecure = "1";
            const string controller = "credit/remaining";

            // Like GetProfile, this passes true as the third POST argument.
            return POST<UserCredit>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                deviceID = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscribertype = App.Identity?.SubscriberType,
                callplan = APIService.CallPlan,              
				packageName = string.Empty,
                accountNumber
            }, true);
        }

        /// <summary>
        /// Reload voucher
        /// </summary>
        /// <returns>The reload.</returns>
        /// <param name="vouchercode">Vouchercode.</param>
        public static Task<AuthResponse> Reload(string vouchercode, string serialnumber = null)
        {
            // serialnumber defaults to null and is placed in the body in every case, so callers
            // without a serial number still send the field.
            Settings.APISecure = "1";

            const string controller = "profile/reload";

            return POST<AuthResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                deviceID = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscribertype = App.Identity?.SubscriberType,
                callplan = APIService.CallPlan,
                vouchercode,
                serialnumber
            });
        }


        /// <summary>
        /// The language comes from the argument, not from App.Identity. This lets the server switch
        /// to the new value before the local identity is updated. The flag is set to "0", unlike
        /// the neighbouring profile calls.
        /// </summary>
        public static Task<AuthResponse> ChangeLanguage(int language)
        {
            Settings.APISecure = "0";

            return POST<AuthResponse>("setting/change-language", new
            {
                msisdn = App.Identity?.Msisdn,
                deviceID = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language,
                subscribertype = App.Identity?.SubscriberType,
                callplan = APIService.CallPlan
            });
        }

        /// <summary>
        /// Sends the new email address together with the full identity and call-plan body under the
        /// secure flag.
        /// </summary>
        public static Task<AuthResponse> ChangeEmail(string email)
        {
            Settings.APISecure = "1";

            const string controller = "email/change";

            return POST<AuthResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                deviceID = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscribertype = App.Identity?.SubscriberType,
                callplan = APIService.CallPlan,
                email
            });

        }

        /// <summary>
        /// Fetches the user's stored UI mode with only msisdn and secret key. It does not write
        /// Settings.APISecure.
        /// </summary>
        public static Task<AuthResponse> GetUIType()
        {
            return POST<AuthResponse>("ui-version", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey
            });
        }

        /// <summary>
        /// The mode is sent as the text of appMode.GetHashCode(). For an int-backed enum this is
        /// its numeric value, so a member whose value is 2 is sent as "2".
        /// </summary>
        public static Task<AuthResponse> SetUIType(UserAppMode appMode)
        {
            return POST<AuthResponse>("ui-save", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                mode = appMode.GetHashCode().ToString()
            });
        }

        /// <summary>
        /// versionData defaults to 1 and drops to 0 only when an identity exists and its AppMode is
        /// Revamp. So a missing identity or any other mode requests version 1.
        /// </summary>
        public static Task<RevampModel> GetHomeRevampData(bool cachePriority)
        {
            int versionData = 1;
            Settings.APISecure = "1";

            if (App.Identity != null && App.Identity.AppMode == UserAppMode.Revamp)
            {
                versionData = 0;
            }

            const string controller = "homescreen/profile";
            // cachePriority and its negation are passed as the last two POST arguments, so exactly
            // one of them is true for any call.
            return POST<RevampModel>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscribertype = App.Identity?.SubscriberType,
                version = versionData,
                callplan = APIService.CallPlan,
                deviceID=App.Identity?.Imei
            }, !cachePriority, cachePriority);
        }

        /// <summary>
        /// Forwards to SelvirioService.GetSelvirioUrl. This differs from GetSelvirioUrl further
        /// down, which posts directly to a BASE_API path and returns a SelvirioModel.
        /// </summary>
        public static Task<SelvirioSeemlesLoginResponse> GetURLSelvirio()
        {
            return Services.API.SelvirioService.GetSelvirioUrl();
        }
        /// <summary>
        /// The three transaction lists (today, history, voucher top-ups) post the same body and
        /// differ only in path. SubscriberType is read without a null check, so App.Identity must
        /// be set.
        /// </summary>
        public static Task<List<TransactionModel>> GetTodayTransaction()
        {
            Settings.APISecure = "1";
            const string controller = "profile/package-purchase-today";

            return POST<List<TransactionModel>>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                subscribertype = App.Identity.SubscriberType,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language
            });
        }
        /// <summary>
        /// Same body as GetTodayTransaction; only the path selects the full package purchase
        /// history.
        /// </summary>
        public static Task<List<TransactionModel>> GetTransactionHistory()
        {
            Settings.APISecure = "1";
            const string controller = "profile/package-purchase-history";

            return POST<List<TransactionModel>>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                subscribertype = App.Identity.SubscriberType,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language
            });
        }
        /// <summary>
        /// Same body again, sent to the voucher top-up history path.
        /// </summary>
        public static Task<List<TransactionModel>> GetVoucherHistory()
        {
            Settings.APISecure = "1";
            const string controller = "profile/voucher-topup-history";
            return POST<List<TransactionModel>>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                subscribertype = App.Identity.SubscriberType,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language
            });
        }
        /// <summary>
        /// Transfers credit to another number. The target and an integer amount come from the
        /// caller, while the sender is the signed-in msisdn.
        /// </summary>
        public static Task<APIResponse> TransferPulsa(string _targetMsisdn, int _amount)
        {
            Settings.APISecure = "1";
            const string controller = "product/transfer-pulsa";
            return POST<APIResponse>(controller, new

            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                targetmsisdn = _targetMsisdn,
                amount = _amount,
                language=(int)App.Identity?.Language
            });
        }
        /// <summary>
        /// Reads transfer rules with a bodiless GET and no Settings.APISecure write.
        /// </summary>
        public static Task<InfoTransferResponse> TransferPulsaInfo()
        {
            const string controller = "product/transfer-pulsa/info";
            return GET<InfoTransferResponse>(controller, true);
        }
        /// <summary>
        /// Uses the same body as the transaction history calls and returns a list of
        /// TransferPulsaModel instead.
        /// </summary>
        public static Task<List<TransferPulsaModel>> GetTransferPulsaHistory()
        {
            Settings.APISecure = "1";

            const string controller = "profile/transfer-pulsa-history";
            return POST<List<TransferPulsaModel>>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                subscribertype = App.Identity.SubscriberType,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language
            });
        }

        /// <summary>
        /// The picture travels as a base64 string inside the JSON body under pictureBase64. The
        /// subscriber type key is capitalised here, unlike the lowercase key used by other calls.
        /// </summary>
        public static Task<UploadPhotoProfileResponse> UploadImage(string base64)
        {
            Settings.APISecure = "1";
            const string controller = "profile/picture";
            return POST<UploadPhotoProfileResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                SubscriberType = App.Identity.SubscriberType,
                pictureBase64 = base64
            });
        }

        /// <summary>
        /// Same body as UploadImage minus the picture.
        /// </summary>
        public static Task<APIResponse> RemoveProfilePicture()
        {
            Settings.APISecure = "1";

            const string controller = "profile/remove-picture";
            return POST<APIResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                SubscriberType = App.Identity.SubscriberType,
            });
        }

        /// <summary>
        /// Email and password come from the caller. Only the language is read from App.Identity,
        /// and its int cast still needs App.Identity to be set.
        /// </summary>
        public static Task<User> LoginWithEmail(string userEmail, string userPassword)
        {
            Settings.APISecure = "1";

            const string controller = "login/login-with-email";
            return POST<User>(controller, new
            {
                email = userEmail,
                password = userPassword,
                language = (int)App.Identity?.Language
            });
        }

        /// <summary>
        /// Posts the token pair that CommonUser holds for the chosen social network.
        /// LoginWithSocialMediaGoogle uses the same path and adds the Google account fields.
        /// </summary>
        public static Task<User> LoginWithSocialMedia(CommonUser user)
        {
            Settings.APISecure = "1";

            const string controller = "login/login-with-social";
            return POST<User>(controller, new
            {
                socialType = user.Media,
                socialToken = user.AccessToken,
                socialTokenSecret = user.AccessTokenSecret,
                language = (int)App.Identity?.Language
            });
        }

        /// <summary>
        /// Adds email, UserID and the FamilyNme key, spelled exactly as the server reads it, on top
        /// of the generic social login body.
        /// </summary>
        public static Task<User> LoginWithSocialMediaGoogle(CommonUser user)
        {
            Settings.APISecure = "1";

            const string controller = "login/login-with-social";
            return POST<User>(controller, new
            {
                socialType = user.Media,
                socialToken = user.AccessToken,
                socialTokenSecret = user.AccessTokenSecret,
                email = user.Email,
                UserID = user.UserID,
                FamilyNme = user.FamilyName,
                language = (int)App.Identity?.Language
            });
        }

        /// <summary>
        /// Returns which email and social logins are linked to the account. Unlike its neighbours,
        /// language is sent without an int cast, so its form on the wire depends on how the
        /// serializer writes the Language value.
        /// </summary>
        public async static Task<EmailAndSocialModel> SocialCheck()
        {
            Settings.APISecure = "1";

            const string controller = "profile/social-check";
            return await POST<EmailAndSocialModel>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                deviceID = App.Identity?.Imei,
                subscribertype = App.Identity?.SubscriberType,
                deviceModel = App.DeviceInfo.Model,
                brand = App.DeviceInfo.Manufacturer,
                platform = App.DeviceInfo.Version,
                language = App.Identity?.Language
            });
        }

        /// <summary>
        /// The listHobby string is sent as given; any joining of several hobbies into one string is
        /// up to the caller.
        /// </summary>
        public async static Task<APIResponse> UpdateNameAndHobby(string profileName, string listHobby)
        {
            Settings.APISecure = "1";

            const string controller = "profile/update-user-profile";

            return await POST<APIResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                deviceID = App.Identity?.Imei,
                subscribertype = App.Identity?.SubscriberType,
                deviceModel = App.DeviceInfo.Model,
                brand = App.DeviceInfo.Manufacturer,
                platform = App.DeviceInfo.Version,
                language = (int)App.Identity?.Language,
                profileName,
                listHobby
            });
        }

        /// <summary>
        /// Links an email login to the current msisdn. Verification then goes through VerifyEmail
        /// or ResendVerifyEmail.
        /// </summary>
        public async static Task<APIResponse> AddEmailLogin(string emailUser)
        {
            Settings.APISecure = "1";

            const string controller = "profile/add-email";

            return await POST<APIResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                deviceID = App.Identity?.Imei,
                subscribertype = App.Identity?.SubscriberType,
                deviceModel = App.DeviceInfo.Model,
                brand = App.DeviceInfo.Manufacturer,
                platform = App.DeviceInfo.Version,
                language = (int)App.Identity?.Language,
                email = emailUser
            });
        }

        /// <summary>
        /// tokenSecretSocial defaults to null for networks that use only an access token, and it is
        /// sent in the body either way.
        /// </summary>
        public async static Task<APIResponse> AddSocialLogin(string socialType, string tokenSocial, string tokenSecretSocial = null)
        {
            Settings.APISecure = "1";

            const string controller = "profile/add-social";

            return await POST<APIResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                deviceID = App.Identity?.Imei,
                subscribertype = App.Identity?.SubscriberType,
                deviceModel = App.DeviceInfo.Model,
                brand = App.DeviceInfo.Manufacturer,
                platform = App.DeviceInfo.Version,
                language = (int)App.Identity?.Language,
                socialType = socialType,
                socialToken = tokenSocial,
                socialTokenSecret = tokenSecretSocial
            });
        }

        /// <summary>
        /// Posts to the same add-social path as AddSocialLogin, adding email, UserID and FamilyNme,
        /// which mirrors LoginWithSocialMediaGoogle.
        /// </summary>
        public async static Task<APIResponse> AddSocialLoginWithGoogle(string socialType, string tokenSocial, string emailId, string userID, string FamilyNme, string tokenSecretSocial = null)
        {
            Settings.APISecure = "1";

            const string controller = "profile/add-social";

            return await POST<APIResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                deviceID = App.Identity?.Imei,
                subscribertype = App.Identity?.SubscriberType,
                deviceModel = App.DeviceInfo.Model,
                brand = App.DeviceInfo.Manufacturer,
                platform = App.DeviceInfo.Version,
                language = (int)App.Identity?.Language,
                socialType = socialType,
                socialToken = tokenSocial,
                email = emailId,
                UserID = userID,
                FamilyNme = FamilyNme,
                socialTokenSecret = tokenSecretSocial
            });
        }

        /// <summary>
        /// Sets an email-login password for an account that is already identified by msisdn and
        /// secret key.
        /// </summary>
        public async static Task<APIResponse> SetEmailPassword(string passwordEmail)
        {
            Settings.APISecure = "1";

            const string controller = "profile/set-email-password";

            return await POST<APIResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                deviceID = App.Identity?.Imei,
                subscribertype = App.Identity?.SubscriberType,
                deviceModel = App.DeviceInfo.Model,
                brand = App.DeviceInfo.Manufacturer,
                platform = App.DeviceInfo.Version,
                language = (int)App.Identity?.Language,
                password = passwordEmail
            });
        }

        /// <summary>
        /// typePassword must be non-null, because Equals is called on it. The value "1" selects the
        /// branch that proves identity with the old password. Any other value sends App.token in
        /// place of the old password.
        /// </summary>
        public async static Task<APIResponse> ChangeEmailPassword(string typePassword, string oldPassword, string newPassword)
        {
            Settings.APISecure = "1";
            if (typePassword.Equals("1"))
            {
                const string controller = "profile/change-password";

                // The @new escape lets the anonymous type have a property literally named "new"
                // alongside "old".
                return await POST<APIResponse>(controller, new
                {
                    msisdn = App.Identity?.Msisdn,
                    secretKey = App.Identity?.SecretKey,
                    deviceID = App.Identity?.Imei,
                    subscribertype = App.Identity?.SubscriberType,
                    deviceModel = App.DeviceInfo.Model,
                    brand = App.DeviceInfo.Manufacturer,
                    platform = App.DeviceInfo.Version,
                    language = (int)App.Identity?.Language,
                    changetype = typePassword,
                    old = oldPassword,
                    @new = newPassword
                });
            }
            else
            {
                // Same path as the "1" branch; the server tells the two apart by changetype and by
                // whether token or old is present.
                const string controller = "profile/change-password";

                // App.token stands in for the old password, so it must already hold the value
                // obtained earlier in the reset flow.
                return await POST<APIResponse>(controller, new
                {
                    msisdn = App.Identity?.Msisdn,
                    secretKey = App.Identity?.SecretKey,
                    token = App.token,
                    deviceID = App.Identity?.Imei,
                    subscribertype = App.Identity?.SubscriberType,
                    deviceModel = App.DeviceInfo.Model,
                    brand = App.DeviceInfo.Manufacturer,
                    platform = App.DeviceInfo.Version,
                    language = (int)App.Identity?.Language,
                    changetype = typePassword,
                    @new = newPassword
                });
            }
        }

        /// <summary>
        /// Sends only the identity and device body; the server works out which account to reset
        /// from the msisdn.
        /// </summary>
        public async static Task<APIResponse> ForgotEmailPassword()
        {
            Settings.APISecure = "1";

            const string controller = "profile/forgot-password";

            return await POST<APIResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                deviceID = App.Identity?.Imei,
                subscribertype = App.Identity?.SubscriberType,
                deviceModel = App.DeviceInfo.Model,
                brand = App.DeviceInfo.Manufacturer,
                platform = App.DeviceInfo.Version,
                language = (int)App.Identity?.Language
            });
        }

        /// <summary>
        /// socialType names the login method to unlink and is sent under its own name.
        /// </summary>
        public async static Task<APIResponse> RemoveEmailAndSocialLogin(string socialType)
        {
            Settings.APISecure = "1";

            const string controller = "profile/remove-email-social";

            return await POST<APIResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                deviceID = App.Identity?.Imei,
                subscribertype = App.Identity?.SubscriberType,
                deviceModel = App.DeviceInfo.Model,
                brand = App.DeviceInfo.Manufacturer,
                platform = App.DeviceInfo.Version,
                language = (int)App.Identity?.Language,
                socialType
            });
        }
        /// <summary>
        /// Unlike most paths here, this one is built at run time with Constant.BASE_API, so it is a
        /// string variable rather than a const.
        /// </summary>
        public async static Task<SelvirioModel> GetSelvirioUrl()
        {
            Settings.APISecure = "1";
            string controller = Constant.BASE_API + "api/v1/selvirio/hax-url";

            return await POST<SelvirioModel>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                language = (int)App.Identity?.Language,
            });
        }
        /// <summary>
        /// Confirms an email address with the token the user received. Only msisdn and token are
        /// sent.
        /// </summary>
        public async static Task<APIResponse> VerifyEmail(string token)
        {
            Settings.APISecure = "1";
            const string controller = "profile/add-email-verify";
            return await POST<APIResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                token
            });
        }

		/// <summary>
		/// Every value is placed in the path, and the body is null. The order is signed-in msisdn,
		/// then voucher code, then target msisdn. For example "A", "V1" and "B" give
		/// "subscriber/topupnew/A/V1/B".
		/// </summary>
		public static Task<string> TopUp(string msisdn, string voucherCode)
		{
			Settings.APISecure = "1";

			return POST<string>("subscriber/topupnew/" + App.Identity.Msisdn + "/" + voucherCode + "/" + msisdn, null);
		}

        /// <summary>
        /// Re-sends the verification mail for the given address, with the usual identity and device
        /// body.
        /// </summary>
        public async static Task<APIResponse> ResendVerifyEmail(string email)
        {
            Settings.APISecure = "1";

            const string controller = "profile/resend-verification-email";

            return await POST<APIResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                deviceID = App.Identity?.Imei,
                subscribertype = App.Identity?.SubscriberType,
                deviceModel = App.DeviceInfo.Model,
                brand = App.DeviceInfo.Manufacturer,
                platform = App.DeviceInfo.Version,
                language = (int)App.Identity?.Language,
                email
            });
        }

        /// <summary>
        /// Contact details are fetched with the flag set to "0" and no body, so they work before
        /// login.
        /// </summary>
        public static Task<ContactUsDetail> GetContactUsDetail()
        {
            Settings.APISecure = "0";

            const string controller = "sysconfig/contactus/";
            return GET<ContactUsDetail>(controller, true);
        }

        /// <summary>
        /// Reads contact details from a BASE_API path, also under flag "0".
        /// </summary>
        public static Task<ContactUsDetail> GetContactUsVNM()
        {
            Settings.APISecure = "0";

            return GET<ContactUsDetail>(Constant.BASE_API + "api/v1/customercare/contactus", true);
        }
        /// <summary>
        /// Reuses the ContactUsDetail model for the store list, with STORE_LIST fixed in the path.
        /// </summary>
        public static Task<ContactUsDetail> GetStoreList()
        {
            Settings.APISecure = "0";

            return GET<ContactUsDetail>(Constant.BASE_API + "api/v1/customercare/storeList/STORE_LIST", true);
        }

        /// <summary>
        /// Identity values are appended straight into the query string, with language as its int
        /// value. App.Identity must be set for the cast.
        /// </summary>
        public static Task<Models.CampaignModel.CampaignRootMopdel> Get092()
        {
            Settings.APISecure = "1";

            const string controller = "api/v1/get092Packages?msisdn=";

            return GET<Models.CampaignModel.CampaignRootMopdel>(Constant.BASE_API+ controller + App.Identity?.Msisdn + "&lang=" + (int)App.Identity?.Language+ "&subscriberType=" + App.Identity?.SubscriberType +  "&imei=" + App.Identity?.Imei, true);
        }

        /// <summary>
        /// Does not write Settings.APISecure, so it inherits the last flag. The order id and the
        /// signed-in msisdn form the last two path segments.
        /// </summary>
        public static Task<ContactUsDetail> CheckPaymentStatus(string OderId)
        {
            string controller = "api/v1/napas//trx/paymentstatus/" + OderId + "/" + App.Identity?.Msisdn;

            return GET<ContactUsDetail>(Constant.BASE_API + controller, true);
        }

        //Napas
        public static Task<ContactUsDetail> GetOrderIdNapas(string SubscriberType, double Amount, string phonenumber)
        {
            // Sets the flag to "1", unlike the postpaid variant below.
            Settings.APISecure = "1";

            const string controller = "api/v1/napas/trx/initpayment/";

            // The amount is a double joined through its default ToString, so 50000 becomes
            // "50000". MSISDN is the number being paid for, and loginmsisdn is the signed-in one.
            string _requestUrl = Constant.BASE_API + controller + "?trxType=" + SubscriberType + "&AMOUNT=" + Amount + "&MSISDN=" + phonenumber + "&loginmsisdn=" + App.Identity?.Msisdn;
            return GET<ContactUsDetail>(_requestUrl, true);
        }

        /// <summary>
        /// Sends BILLAMOUNT and AMOUNT as separate values and adds lang. Both MSISDN and
        /// loginmsisdn are filled from App.Identity. No Settings.APISecure write happens here.
        /// </summary>
        public static Task<ContactUsDetail> GetOrderIdNapasPostpaid(string SubscriberType, double Amount, double BillAmount, string phonenumber)
        {
            string controller = Constant.BASE_API + "api/v1/napas/trx/initpayment/?trxType=" + SubscriberType + "&BILLAMOUNT=" + BillAmount + "&AMOUNT=" + Amount + "&MSISDN=" + App.Identity?.Msisdn + "&loginmsisdn=" + App.Identity?.Msisdn + "&lang=" + (int)App.Identity?.Language;
            return GET<ContactUsDetail>(controller, true);
        }

        public static Task<string> PassPrderIOdForNapasView(string OderId)
        {
            string strChange = string.Empty;
            // With no identity the ?. chain yields null, the comparison fails, and "V" is chosen.
            // Only a Language whose name is exactly "English" selects "E".
            if (App.Identity?.Language.ToString() == "English")
            {
                strChange = "E";
            }
            else
            {
                strChange = "V";
            }
            // Uses GET_Stringtype, not GET, and fixes clientAppId to MOBILE_APP, passing the order
            // id and the one-letter language code.
            return GET_Stringtype<string>(Constant.BASE_API + "api/v1/napas/pg/executepayment/?orderId=" + OderId + "&clientAppId=MOBILE_APP&lang=" + strChange, true);
        }

        /// <summary>
        /// Asks the server for a token tied to the caller's network address. It has no body and
        /// does not write Settings.APISecure.
        /// </summary>
        public static Task<AutoTokenResponse> getAutoLoginToken()
        {
            return GET<AutoTokenResponse>("generateTokenBasedOnIp", true);
        }

        public static Task<AutoTokenResponse> GetMSISDNAutoLogin(string token)
        {
            // The token is stored base64 encoded from its UTF-8 bytes; for example "ab" becomes
            // "YWI=". It is not passed to GET directly, and the setting is written before the
            // request is issued.
            Settings.AutoLoginTokenValue = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(token));
            return GET<AutoTokenResponse>("auto-login", true);
        }



        /// <summary>
        /// A bodiless GET that returns a User, the IP-based counterpart of the token flow above.
        /// </summary>
        public static Task<User> AutoLoginWithIP()
        {
            return GET<User>("autologinwithip", true);
        }
        /// <summary>
        /// Sends channel fixed to "APP" along with msisdn and language to fetch campaign offers.
        /// </summary>
        public static Task<CampaignResponse> GetCampaignOfferList()
        {
            Settings.APISecure = "1";
            const string controller = "get-cms-offerlist";

            return POST<CampaignResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                language = (int)App.Identity?.Language,
                channel = "APP"
            });
        }
        /// <summary>
        /// Activates one offer by id, with the same fixed "APP" channel as the offer list.
        /// </summary>
        public static Task<CampaignActiveResponse> CampaignActivate(string offerID)
        {
            Settings.APISecure = "1";
            const string controller = "activate-cms-offer";
            return POST<CampaignActiveResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                offerID = offerID,
                language = (int)App.Identity?.Language,
                channel = "APP"
            });
        }

        /// <summary>
        /// Tops up another number. msisdn here is the target, while loginmsisdn carries the
        /// signed-in user, and subscriber type and call plan are sent empty.
        /// </summary>
        public static Task<AuthResponse> ReloadNumber(string msisdn, string vouchercode)
        {
            Settings.APISecure = "1";
            // Logs the path before the request, so the log line appears even if the call later
            // fails.
            App.Log.WriteLine("profile/reloadanother");

            const string controller = "profile/reloadanother";

            return POST<AuthResponse>(controller, new
            {
                msisdn = msisdn,
                deviceID = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                subscribertype = "",
                callplan = "",
                vouchercode,
                loginmsisdn = App.Identity?.Msisdn
            });
        }

        /// <summary>
        /// The body holds only the list of numbers, with no identity fields.
        /// </summary>
        public static Task<ValidateNumberResponse> ValidateNumbers(List<string> numbers)
        {
            Settings.APISecure = "1";
            const string controller = "friend/validatenumbers";

            return POST<ValidateNumberResponse>(controller, new
            {
                numbers
            });
        }

        /// <summary>
        /// Checks a single number given by the caller. The path starts with a slash, unlike the
        /// relative paths elsewhere, and its handling is left to the base POST.
        /// </summary>
        public static Task<ValidateMNPNumber> ValidateMNPNumbers(string MNPNumber)
        {
            Settings.APISecure = "1";
            const string controller = "/api/v1/login/is-valid-number";

            return POST<ValidateMNPNumber>(controller, new
            {
                msisdn = MNPNumber,
                language = (int)App.Identity?.Language,
            });
        }

        /// <summary>
        /// Sends the list of invited numbers with the inviter's msisdn and language.
        /// </summary>
        public static Task<InviteFriendResponse> Invite(List<string> numbers)
        {
            Settings.APISecure = "1";
            const string controller = "friend/invite";

            return POST<InviteFriendResponse>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                language = (int)App.Identity?.Language,
                numbers
            });
        }

        /// <summary>
        /// Posts only msisdn and language to the MIC update path.
        /// </summary>
        public static Task<MicResult> MICUpdate()
        {
            Settings.APISecure = "1";
            const string controller = "mic/micupdate";

            return POST<MicResult>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                language = (int)App.Identity?.Language
            });
        }

        /// <summary>
        /// Same shape as GetSelvirioUrl, pointed at the V2U path.
        /// </summary>
        public async static Task<SelvirioModel> GetV2UUrl()
        {
            Settings.APISecure = "1";
            string controller = Constant.BASE_API + "api/v1/selvirio/V2U-url";

            return await POST<SelvirioModel>(controller, new
            {
                msisdn = App.Identity?.Msisdn,
                language = (int)App.Identity?.Language,
            });
        }
        /// <summary>
        /// Builds every argument into the path. For example "DATA", 1 and 5 give
        /// "profile/pricemappings/DATA/1/5".
        /// </summary>
        public static Task<GetSelfPackagePriceResponse> GetSelfPackagePrice(string type, int currentRenewalType, double value)
        {
            Settings.APISecure = "1";
            return GET<GetSelfPackagePriceResponse>("profile/pricemappings/" + type + "/" + currentRenewalType + "/" + value, true);
        }

        /// <summary>
        /// Builds the price list from only the non-zero voice and SMS amounts, in the order onnet
        /// voice, offnet voice, onnet SMS, offnet SMS. For example voiceon 100 with all others 0
        /// yields one DYNAMIC_ONNET_VOICE entry of 100.
        /// </summary>
        public static Task<SelfPackageModel> RegisterSelfPackage(double packageId, double data, double smson, double smsoff, double voiceon, double voiceoff, double chargingAmount, string cycle)
        {
            Settings.APISecure = "1";
            const string controller = "profile/register/";
            List<object> priceList = new List<object>();
            if (voiceon != 0)
            {
                priceList.Add(new { name = "DYNAMIC_ONNET_VOICE", pkgValue = voiceon });
            }
            if (voiceoff != 0)
            {
                priceList.Add(new { name = "DYNAMIC_OFFNET_VOICE", pkgValue = voiceoff });
            }
            if (smson != 0)
            {
                priceList.Add(new { name = "DYNAMIC_ONNET_SMS", pkgValue = smson });
            }
            if (smsoff != 0)
            {
                priceList.Add(new { name = "DYNAMIC_OFFNET_SMS", pkgValue = smsoff });
            }
            // packageId goes out as its double ToString, so 12 becomes "12". cycle is sent as
            // packageCategory.
            return POST<SelfPackageModel>(controller, new
            {
                msisdn = App.Identity.Msisdn,
                packageId = packageId.ToString(),
                packageName = "Test Self Package",
                language = (int)App.Identity?.Language,
                packageCategory = cycle,//Monthly For Monthly & Daily For Daily
                pkgPriceList = priceList,
                chargingAmount = chargingAmount,

            });
        }

        /// <summary>
        /// Reads self-package configuration from a BASE_API path with a bodiless GET.
        /// </summary>
        public static Task<GetSelfPackageConfigResponse> GetSelfPackageConfig()
        {
            Settings.APISecure = "1";
            string controller = Constant.BASE_API + "api/v1/profile/configs";
            return GET<GetSelfPackageConfigResponse>(controller, true);
        }

        /// <summary>
        /// Same base path as GetSelfPackagePrice, without the type, renewal and value segments.
        /// </summary>
        public static Task<GetSelfPackagePriceResponse> GetSelfPackagePriceMapping()
        {
            Settings.APISecure = "1";
            return GET<GetSelfPackagePriceResponse>("profile/pricemappings", true);
        }

        /// <summary>
        /// Unlike the double-based overload, this one always sends all four price entries, zeros
        /// included, and takes the package id as a string.
        /// </summary>
        public static Task<APIResponse> RegisterSelfPackage(string packageId, double smson, double smsoff, double voiceon, double voiceoff, string packageType, double chargingAmount)
        {
            Settings.APISecure = "1";
            return POST<APIResponse>("profile/register/", new
            {
                msisdn = App.Identity.Msisdn,
                packageId,
                packageName = "Test Self Package",
                packageCategory = packageType,
                pkgPriceList = new List<object>()
                {
                    new {name="DYNAMIC_ONNET_VOICE", pkgValue = voiceon },
                    new {name="DYNAMIC_OFFNET_VOICE", pkgValue = voiceoff },
                    new {name="DYNAMIC_ONNET_SMS", pkgValue = smson },
                    new {name="DYNAMIC_OFFNET_SMS", pkgValue = smsoff },
                },
                chargingAmount = chargingAmount
            });
        }

        /// <summary>
        /// Posts only the msisdn, to the get-profile-picture path, and reads the reply as
        /// ChatResponse.
        /// </summary>
        public static Task<ChatResponse> GetChatDetails()
        {

            Settings.APISecure = "1";
            return POST<ChatResponse>("profile/get-profile-picture/", new
            {
                msisdn = App.Identity.Msisdn,
            });
        }
        /// <summary>
        /// Fetches available top-up discounts for the signed-in msisdn.
        /// </summary>
        public static Task<DiscountResponseList> GetTopUpDiscount()
        {
            Settings.APISecure = "1";
            const string controller = "discount/topupdiscount";
            return POST<DiscountResponseList>(controller, new
            {
                msisdn = App.Identity.Msisdn,
                language = (int)App.Identity?.Language,
            });
        }
        public static Task<IntpaymentResponse> GetOrderIdDiscount(double afterOfferAmount, double exactAmount, string phonenumber, string itemCode = null)
        {

            // An empty itemCode is replaced with a random number from 1000000 to 9999998, since
            // Random.Next excludes its upper bound.
            if (StringHelpers.IsEmpty(itemCode))
            {
                itemCode = new System.Random().Next(1000000, 9999999).ToString();
            }
            // The discounted amount goes in AMOUNT and the undiscounted one in Actual_AMOUNT.
            // trxType is fixed to E_TOPUP and DISCOUNT to APPLICABLE. The path starts with a slash
            // after Constant.BASE_API.
            string url = Constant.BASE_API + "/api/v1/napas/trx/initpayment/?trxType=E_TOPUP&AMOUNT=" + afterOfferAmount + "&Actual_AMOUNT=" + exactAmount + "&MSISDN=" + phonenumber + "&loginmsisdn=" + App.Identity?.Msisdn + "&lang=" + (int)App.Identity?.Language + "&DISCOUNT=APPLICABLE";
            return GET<IntpaymentResponse>(url, true);
        }
     }
}
