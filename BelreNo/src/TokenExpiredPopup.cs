/*
 * Shows a session-expired popup whose Ok button logs the user out and returns the app to the login
 * page. A tap runs Logout through RunTask, which sets IsBusy around the awaited task and catches
 * its exceptions instead of rethrowing them. Logout calls the account service. On a successful
 * status it clears identity, stored settings and the badge, resets the culture, closes all popups
 * and replaces the main page with LoginRevamp; otherwise it shows the response message. The
 * isOkTapped flag stays true only after a successful logout, so closing the popup without one
 * makes OnDisappearing start another logout.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using BelreNo.Localization;

namespace BelreNo
{
    public class TokenExpiredPopup : PopupPage
    {
        /// <summary>
        /// Read fresh from CrossSettings on each access; Logout clears every stored setting through
        /// it.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// Set before the service call so repeated taps skip the body; afterwards true only if
        /// logout succeeded.
        /// </summary>
        private bool isOkTapped;

        private bool CanNavigate = true;

        private StackLayout mainLayout;

        public TokenExpiredPopup()
        {

            mainLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(Application.Current.MainPage.Width / 10, 0, Application.Current.MainPage.Width / 10, 0),
                Padding = new Thickness(16, 16)
            };

            var labelMessage = new Label
            {
                Text = TextResources.YourSessionHasBeenExpired,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
            };

            var button = new PurchaseButton
            {
                Text = "Ok",
                WidthRequest = 40
            };

            mainLayout.Children.Add(labelMessage);
            mainLayout.Children.Add(button);

            var buttonTapGestureRecognizer = new TapGestureRecognizer();
            buttonTapGestureRecognizer.Tapped += async (s, e) =>
            {
                await RunTask(Logout());
            };

            // Taps are detected on the button's InnerLayout, so this recognizer is what triggers
            // logout.
            button.InnerLayout.GestureRecognizers.Add(buttonTapGestureRecognizer);

            Content = mainLayout;
        }

        public async Task Logout()
        {
            try
            {
                if (!isOkTapped)
                {
                    isOkTapped = true;

                    GoogleAnalyticService.TrackEvent(this, "TokenExpired", "Logout", "TokenExpiredPopup");

                    GoogleAnalyticService.TrackEvent(this, "User", "Logout", App.Identity.Msisdn);


                    var response = await AccountService.Logout();
                    // A null response or a false status resets the flag, so another tap or the
                    // disappearing logout can retry.
                    isOkTapped = response?.Status == true;

                    await ViewHelpers.LoadingFinishAsync(App.Root.RootDetail, async () =>
                    {
                        if (response != null)
                        {
                            if (response.Status)
                            {
                                App.Identity.Clear(true);
                                AppSettings.Clear();
                                App.Identity.DeezerLogout();
                                App.Notification.SetBadge(0);
                                // The culture is reapplied from the identity's language after
                                // clearing, and TextResources then follows it.
                                App.Localize.SetCulture(App.Identity.Language);
                                TextResources.Culture = App.Localize.GetCulture();
                                App.Root = null;

                                try
                                {
                                    // A failure while closing popups is only logged, so the switch
                                    // to the login page still happens.
                                    await Navigation.PopAllPopupAsync();
                                }
                                catch (Exception navException)
                                {
                                    DebugHelper.WriteLine($"TokenExpiredPopUp Logout() Navigation ===> {navException.Message}\n{navException.StackTrace}");
                                }

                                Application.Current.MainPage = new LoginRevamp();
                            }
                            else
                            {
                                await ViewHelpers.ShowDialog(App.Root.RootDetail, response.Message);
                            }
                        }
                    });
                }
            }
            catch (Exception exception)
            {
                // Resetting here lets a later tap or OnDisappearing retry after an exception.
                isOkTapped = false;
                DebugHelper.WriteLine($"Token expired Logout==>> {exception.Message}");
            }
        }

        protected async Task RunTask(Task task, bool handleException = true, bool lockNavigation = true,
            CancellationTokenSource token = null, [CallerMemberName] string caller = "")
        {
            // Returns before touching busy state when the token is already cancelled.
            if (token?.IsCancellationRequested == true)
                return;

            Exception exception = null;

            try
            {
                UpdateIsBusy(true, lockNavigation);
                await task;
                UpdateIsBusy(false);
            }
            catch (TaskCanceledException ex)
            {
                // Do nothing we don't care if it was cancelled
                DebugHelper.WriteLineError(ex, showMessage: false);
            }
            catch (AggregateException ex)
            {
                var aggregate = ex.InnerException;

                // Walks down to the innermost exception so the root cause is kept.
                while (aggregate.InnerException != null)
                    aggregate = aggregate.InnerException;

                exception = aggregate;
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            if (exception != null)
            {
                UpdateIsBusy(false);
            }
        }

        private void UpdateIsBusy(bool isBusy, bool lockNavigation = true)
        {
            IsBusy = isBusy;
            CanNavigate = !lockNavigation;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (!isOkTapped)
            {
                // Not awaited, so the page finishes disappearing while the logout continues.
                RunTask(Logout());
            }
        }
    }

}
