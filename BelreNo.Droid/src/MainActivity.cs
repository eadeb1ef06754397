/*
 * Hosts the Xamarin.Forms app in one Android activity and bridges platform events into it.
 * OnCreate sets the layout resources, zeroes the base class's status bar height, and starts
 * Firebase, image caching, Facebook and Google sign-in, popups and Forms before loading App. It
 * then routes the launch intent's link to App.ProceessDeeplink, and OnNewIntent repeats that
 * routing for intents that reach the running instance. Activity results go to the ActivityResult
 * event, then to a one-shot callback or the sign-in handlers. OnBackPressed walks the Forms page
 * tree to pick popup closing, a page-specific action, a double-press exit or default back.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Webkit;
using Firebase;
using FFImageLoading.Forms.Platform;
using Android.Gms.Common;
using XamEffects.Droid;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BelreNo.Models;
using BelreNo.Socials;
using BelreNo.ViewModels;
using BelreNo.Utils.Helpers;
using BelreNo.Pages;
using BelreNo.Controls;
using Plugin.Permissions;
using Syncfusion.SfPicker.XForms.Droid;
using BelreNo.Droid.Utils;
using Android.Gms.Auth.Api;
using Android.Gms.Auth.Api.SignIn;
using Rg.Plugins.Popup.Services;
using Xamarin.Facebook.AppLinks;
using Android.Support.V4.App;
using Newtonsoft.Json;
using BelreNo.Services;

using System.IO;
using Plugin.Permissions.Abstractions;
using Android;
using Java.Lang;
using Xamarin.Facebook;
using Android.Runtime;
using System.Text;
using Android.Provider;
using Android.Database;

namespace BelreNo.Droid
{
    /// <summary>
    /// SingleTask launch mode keeps one instance, so a link opened while the activity exists
    /// arrives through OnNewIntent instead of OnCreate; the filter admits http, https and three
    /// custom schemes for a single host.
    /// </summary>
    [Activity(Label = "welratra+", Theme = "@style/MyTheme", NoHistory = false, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
            Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
            DataSchemes = new[] { "http", "https", "bimaplus", "bimaplusios", "bimaplusandroid" }, DataHost = "bimaplus.example", AutoVerify = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Instance of MainActivity
        /// </summary>
        internal static MainActivity Instance { get; private set; }
        /// <summary>
        /// CallbackManager for Facebook Login
        /// </summary>
        internal static Xamarin.Facebook.ICallbackManager CallbackManager;

        // Passed to Forms.SetFlags, which must run before Forms.Init in OnCreate.
        private string[] experimentFlags = { "CollectionView_Experimental", "IndicatorView_Experimental" };
        private class CompletionHandler : Java.Lang.Object, AppLinkData.ICompletionHandler
        {
            public void OnDeferredAppLinkDataFetched(AppLinkData appLinkData)
            {
                if (appLinkData != null)
                {
                    var link = appLinkData.TargetUri?.Path;
                    App.ProceessDeeplink(link);
                }
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // The tab and toolbar layouts must be assigned before base.OnCreate, which reads
                // them.
                TabLayoutResource = Resource.Layout.Tabbar;
                ToolbarResource = Resource.Layout.Toolbar;

                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    // Reflection sets the base activity's private status bar height to 0, trying
                    // "statusBarHeight" first and then "_statusBarHeight"; if neither field
                    // exists, the null-conditional SetValue leaves it untouched.
                    var statusBarHeight = typeof(FormsAppCompatActivity).GetField("statusBarHeight", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (statusBarHeight == null)
                        statusBarHeight = typeof(FormsAppCompatActivity).GetField("_statusBarHeight", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    statusBarHeight?.SetValue(this, 0);
                }

                base.OnCreate(savedInstanceState);
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    this.Window.SetStatusBarColor(Android.Graphics.Color.Argb(255, 211, 211, 211));
                }

                // Set on every OnCreate so other code can reach the live activity through Instance
                // and CrossCurrentActivity.
                Instance = this;
                CrossCurrentActivity.Current.Activity = this;
                FirebaseApp.InitializeApp(this);
                CachedImageRenderer.Init(true);
                // Created before the Facebook service gets it, because OnActivityResult later
                // forwards non-Google results to this same manager.
                CallbackManager = Xamarin.Facebook.CallbackManagerFactory.Create();
                Utils.FacebookLoginService.Init(CallbackManager);
                DependencyService.Register<IGoogleSignin, GoogleLoginService>();
                XamEffects.Droid.Effects.Init();
                // Resolves the current page each time it runs; if Root is null or the detail's
                // current page isn't a MainPage, the call does nothing.
                App.ChangeIcon = () => (App.Root?.RootDetail.CurrentPage as MainPage)?.ChangeIcon(true);

                // The fullscreen video popup switches orientation through these messages,
                // overriding the portrait lock from the attribute; the keys "LandScape" and
                // "Portraid" must match the sender's strings exactly.
                MessagingCenter.Subscribe<FullScreenVideoPopup>(this, "LandScape", (sender) =>
                {
                    RequestedOrientation = ScreenOrientation.Landscape;
                });

                MessagingCenter.Subscribe<FullScreenVideoPopup>(this, "Portraid", (sender) =>
                {
                    RequestedOrientation = ScreenOrientation.Portrait;
                });

                Xamarin.Forms.Forms.SetFlags(experimentFlags);
                // The result is ignored here; the call only logs availability.
                IsPlayServicesAvailable();

                Rg.Plugins.Popup.Popup.Init(this, savedInstanceState);
                Xamarin.Forms.Forms.Init(this, savedInstanceState);
                // Runs after popup and Forms initialization; ProcessingIntentData follows so the
                // loaded App is there to receive any deep link.
                LoadApplication(new App());
                FacebookSdk.ApplicationId = Constant.FACEBOOK_APP_ID;
                FacebookSdk.ApplicationName = "welratra+";
                ProcessingIntentData();
            }
            catch(System.Exception e)
            {
                // Any startup failure is logged and swallowed, so later steps after the failing
                // one are skipped.
                MessageHelper.Console(e);
            }
        }


        // A single slot: a second StartActivity before the first result arrives replaces the
        // earlier callback.
        private Action<int, Android.App.Result, Android.Content.Intent> _resultCallback;

        // Raised for every activity result, before the stored callback or the sign-in handlers
        // run.
        public event Action<int, Android.App.Result, Android.Content.Intent> ActivityResult;

        public void StartActivity(Android.Content.Intent intent, int requestCode, Action<int, Android.App.Result, Android.Content.Intent> resultCallback)
        {
            _resultCallback = resultCallback;
            StartActivityForResult(intent, requestCode);
        }

        /// <summary>
        /// Checking if google play service is available
        /// </summary>
        /// <returns></returns>
        public bool IsPlayServicesAvailable()
        {
            try
            {
                // Success returns true; a user-resolvable error fetches the error text and returns
                // false; any other code logs "not supported" and returns false, as does any
                // exception.
                int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
                string msg = string.Empty;
                if (resultCode != ConnectionResult.Success)
                {
                    if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                        msg = GoogleApiAvailability.Instance.GetErrorString(resultCode);
                    else
                    {
                        msg = "This device is not supported";
                        MessageHelper.ShowConsole(msg);

                    }
                    return false;
                }
                else
                {
                    msg = "Google Play Services is available.";
                    MessageHelper.ShowConsole(msg);
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                return false;
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Turning early exit off on resume lets FFImageLoading carry on with image work;
                // OnPause turns it on so pending work stops early while hidden.
                FFImageLoading.ImageService.Instance.SetExitTasksEarly(false);
            }
            catch (System.Exception ex)
            {
                DebugHelper.ShowConsole(ex);
            }
        }
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                FFImageLoading.ImageService.Instance.SetExitTasksEarly(true);
            }
            catch (System.Exception ex)
            {
                DebugHelper.ShowConsole(ex);
            }
        }

        protected override void OnStop()
        {
            try
            {
                base.OnStop();
            }
            catch (System.Exception ex)
            {
                DebugHelper.ShowConsole(ex);
            }
        }

        // After the event, a stored callback takes the result and is cleared, so it fires once;
        // only without one does requestCode 1 go to Google sign-in and every other code go to the
        // Facebook CallbackManager. Example: a result with code 1 while a callback is stored
        // reaches only that callback.
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                ActivityResult?.Invoke(requestCode, resultCode, data);
                if (_resultCallback != null)
                {
                    _resultCallback(requestCode, resultCode, data);
                    _resultCallback = null;
                }
                else
                {
                    if (requestCode == 1) // result for Google
                    {
                        GoogleSignInResult result = Auth.GoogleSignInApi.GetSignInResultFromIntent(data);
                        GoogleLoginService.Instance.OnAuthCompleted(result);
                    }
                    else
                    {
                        CallbackManager.OnActivityResult(requestCode, (int)resultCode, data); // result for Facebook
                    }
                }
            }
            catch (System.Exception ex)
            {
                DebugHelper.ShowConsole(ex);
            }
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnPostCreate(savedInstanceState);
            }
            catch (System.Exception ex)
            {
                DebugHelper.ShowConsole(ex);
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Replaces the activity's Intent because ProcessingIntentData reads this.Intent, not
            // its argument.
            Intent = intent;
            ProcessingIntentData();
        }

        // Looks for a link in this order, each step only if the earlier ones found nothing: "Link"
        // in the "Data" bundle, the "link" extra, "LinkFb" in the "Data" bundle, then target_url
        // inside "al_applink_data". A found link that fails Constant.IsDeeplink is dropped; only
        // when none was found is the intent's data URI used whole.
        private void ProcessingIntentData()
        {
            try
            {
                string targetUrl = string.Empty;
                if (this.Intent.Extras != null)
                {
                    var data = this.Intent.Extras.GetBundle("Data"); // From webpush
                    if (data != null)
                        targetUrl = data.GetString("Link");
                    if (targetUrl.IsEmpty()) // From FCM
                        targetUrl = this.Intent.Extras.GetString("link");
                    if (string.IsNullOrEmpty(targetUrl) && data != null && data.ContainsKey("LinkFb")) // From Adhoc
                        targetUrl = data.GetString("LinkFb");
                    if (string.IsNullOrEmpty(targetUrl) && this.Intent.Extras.ContainsKey("al_applink_data")) // From Web
                    {
                        var aldata = this.Intent.Extras.GetBundle("al_applink_data");
                        if (aldata != null)
                        {
                            if (aldata.ContainsKey("target_url"))
                                targetUrl = aldata.GetString("target_url");
                        }
                    }
                }

                if (Constant.IsDeeplink(targetUrl))
                {
                    App.ProceessDeeplink(targetUrl);
                }
                else if (targetUrl.IsEmpty() && this.Intent.Data != null) // From a link: the intent filter above admits the app's own
                {
                    App.ProceessDeeplink(this.Intent.Data.ToString());
                }
            }
            catch (System.Exception ex)
            {
                DebugHelper.ShowConsole(ex);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                // Forwards the grant results to Plugin.Permissions so its pending permission
                // requests complete.
                PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            catch (System.Exception ex)
            {
                DebugHelper.ShowConsole(ex);
            }
        }
        // Back presses counted inside the window that ExitConfirmation resets.
        int count = 0;
        public override async void OnBackPressed()
        {
            try
            {
                // Page handling applies only when the root has nothing pushed on its own stack;
                // otherwise the default back runs.
                if (App.Root != null && ((MasterDetailPage)App.Root).Navigation.NavigationStack.Count == 0)
                {
                    if (((MasterDetailPage)App.Root).Detail is BaseNavigationPage)
                    {
                        try
                        {
                            if (PopupNavigation.PopupStack?.Count > 0)
                            {
                                // A loading or token-expired popup swallows the back press
                                // entirely; any other popup on the stack is popped instead of
                                // navigating.
                                if (PopupNavigation.PopupStack.Any(c => c is LoadingMessagePopup || c is TokenExpiredPopup))
                                    return;
                                await PopupNavigation.Instance.PopAsync(true);
                                return;
                            }
                        }
                        catch (System.Exception ver)
                        {
                            // If inspecting or popping popups throws, the back press is ignored.
                            return;
                        }

                        if (((NavigationPage)(App.Root.RootDetail)).CurrentPage is SydaRexSurveyPage)
                        {
                            // The survey page can't be left with back; a dialog asks the user to
                            // finish the form and nothing navigates.
                            await ViewHelpers.ShowDialog(((NavigationPage)App.Root.RootDetail).CurrentPage, NativeLocalize.PleaseCompleteFormAbove, null, false);
                        }
                        else if (((NavigationPage)(App.Root.RootDetail)).CurrentPage is SydaRexChatPage)
                        {
                            ((SydaRexChatPage)((NavigationPage)App.Root.RootDetail).CurrentPage).BackButtonAction?.Invoke();
                        }
                        else if (((NavigationPage)(App.Root.RootDetail)).CurrentPage is MainPage && ((NavigationPage)(App.Root.RootDetail)).Navigation.NavigationStack.Count == 1)
                        {
                            // With MainPage alone on the stack, a web view tab steps back inside
                            // its page, while the home tab or a non-navigation tab starts the exit
                            // confirmation.
                            MainPage MainPage = ((NavigationPage)(App.Root.RootDetail)).CurrentPage as MainPage;
                            if (((MultiPage<Page>)MainPage).CurrentPage is BaseNavigationPage)
                            {
                                if (((NavigationPage)((MultiPage<Page>)MainPage).CurrentPage as BaseNavigationPage).CurrentPage is HomePage)
                                {
                                    ExitConfirmation(MainPage);
                                }
                                else if (((NavigationPage)((MultiPage<Page>)MainPage).CurrentPage as BaseNavigationPage).CurrentPage is WebViewPage)
                                {
                                    (((NavigationPage)((MultiPage<Page>)MainPage).CurrentPage as BaseNavigationPage).CurrentPage as WebViewPage).BackToPreviousPage();
                                }
                                else
                                    ExitConfirmation(MainPage);
                            }
                            else
                                ExitConfirmation(MainPage);
                        }
                        else if (((NavigationPage)(App.Root.RootDetail)).CurrentPage is MainPage
                                && ((MultiPage<Page>)((NavigationPage)(App.Root.RootDetail)).CurrentPage as MainPage).CurrentPage is BaseNavigationPage)
                        {
                            // MainPage with more pages on the stack: if the selected tab shows
                            // HomePage over a deeper tab stack, the bottom page of that tab stack
                            // is removed before the default back runs.
                            var mainPage = ((MultiPage<Page>)((NavigationPage)(App.Root.RootDetail)).CurrentPage as MainPage).CurrentPage as BaseNavigationPage;
                            if (((NavigationPage)mainPage).CurrentPage is HomePage && ((NavigationPage)mainPage).Navigation.NavigationStack.Count > 1)
                            {
                                mainPage.Navigation.RemovePage(((NavigationPage)((MultiPage<Page>)((NavigationPage)(App.Root.RootDetail)).CurrentPage as MainPage).CurrentPage as BaseNavigationPage).Navigation.NavigationStack[0]);
                            }
                            base.OnBackPressed();
                        }
                        else
                        {
                            // Any other page: a web view steps back itself, a stack deeper than
                            // one uses default back, and a lone page that isn't MainPage returns
                            // to the main page; a lone MainPage does nothing.
                            if (((NavigationPage)(App.Root.RootDetail)).CurrentPage is WebViewPage webViewPage)
                            {
                                webViewPage.BackToPreviousPage();
                            }
                            else
                            {
                                if (((NavigationPage)(App.Root.RootDetail)).Navigation.NavigationStack.Count > 1)
                                {
                                    base.OnBackPressed();
                                }
                                else
                                {
                                    if (!(((NavigationPage)(App.Root.RootDetail)).CurrentPage is MainPage))
                                    {
                                        App.Root.BackToMainPage();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // When the detail isn't a BaseNavigationPage, any open popup blocks
                        // navigation; only a zoom popup is actually popped.
                        if (PopupNavigation.PopupStack?.Count > 0)
                        {
                            if (PopupNavigation.PopupStack.Any(c => c is ZoomViewPopUp))
                                await PopupNavigation.Instance.PopAsync(true);
                            return;
                        }
                        base.OnBackPressed();
                    }
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            catch (System.Exception ex)
            {
                DebugHelper.ShowConsole(ex);
            }
        }

        void SendLocalPushNotif()
        {
            Intent notificationIntent = new Intent(Xamarin.Forms.Forms.Context, typeof(MainActivity));
            notificationIntent.SetFlags(ActivityFlags.ClearTop);
            Bundle data = new Bundle();
            data.PutString("Link", "http://bimaplus.example/sub_category?id=821");
            notificationIntent.PutExtra("Data", data);
            PendingIntent pendingIntent = PendingIntent.GetActivity(Xamarin.Forms.Forms.Context, 0, notificationIntent, PendingIntentFlags.UpdateCurrent);
            var builder = new NotificationCompat.Builder(Xamarin.Forms.Forms.Context);
            builder.SetAutoCancel(true)
                .SetWhen(System.DateTime.Now.Millisecond)
                .SetSmallIcon(2131165619)
                .SetContentTitle("Default notification")
                .SetContentText("Body")
              .SetContentIntent(pendingIntent);
            NotificationManager notificationManager =
                this.GetSystemService(Context.NotificationService) as NotificationManager;
            notificationManager.Notify(99, builder.Build());
        }

        public override void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
            // Regardless of the trim level, the image memory cache is cleared and a forced full
            // garbage collection runs before the base handler.
            FFImageLoading.ImageService.Instance.InvalidateMemoryCache();
            System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Forced);

            base.OnTrimMemory(level);
        }

        // Example: the first press sets count to 1 and shows the toast in Indonesian or English by
        // the user's language; a second press within 4 seconds makes it 2 and finishes the
        // activity. Each call resets count to 0 after its own 4-second delay, so the first press's
        // reset opens the window again.
        async void ExitConfirmation(Page page)
        {
           
            count++;
            if (count == 2)
               
                this.Finish();
            else if (count == 1)
            {
                if (App.Identity?.Language == UserLanguage.Indonesian)
                    ToastHelper.SendToast("Tekan sekali lagi untuk keluar");
                else
                    ToastHelper.SendToast("Press again to exit");
            }
            await Task.Delay(4000);
            count = 0;
           
        }
    }
    /// <summary>
    /// Renders Forms WebViews whose source is an HtmlWebViewSource by loading the HTML directly,
    /// and keeps touch gestures inside the web view.
    /// </summary>
    public class HtmlWebviewRenderer : WebViewRenderer
    {
        public HtmlWebviewRenderer(Android.Content.Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            // Detaching from the old element first keeps a reused control from getting a second
            // Touch handler.
            if (e.OldElement != null)
            {
                Control.Touch -= Control_Touch;
            }
            if (e.NewElement != null)
            {
                Control.Touch += Control_Touch;

                if (Element.Source is HtmlWebViewSource)
                {
                    HtmlWebViewSource htmlWebViewSource = (HtmlWebViewSource)Element.Source;
                    // A null base URL means relative links and resources in the HTML have no site
                    // to resolve against.
                    Control.LoadDataWithBaseURL(null, htmlWebViewSource.Html, "text/html; charset=utf-8", "UTF-8", null);
                }
            }
        }

        /// <summary>
        /// On Down the parent is told not to intercept, so an enclosing scroll container doesn't
        /// take the gesture; Up gives interception back. Move and other actions leave the setting
        /// as it is, and every event is still passed to the web view's own OnTouchEvent.
        /// </summary>
        void Control_Touch(object sender, Android.Views.View.TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                case Android.Views.MotionEventActions.Down:
                    Control.Parent.RequestDisallowInterceptTouchEvent(true);
                    break;
                case Android.Views.MotionEventActions.Up:
                    Control.Parent.RequestDisallowInterceptTouchEvent(false);
                    break;
            }
            Control.OnTouchEvent(e.Event);
        }
    }
}
