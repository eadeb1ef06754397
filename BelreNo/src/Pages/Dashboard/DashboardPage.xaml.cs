/*
 * Code-behind for the home page: the XAML creates the DashboardViewModel as BindingContext, and
 * the constructor loads it along with the profile, category and marketplace views. On the first
 * appearance it picks a before-login or after-login tutorial or, with neither pending, loads the
 * promo banner. The tutorial reuses one StepHelperPopup, stored in stepPopup, across steps that
 * call themselves again with the next position. Scrolling fades the navigation bar, restarts a 500
 * ms snap timer and fetches more products near the bottom, while pull-to-refresh reloads every
 * section.
 */
using System;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Extensions;

using BelreNo.Controls;
using BelreNo.Controls.Bases;
using BelreNo.Pages.Dashboard.Views;
using BelreNo.Pages.Dashboard.ViewModels;
using BelreNo.Pages.Dashboard.Popups;
using BelreNo.Pages.Product.Views;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Converters;
using BelreNo.Utils.Enums;
using BelreNo.Localization;

namespace BelreNo.Pages.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : BaseContentPage
    {
        /// <summary>
        /// Uses the view model the XAML declares as BindingContext, so it is available only after
        /// InitializeComponent has run.
        /// </summary>
        DashboardViewModel ViewModel => BindingContext as DashboardViewModel;

        Timer snapTimer;
        /// <summary>
        /// Starts false and turns true on the first OnAppearing, so the tutorial and banner choice
        /// runs once per page instance.
        /// </summary>
        bool isFirstTime;
        /// <summary>
        /// Created in ExecuteTutorial and then reused by every step of either tutorial.
        /// </summary>
        StepHelperPopup stepPopup;

        public DashboardPage()
        {
            InitializeComponent();

            ViewModel.IsAuthenticated = AppPreferences.IsAuthenticated();
            // The floating store button is shown only when a stored ecommerce URL is present.
            buttonWelratraMarket.IsVisible = !StringHelper.IsEmpty(AppPreferences.GetEcommerceUrl());
            // The first load passes true here, while OnRefreshing passes false to the same
            // loaders.
            ViewModel.Load(true);
            profileView.Load(true);
            categoryView.Load(false, false);
            welratraMarketView.Load(true);
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!isFirstTime)
            {
                isFirstTime = true;
                // An unseen before-login tutorial runs for anonymous users and an unseen
                // after-login tutorial runs for signed-in users; otherwise the banner loads at
                // once, because a tutorial loads it only when it ends.
                if (!AppPreferences.GetTutorialBeforeLoginStatus() && !ViewModel.IsAuthenticated)
                {
                    ExecuteTutorial(isBeforeLogin: true);
                }
                else if (!AppPreferences.GetTutorialAfterLoginStatus() && ViewModel.IsAuthenticated)
                {
                    ExecuteTutorial(isBeforeLogin: false);
                }
                else
                {
                    ViewModel.LoadPromoBanner();
                }
            }

            // Tracking runs on every appearance, not just the first.
            AnaltyticsService.TrackScreen("Home", "DashboardPage");
        }

        void OnRefreshing(object sender, EventArgs e)
        {
            ViewModel.Load(false);
            profileView.Load(false);
            categoryView.Load(false, false);
            welratraMarketView.Load(false);
        }

        async void OnViewScrolled(object sender, ScrolledEventArgs e)
        {
            // The navigation bar fades in over the first 180 units of scrolling: at ScrollY 90, y
            // is 0.5, so opacity is 0.5 and the light theme is on.
            var y = e.ScrollY / 180;
            navigation.Opacity = y;
            navigation.IsLightTheme = y > 0.4;
            // Each scroll event restarts the timer, so it fires 500 ms after the last scroll.
            StartTimer();

            // Loads the next page when the view is within 50 units of the bottom; with content
            // 2000 high and a viewport of 800, that means ScrollY above 1150.
            if (e.ScrollY > scrollView.ContentSize.Height - scrollView.Height - 50
                && ViewModel.CanLoadMore)
            {
                await ViewModel.LoadHomescreenProducs(ViewModel.Page, false);
            }
        }

        void StartTimer()
        {
            // Stopping the earlier timer leaves only the latest one able to snap the bar.
            snapTimer?.Stop();
            snapTimer = new Timer(500);
            snapTimer.Elapsed += (sender, e) => {
                // Elapsed runs off the UI thread, so the view changes are posted to the main
                // thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Snaps a bar that is more than 40% faded in to fully opaque, so 0.5 becomes
                    // 1, and leaves lower values as they are.
                    navigation.Opacity = navigation.Opacity > 0.4 ? 1 : navigation.Opacity;
                    navigation.IsLightTheme = navigation.Opacity > 0.4;
                });
            };
            snapTimer.AutoReset = false;
            snapTimer.Start();
        }
        
        async void ExecuteTutorial(bool isBeforeLogin)
        {
            // Skips the tutorial while the view model is loading; because isFirstTime is already
            // set, it is not offered again on this page instance.
            if (ViewModel.IsLoading)
            {
                return;
            }
            ViewModel.IsLoading = true;
            
            try
            {
                // The step count, 3 before login and 2 after, matches the cases handled by the
                // step methods; the confirmation popup is pushed on top of this one.
                Utils.NavigationService.PushPopup(stepPopup = new StepHelperPopup(isBeforeLogin ? 3 : 2, scrollView));
                // Used when the user declines: it marks the tutorial as seen, closes the step
                // popup and loads the banner.
                void cancelAction()
                {
                    SaveProgressTutorial(isBeforeLogin);
                    Utils.NavigationService.RemovePopup(stepPopup);
                    ViewModel.LoadPromoBanner();
                }
                if (isBeforeLogin)
                {
                    Utils.NavigationService.PushPopup(new TutorialConfirmationPopup(() =>
                    {
                        ExecuteStepsBeforeLogin();
                    }, cancelAction));
                }
                else if (await profileView.Result)
                {
                    // Reached only when profileView.Result completes true.
                    Utils.NavigationService.PushPopup(new TutorialConfirmationPopup(() =>
                    {
                        ExecuteStepsAfterLogin();
                    }, cancelAction));
                }
                else
                {
                    // Progress is not saved on this path, so the after-login tutorial is offered
                    // again on a later first appearance.
                    await Utils.NavigationService.RemovePopup(stepPopup);
                }
            }
            catch (Exception e)
            {
                // Errors are logged rather than rethrown from this async void method.
                Logger.SendExecption(e);
            }
            finally
            {
                // Cleared as soon as the popups have been pushed, not when the tutorial ends.
                ViewModel.IsLoading = false;
            }
        }

        /// <summary>
        /// Scrolls to the target view for the given position and highlights it, then waits for the
        /// popup; a Next result recurses with the next position, and any other result saves
        /// progress and closes the popup.
        /// </summary>
        async void ExecuteStepsBeforeLogin(int position = 0)
        {
            // Hidden while the tutorial runs; SaveProgressTutorial shows it again.
            layoutFloatingButton.IsVisible = false;
            switch (position)
            {
                case 0:
                    await scrollView.ScrollToAsync(manualLoginView, ScrollToPosition.Start, true);
                    // ScrollY is read after the awaited scroll, so the highlight follows the
                    // target's scrolled position.
                    stepPopup.ShowStep(manualLoginView, TextResources.StepBeforeLogin0, scrollView.ScrollY, manualLoginView.CornerRadius);
                    break;
                case 1:
                    await scrollView.ScrollToAsync(purchaseSimCardView, ScrollToPosition.Start, true);
                    stepPopup.ShowStep(purchaseSimCardView, TextResources.StepBeforeLogin1, scrollView.ScrollY, purchaseSimCardView.CornerRadius);
                    break;
                case 2:
                    await scrollView.ScrollToAsync(categoryView, ScrollToPosition.Start, true);
                    // The category menu gets a fixed 15-unit upward offset and a corner radius of
                    // 15.
                    stepPopup.ShowStep(categoryView, TextResources.StepBeforeLogin2, scrollView.ScrollY - 15, 15);
                    break;
            }
            // Pushed after ShowStep on every step, so the popup appears with that step's content.
            Utils.NavigationService.PushPopup(stepPopup);
            if (await stepPopup.Result == StepCondition.Next)
            {
                Logger.Send("Next");
                ExecuteStepsBeforeLogin(position + 1);
            }
            else
            {
                SaveProgressTutorial(isBeforeLogin: true);
                await Utils.NavigationService.RemovePopup(stepPopup);
            }
        }

        /// <summary>
        /// Follows the same result loop as the before-login steps but never pushes stepPopup again;
        /// it relies on the push done in ExecuteTutorial.
        /// </summary>
        async void ExecuteStepsAfterLogin(int position = 0)
        {
            layoutFloatingButton.IsVisible = false;
            switch (position)
            {
                case 0:
                    await scrollView.ScrollToAsync(profileView.PackageView, ScrollToPosition.Start, true);
                    stepPopup.ShowStep(profileView.PackageView, TextResources.StepAfterLogin0, scrollView.ScrollY, profileView.PackageView.CornerRadius);
                    break;
                case 1:
                    // Step 1 builds a sample of the application-mode choice, with Normal checked
                    // and Light, and shows it inside the popup as that step's content.
                    BaseStackLayout layoutMode = new BaseStackLayout
                    {
                        Spacing = 15,
                        Orientation = StackOrientation.Horizontal,
                        HeightRequest = 70
                    };
                    BaseLabel tvMode = new BaseLabel
                    {
                        Text = TextResources.ApplicationMode,
                        FontSize = 16,
                        FontFamily = (string)Application.Current.Resources["FontBold"],
                        Margin = new Thickness(0, 7, 0, 0),
                        VerticalTextAlignment = TextAlignment.Start
                    };
                    BaseStackLayout layoutRadio = new BaseStackLayout
                    {
                        Spacing = 10,
                        Margin = new Thickness(10, 0, 10, 0)
                    };
                    #region RadioButtons
                    RadioButton normalRadioButton = new RadioButton
                    {
                        IsChecked = true,
                        ControlTemplate = (Xamarin.Forms.ControlTemplate)Application.Current.Resources["RadioButtonTemplate"],
                        Content = new BaseLabel
                        {
                            Text = "Normal",
                            TextColor = Color.FromHex("#4C4C4C"),
                            VerticalTextAlignment = TextAlignment.Center
                        }
                    };
                    RadioButton lightRadioButton = new RadioButton
                    {
                        ControlTemplate = (Xamarin.Forms.ControlTemplate)Application.Current.Resources["RadioButtonTemplate"],
                        Content = new BaseLabel
                        {
                            Text = "Light",
                            TextColor = Color.FromHex("#4C4C4C"),
                            VerticalTextAlignment = TextAlignment.Center
                        }
                    };
                    layoutRadio.Children.Add(normalRadioButton);
                    layoutRadio.Children.Add(lightRadioButton);
                    #endregion RadioButtons
                    layoutMode.Children.Add(tvMode);
                    layoutMode.Children.Add(layoutRadio);
                    // The horizontal values come from the page width: for a page 400 wide they are
                    // 100 and 300.
                    stepPopup.ShowStep(58, Width / 4, Width - (Width / 4), Height, TextResources.StepAfterLogin1, layoutMode, cornerRadius: 15);
                    break;
            }
            if (await stepPopup.Result == StepCondition.Next)
            {
                Logger.Send("Next");
                ExecuteStepsAfterLogin(position + 1);
            }
            else
            {
                SaveProgressTutorial(false);
                await Utils.NavigationService.RemovePopup(stepPopup);
            }
        }

        /// <summary>
        /// Every path that completes a tutorial goes through here: it stores the seen flag,
        /// restores the floating button and loads the banner.
        /// </summary>
        void SaveProgressTutorial(bool isBeforeLogin)
        {
            if (isBeforeLogin)
            {
                AppPreferences.SetTutorialBeforeLoginStatus(true);
            }
            else
            {
                AppPreferences.SetTutorialAfterLoginStatus(true);
            }
            layoutFloatingButton.IsVisible = true;
            ViewModel.LoadPromoBanner();
        }

        void OnWelratraMarketClicked(object sender, ClickedEventArgs e)
        {
            // Opens the store through NavigationService's deeplink handling.
            Utils.NavigationService.ExecuteDeeplink(new Uri("http://market.example/officialstore"));
        }

        /// <summary>
        /// Reloads only the profile summary with the same argument a refresh uses.
        /// </summary>
        public void RefreshSummaryProfile()
        {
            profileView.Load(false);
        }
    }
}
