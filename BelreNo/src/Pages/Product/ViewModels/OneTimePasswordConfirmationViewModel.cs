/*
 * Runs a one-time-password flow for a balance transfer. Init stores the target number and amount
 * and requests an OTP. A successful request starts a countdown that blocks new requests until it
 * reaches zero. SubmitOtpConfirmation then sends the entered code with the same number and amount.
 * The outcome reaches the caller through the Result TaskCompletionSource, which is set true on
 * success and false when submission throws, and the popup closes in both cases.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using Xamarin.Forms;

namespace BelreNo.Pages.Product.ViewModels
{
    public class OneTimePasswordConfirmationViewModel : BaseViewModel
    {
        /// <summary>
        /// Remaining wait shown as mm:ss; it reads 00:00 until the first timer tick.
        /// </summary>
        private string countdown = "00:00";
        public string Countdown
        {
            get { return countdown; }
            set { SetProperty(ref countdown, value); }
        }

        private string targetMsisdn;
        private double amount;
        /// <summary>
        /// Seconds left in the countdown, decremented once per tick.
        /// </summary>
        private int countdownThreshold;
        private bool timerIsRunning;

        /// <summary>
        /// Created in the constructor, and completed with TrySetResult, so a second completion
        /// attempt is ignored instead of throwing.
        /// </summary>
        internal TaskCompletionSource<bool> Result { get; set; }

        public bool TimerIsRunning { get { return timerIsRunning; } set { SetProperty(ref timerIsRunning, value); } }

        private string errorMessage;
        public string ErrorMessage
        {
            get { return errorMessage; }
            // Any assignment, even null, sets IsError to true.
            set
            {
                IsError = true;
                SetProperty(ref errorMessage, value);
            }
        }



        public OneTimePasswordConfirmationViewModel()
        {
            Result = new TaskCompletionSource<bool>();
        }

        internal void Init(string targetMsisdn, double amount)
        {
            this.targetMsisdn = targetMsisdn;
            this.amount = amount;

            RequestOtp();
        }

        internal async void RequestOtp()
        {
            IsError = false;

            // A running countdown blocks a new OTP request until it ends.
            if (IsBusy || TimerIsRunning) return;
            IsBusy = true;

            try
            {
                var result = await Services.API.ProductService.RequestOtpTransferPulsa(targetMsisdn, amount);
                // A null result and a false Status both go to the error branch.
                if (result?.Status ?? false)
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

        internal async void SubmitOtpConfirmation(string otp)
        {
            IsError = false;

            if (IsBusy) return;
            IsBusy = true;

            try
            {
                var result = await Services.API.ProductService.TransferPulsaWithOtp(targetMsisdn, amount, otp);
                if (result == null)
                {
                    ErrorMessage = TextResources.UnableToConnectTryAgain;
                }
                else if (result.Status == true)
                {
                    Result?.TrySetResult(true);
                    Utils.NavigationService.PopPopup();
                }
                else
                {
                    // The server message is a template. {getAmount} becomes the amount in
                    // Indonesian culture with no decimals, so 50000 becomes "Rp50.000", and
                    // {getTargetMsisdn} becomes the target number. A null Message leaves
                    // ErrorMessage null but still sets IsError.
                    ErrorMessage = result.Message?
                        .Replace("{getAmount}", string.Format(System.Globalization.CultureInfo.GetCultureInfo("id-ID"), "Rp{0:N0}", amount))
                        .Replace("{getTargetMsisdn}", targetMsisdn);
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(SubmitOtpConfirmation));

                // Unlike a server rejection, which keeps the popup open, an exception ends the
                // flow: the awaiting caller gets false and the popup closes.
                Result?.TrySetResult(false);
                Utils.NavigationService.PopPopup();
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void StartTimer()
        {
            try
            {
                if (TimerIsRunning) return;

                TimerIsRunning = true;
                // Set to 31 because each tick decrements before it displays, so the first value
                // shown is 00:30 and the last is 00:00.
                countdownThreshold = 31;

                // Device.StartTimer keeps calling the callback every second for as long as it
                // returns true.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    if (countdownThreshold > 0)
                    {
                        countdownThreshold--;

                        Countdown = TimeSpan.FromSeconds(countdownThreshold).ToString(@"mm\:ss");
                    }
                    // Returning false stops the timer. The same value resets TimerIsRunning, so
                    // RequestOtp accepts a new request once the count reaches zero.
                    return TimerIsRunning = countdownThreshold != 0;
                });
            }
            catch (Exception e)
            {
                Logger.SendExecption(e);
            }
        }
    }
}
