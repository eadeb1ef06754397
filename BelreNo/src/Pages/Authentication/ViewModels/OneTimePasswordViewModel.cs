/*
 * Drives the one-time-password login screen. The constructor starts the countdown at once, so a
 * resend is blocked as soon as the screen opens. RequestOtp asks for a new code only when nothing
 * is busy and no countdown is running, and it restarts the countdown on success. LoginWithOtp
 * sends the phone number and code, saves the user, opens PersonalizationPage and logs analytics.
 * Failures are reported through ErrorMessage.
 */
using BelreNo.Models.Account;
using BelreNo.Pages.Account;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelreNo.Pages.Authentication.ViewModels
{
    public class OneTimePasswordViewModel : BaseViewModel
    {
        #region Constructor

        public OneTimePasswordViewModel()
        {
            StartTimer();
        }

        #endregion Constructor

        #region Properties

        private int countdownThreshold;
        private string phoneNumber;
        private string countdown = "00:00";
        private bool timerIsRunning;
        private string errorMessage;

        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { SetProperty(ref phoneNumber, value); }
        }

        public string Countdown
        {
            get { return countdown; }
            set { SetProperty(ref countdown, value); }
        }

        public bool TimerIsRunning
        {
            get { return timerIsRunning; }
            set { SetProperty(ref timerIsRunning, value); }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            // Any assignment, even null, sets IsError to true. That is why both methods clear
            // IsError first and then assign a message only when something fails.
            set { IsError = true; SetProperty(ref errorMessage, value); }
        }

        #endregion Properties

        #region Methods

        internal async void RequestOtp()
        {
            // IsError is cleared before the busy check, so even a call that is turned away hides
            // the previous error.
            IsError = false;

            if (IsBusy)
            {
                return;
            }

            // A resend is refused until the countdown reaches zero.
            if (TimerIsRunning)
            {
                return;
            }

            IsBusy = true;

            try
            {
                var data = await AuthService.RequestOtp(PhoneNumber);

                if (data?.Status ?? false)
                {
                    StartTimer();
                }
                else
                {
                    ErrorMessage = TextResources.UnableToConnectTryAgain;
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(RequestOtp));
                ErrorMessage = TextResources.UnableToConnectTryAgain;
            }
            finally
            {
                IsBusy = false;
            }
        }

        internal async void LoginWithOtp(string otp)
        {
            IsError = false;

            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // Reads the backing field, which holds the same value as PhoneNumber.
                var data = await AuthService.LoginWithOtp(phoneNumber, otp);

                if (data != null)
                {
                    if (data.Status)
                    {
                        // Save user.
                        await AppPreferences.SaveUser(data);

                        // Navigate to personalization page.
                        await Utils.NavigationService.Push(new PersonalizationPage(true), false);

                        // The login is logged twice: once as "Login" with a single parameter, and
                        // once as "login" with a parameter dictionary.
                        AnaltyticsService.LogEvent("Login", "Method", "Phone Number");

                        AnaltyticsService.LogEvent("login", new Dictionary<string, string>()
                        {
                            { "method" , "Phone Number" }
                        });

                    }
                    else
                    {
                        // When the status is false, the server's own message is shown.
                        ErrorMessage = data.Message;
                    }
                }
                else
                {
                    ErrorMessage = TextResources.UnableToConnectTryAgain;
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(LoginWithOtp));
                ErrorMessage = TextResources.UnableToConnectTryAgain;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns early while a countdown runs, so only one device timer is active at a time.
        /// </summary>
        private void StartTimer()
        {
            try
            {
                if (TimerIsRunning)
                {
                    return;
                }

                TimerIsRunning = true;

                // Starts at 31, so the first tick one second later shows 00:30. The display then
                // counts down to 00:00 over 31 ticks, and until the first tick it shows the
                // initial "00:00".
                countdownThreshold = 31;


                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    if (countdownThreshold > 0)
                    {
                        countdownThreshold--;

                        // The colon is escaped for the TimeSpan custom format. For example, 30
                        // seconds formats as "00:30".
                        Countdown = TimeSpan.FromSeconds(countdownThreshold).ToString("mm\\:ss");
                    }

                    // Once the count reaches zero, the callback returns false, which stops the
                    // device timer and lets RequestOtp run again.
                    TimerIsRunning = countdownThreshold != 0;

                    return TimerIsRunning;
                });
            }
            catch (Exception e)
            {
                Logger.SendExecption(e);
            }
        }

        #endregion Methods
    }
}
