/*
 * Signs users in and up against the member API, keeps the returned credentials and profile fields
 * in SettingSave, and builds the email popups shown after sign-up or email addition. SignIn and
 * SignUp store Account and AccessToken first. When the server reports an unactivated account, they
 * show a step-three popup and then run a CheckActivationAccountWorker set up with
 * CheckActivationAccount. CheckActivationAccount signs in again with those stored values; on
 * success it marks the account activated and announces it through MessagingCenter. Every method
 * logs and swallows its own exceptions, returning false or null instead.
 */
using BelreNo.Apis;
using BelreNo.ConstantValues;
using BelreNo.Controls.Popups;
using BelreNo.Enums;
using BelreNo.Extensions;
using BelreNo.Models;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class AccountService
    {
        /// <summary>
        /// Returns true only when the server answers SUCCESS. A refused terms check, an unactivated
        /// account, any other code and any exception all give false; for an unactivated account
        /// that happens after the popup and activation check have run.
        /// </summary>
        public static async Task<bool> SignIn(SignInSignUpAction action)
        {
            try
            {
                // Both values are copied into locals first because SettingSave.Clear below wipes
                // them, and they are written back from these locals afterwards.
                var username = SettingSave.Account;
                var token = SettingSave.AccessToken;

                // The token is encrypted with the username as second argument before sending, and
                // this encrypted form is what gets stored back as AccessToken, so
                // CheckActivationAccount later sends exactly the same value.
                token = SecurityDataUtil.Encrypt(token, username);

                var response = await MemberApis.Instance.SignIn(username, token);

                if (response.Code == ApiCodes.TERM_NOT_ACCEPTED)
                {
                    // Clearing every stored setting here leaves the user signed out before false
                    // is returned.
                    await SettingSave.Clear();
                    return false;
                }

                if (response.Code == ApiCodes.SUCCESS)
                {
                    await SettingSave.Clear();

                    SettingSave.Account = username;
                    SettingSave.AccessToken = token;

                    SettingSave.UserId = response.Data.UserId;
                    SettingSave.UserName = response.Data.UserName;
                    SettingSave.UserAvatar = response.Data.UserAvatarUrl;
                    SettingSave.TotalPoint = response.Data.TotalPoint;

                    SettingSave.IsActivated = true;

                    return true;
                }
                else if (response.Code == ApiCodes.ACCOUNT_NOT_ACTIVATED)
                {
                    // just logged in with server, wait for active email, check again
                    SettingSave.Account = username;
                    SettingSave.AccessToken = token;

                    // actionResult starts true, so an action not listed in the switch still starts
                    // the activation worker, just without a popup; a false result from InsertAsync
                    // skips the worker.
                    var actionResult = true;
                    switch (action)
                    {
                        case SignInSignUpAction.ActivationFacebook:
                        case SignInSignUpAction.ActivationFacebookWithoutAnimation:

                            actionResult = await PopupNavigation.Instance.InsertAsync(new FacebookPopupStepThree(true, false));

                            break;
                        case SignInSignUpAction.ActivationFacebookFirstSignIn:
                        case SignInSignUpAction.ActivationFacebookFirstSignInWithoutAnimation:

                            // Differs from the case above only in the second argument, true for a
                            // first sign-in.
                            actionResult = await PopupNavigation.Instance.InsertAsync(new FacebookPopupStepThree(true, true));

                            break;
                        case SignInSignUpAction.ActivationGoogleWithoutAnimation:
                        case SignInSignUpAction.ActivationGoogle:

                            actionResult = await PopupNavigation.Instance.InsertAsync(new GooglePopupStepThree(true));

                            break;
                        default:
                            break;
                    }

                    if (actionResult)
                    {
                        // The worker is handed CheckActivationAccount, which re-signs in with the
                        // Account and AccessToken stored just above, so those writes must come
                        // before this point.
                        var worker = new CheckActivationAccountWorker();
                        worker.Setup(CheckActivationAccount);
                        await worker.ExecuteAsync();
                    }
                }

                // Also reached for any code other than SUCCESS, TERM_NOT_ACCEPTED or
                // ACCOUNT_NOT_ACTIVATED, in which case no setting is changed.
                return false;
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("AccountService SignIn() ===> " + e.Message + "\n" + e.StackTrace, true);
                return false;
            }
        }

        /// <summary>
        /// A null gender is also turned into 2 in the request, the same as the default.
        /// </summary>
        public static async Task<bool> SignUp(SignInSignUpAction action, string avatarUrl, string email, bool passwordIsEncrypted, string password, string name, int phoneAreaCode, int phoneNumber, int? gender = 2)
        {
            try
            {
                var deviceToken = SettingSave.DeviceToken;

                // When passwordIsEncrypted is true, both password and device token go through
                // SecurityDataUtil.Encrypt with the email as second argument; otherwise both are
                // sent as given. The password after this step is what is later stored as
                // AccessToken.
                if (passwordIsEncrypted)
                {
                    password = SecurityDataUtil.Encrypt(password, email);
                    deviceToken = SecurityDataUtil.Encrypt(deviceToken, email);
                }

                // Mobile joins the two ints as text, so area code 84 and number 912345678 give
                // "84912345678".
                var userRequest = new User
                {
                    Email = email,
                    Password = password,
                    Name = name,
                    Mobile = phoneAreaCode + phoneNumber.ToString(),
                    Gender = gender ?? 2,
                    DeviceToken = deviceToken
                };

                var resultResponse = await MemberApis.Instance.SignUpWithUserId(userRequest);

                if (resultResponse.Code == ApiCodes.SUCCESS)
                {
                    // Clearing before the writes removes every value left by an earlier account;
                    // email and password are parameters, so the clear does not affect them.
                    await SettingSave.Clear();

                    SettingSave.Account = email;
                    SettingSave.AccessToken = password;

                    SettingSave.UserId = resultResponse.Data.UserId;
                    SettingSave.UserName = resultResponse.Data.UserName;
                    SettingSave.UserAvatar = resultResponse.Data.UserAvatarUrl;
                    SettingSave.TotalPoint = resultResponse.Data.TotalPoint;
                    // Unlike SignIn and CheckActivationAccount, this success path also stores
                    // TotalRefCode.
                    SettingSave.TotalRefCode = resultResponse.Data.TotalRefCode;

                    SettingSave.IsActivated = true;

                    return true;
                }
                else if (resultResponse.Code == ApiCodes.ACCOUNT_NOT_ACTIVATED)
                {
                    // Unlike the success path, settings are not cleared here, so only Account and
                    // AccessToken are overwritten before the activation check reads them.
                    SettingSave.Account = email;
                    SettingSave.AccessToken = password;

                    var actionResult = true;
                    switch (action)
                    {
                        case SignInSignUpAction.ActivationFacebook:
                        case SignInSignUpAction.ActivationFacebookWithoutAnimation:

                            actionResult = await PopupNavigation.Instance.InsertAsync(new FacebookPopupStepThree(false));

                            break;
                        case SignInSignUpAction.ActivationGoogleWithoutAnimation:
                        case SignInSignUpAction.ActivationGoogle:

                            actionResult = await PopupNavigation.Instance.InsertAsync(new GooglePopupStepThree(false));

                            break;
                        default:
                            break;
                    }

                    if (actionResult)
                    {
                        var worker = new CheckActivationAccountWorker();
                        worker.Setup(CheckActivationAccount);
                        await worker.ExecuteAsync();
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("AccountService SignUp() ===> " + e.Message + "\n" + e.StackTrace, true);
                return false;
            }
        }

        /// <summary>
        /// Always encrypts both password and device token, unlike SignUp, where this depends on a
        /// flag. The returned popup gets PassedParams only for SUCCESS or ACCOUNT_NOT_ACTIVATED;
        /// any other code yields a popup with PassedParams as constructed. Null is returned only
        /// after an exception.
        /// </summary>
        public static async Task<EmailPopupStepOne> SignUpEmail(string name, int phoneAreaCode, int phoneNumber, string userAddress, int? gender, string emailPassword, string email)
        {
            try
            {
                var password = SecurityDataUtil.Encrypt(emailPassword, email);
                var deviceToken = SecurityDataUtil.Encrypt(SettingSave.DeviceToken, email);

                var userRequest = new User
                {
                    Email = email,
                    Password = password,
                    Name = name,
                    Mobile = phoneAreaCode + phoneNumber.ToString(),
                    Gender = gender ?? 2,
                    Address = userAddress,
                    DeviceToken = deviceToken
                };

                var userResult = await MemberApis.Instance.SignUpWithUserId(userRequest);

                var popup = new EmailPopupStepOne();
                if (userResult.Code == ApiCodes.SUCCESS)
                {
                    popup.PassedParams = new ArgumentsToPassEmailPopupStepOne
                    {
                        EmailResult = EmailResult.Success,
                        ResultMessage = BelreNo.Localization.TextResources.Success,
                        NextAction = SignUpNextAction.SignOut
                    };
                }
                else if (userResult.Code == ApiCodes.ACCOUNT_NOT_ACTIVATED)
                {
                    popup.PassedParams = new ArgumentsToPassEmailPopupStepOne
                    {
                        EmailResult = EmailResult.Check,
                        ResultMessage = BelreNo.Localization.TextResources.HadAnAccountEmail,
                        NextAction = SignUpNextAction.SignOut
                    };
                }

                // Account and the encrypted password are stored whatever code came back, without
                // clearing other settings.
                SettingSave.Account = email;
                SettingSave.AccessToken = password;

                return popup;
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("AccountService SignUpEmail() ===> " + e.Message + "\n" + e.StackTrace, true);
                return null;
            }
        }

        /// <summary>
        /// Sends the email and encrypted password to the email-addition endpoint and returns the
        /// response Data unchanged. Any exception gives null, which the resend handler in
        /// EmailPopupStepTwo reports as failure.
        /// </summary>
        public static async Task<UserLogin> AddEmailLogin(string email, string emailPassword = null)
        {
            try
            {
                var userRequest = new User
                {
                    Email = email,
                    Password = SecurityDataUtil.Encrypt(emailPassword, email)
                };

                var response = await MemberApis.Instance.SignUpEmailAddition(userRequest);

                return response.Data;
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("AccountService AddEmailLogin() ===> " + e.Message + "\n" + e.StackTrace, true);
                return null;
            }
        }

        /// <summary>
        /// Sends only the email. Any response that does not throw is shown as success with
        /// NextAction SignIn, whatever its code; server refusals arrive as
        /// HttpErrorResponseException and are mapped by error code below.
        /// </summary>
        public static async Task<EmailPopupStepOne> AddEmailLoginV2(string email)
        {
            try
            {
                var userRequest = new User
                {
                    Email = email
                };

                var response = await MemberApis.Instance.SignUpEmailAddition(userRequest);

                return new EmailPopupStepOne
                {
                    PassedParams = new ArgumentsToPassEmailPopupStepOne
                    {
                        EmailResult = EmailResult.Success,
                        ResultMessage = BelreNo.Localization.TextResources.Success,
                        NextAction = SignUpNextAction.SignIn
                    }
                };
            }
            catch (HttpErrorResponseException e)
            {
                // EXISTED_EMAIL1 becomes a Conflict result that keeps the user on the current
                // step.
                if (e.Error.Code == ApiCodes.EXISTED_EMAIL1)
                {
                    return new EmailPopupStepOne
                    {
                        PassedParams = new ArgumentsToPassEmailPopupStepOne
                        {
                            EmailResult = EmailResult.Conflict,
                            ResultMessage = BelreNo.Localization.TextResources.ExistedEmail,
                            NextAction = SignUpNextAction.StayHere
                        }
                    };
                }
                else if (e.Error.Code == ApiCodes.EXISTED_EMAIL2)
                {
                    var attempt = 0;
                    var timeEntry = Convert.ToString($"");

                    // When the error body has no data object, timeEntry and attempt keep their
                    // initial values and ResendAttempt ends up 0.
                    if (e.Response.ContainsKey("data"))
                    {
                        timeEntry = Convert.ToString(e.Response["data"]["time_re_entry"]);
                        // A non-numeric attempt makes int.Parse throw; because that happens inside
                        // this catch block, the catch (Exception) below does not handle it, and it
                        // reaches the caller.
                        attempt = int.Parse(Convert.ToString(e.Response["data"]["attempt"]));
                    }

                    // Replace swaps every {time_re_entry} in the EmailHaveLogin text for
                    // timeEntry; with a time_re_entry of "X" each placeholder becomes "X".
                    return new EmailPopupStepOne
                    {
                        PassedParams = new ArgumentsToPassEmailPopupStepOne
                        {
                            EmailResult = EmailResult.HaveLogin,
                            ResultMessage = BelreNo.Localization.TextResources.EmailHaveLogin.Replace("{time_re_entry}", $"{timeEntry}"),
                            NextAction = SignUpNextAction.StayHere,
                            ResendAttempt = attempt
                        },
                    };
                }
                else if (e.Error.Code == ApiCodes.EXISTED_EMAIL3)
                {
                    var popup = new EmailPopupStepTwo(null, Convert.ToString(e.Response["message"]));

                    popup.EmailText = Convert.ToString(e.Response["message"]);

                }

                // Reached by every error code except EXISTED_EMAIL1 and EXISTED_EMAIL2, which
                // return above.
                return null;
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("AccountService AddEmailLoginV2() ===> " + e.Message + "\n" + e.StackTrace, true);
                return null;
            }
        }

        public static async Task<bool> ChangeAccount(SignInSignUpAction action, string email, string password, string name, int phoneAreaCode, int phoneNumber, int? gender = 0)
        {
            try
            {
                var userRequest = new User
                {
                    Email = email,
                    Password = password,
                    Name = name,
                    Mobile = phoneAreaCode + phoneNumber.ToString(),
                    Gender = gender ?? 2
                };


                return false;
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("AccountService ChangeAccount() ===> " + e.Message + "\n" + e.StackTrace, true);
                return false;
            }
        }

        /// <summary>
        /// Does nothing once IsActivated is set, so calls after activation make no request.
        /// Otherwise it signs in with Account and AccessToken exactly as stored. On SUCCESS it
        /// refreshes the profile fields, sets IsActivated and sends a message; any other code
        /// leaves every setting unchanged and the flag false.
        /// </summary>
        public static async Task CheckActivationAccount(bool isAutoSignIn = false)
        {
            if (SettingSave.IsActivated)
                return;

            try
            {
                var response = await MemberApis.Instance.SignIn(SettingSave.Account, SettingSave.AccessToken);
                if (response.Code == ApiCodes.SUCCESS)
                {
                    SettingSave.UserId = response.Data.UserId;
                    SettingSave.UserName = response.Data.UserName;
                    SettingSave.UserAvatar = response.Data.UserAvatarUrl;
                    SettingSave.TotalPoint = response.Data.TotalPoint;

                    SettingSave.IsActivated = true;

                    // Send infers string as the sender type, so subscribers must subscribe with
                    // string and the matching message name, AUTOSIGNIN or AUTH, chosen by
                    // isAutoSignIn.
                    if (isAutoSignIn)
                    {
                        MessagingCenter.Send(ServiceString.ACTIVATION_ACCOUNT_MSGCENTER, ServiceString.ACTIVATION_ACCOUNT_AUTOSIGNIN);
                    }
                    else
                    {
                        MessagingCenter.Send(ServiceString.ACTIVATION_ACCOUNT_MSGCENTER, ServiceString.ACTIVATION_ACCOUNT_AUTH);
                    }
                }
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("AccountService CheckActivationAccount() ===> " + e.Message + "\n" + e.StackTrace, true);
            }
        }
    }
}
