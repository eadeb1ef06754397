/*
 * Shows the splash screen and decides the first real page. Init runs first: it sets up the
 * downloader, image loading, analytics and crash reporting, then restores the cached identity and
 * terms, creating empty ones when the cache has none. After 3 seconds on iOS, or 5 on other
 * platforms, a one-shot timer replaces the main page. The choice is the root page for an
 * authenticated user or an existing root, the OTP login page when App.IsLoginPage is set, and the
 * login page otherwise.
 */
using System;
using BelreNo.Models;
using BelreNo.Services;
using PCLStorage;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BelreNo.SplashAnimation
{
	public partial class SplashAnimationScreen : ContentPage
	{
		public SplashAnimationScreen()
		{
			InitializeComponent();
			loadlandingpage();
		}

		public async void loadlandingpage()
		{

			// Init has to run before the timers start, because their callbacks read App.Identity,
			// and Init guarantees it is not null.
			Init();
			BackgroundColor = Color.FromHex("#fbfbfb");
			if (Device.RuntimePlatform == Device.iOS)
			{
			  Device.StartTimer(TimeSpan.FromSeconds(3), () =>
				 {
				 	if (App.Identity.IsAuthenticated || App.Root != null)
				 	{
				 		Application.Current.MainPage = new RootPage();
				 	}
				 	else if (App.IsLoginPage)
				 	{
				 		Application.Current.MainPage = new OTPLoginPage(App.PhoneNumber);
				 	}
				 	else
				 	{
				 		Application.Current.MainPage = new LoginRevamp();
				 	}
				 	// Returning false makes the timer fire only once.
				 	return false;
				 });			
			}
			else
			{
				Device.StartTimer(TimeSpan.FromSeconds(5), () =>
				{
					if (App.Identity.IsAuthenticated || App.Root != null)
					{
						Application.Current.MainPage = new RootPage();
					}
					else if (App.IsLoginPage)
					{
						Application.Current.MainPage = new OTPLoginPage(App.PhoneNumber);
					}
					else
					{
						Application.Current.MainPage = new LoginRevamp();
					}
					return false;
				});	
			}
		}




		private void Init()
		{
            
			Utils.Helpers.Downloader.Init();

			var config = new FFImageLoading.Config.Configuration
			{
				BitmapOptimizations = false,
				HttpHeadersTimeout = 60,
				TransformPlaceholders = false,
				VerboseLogging = false,
				VerboseMemoryCacheLogging = false,
				VerbosePerformanceLogging = false,
				VerboseLoadingCancelledLogging = false,
				DiskCacheDuration = TimeSpan.FromDays(5),
				HttpReadTimeout = 5,
				MaxMemoryCacheSize = 104857600,
				Logger = new FFImageLoadingLogger()
			};


			// On Android with OS version 21 or lower, image loading runs one task at a time and
			// fade animations are turned off.
			if (Device.RuntimePlatform == Device.Android && App.NativeHelper.OSVersion <= 21)
			{
				config.SchedulerMaxParallelTasks = 1;
				config.FadeAnimationEnabled = false;
				config.FadeAnimationForCachedImages = false;
			}

			FFImageLoading.ImageService.Instance.Initialize(config);
			GoogleAnalyticService.Init();
			Microsoft.AppCenter.AppCenter.Start("android={APPCENTER_ANDROID_SECRET};ios={APPCENTER_IOS_SECRET}",
				typeof(Microsoft.AppCenter.Crashes.Crashes), typeof(Microsoft.AppCenter.Analytics.Analytics));





			// Cached values are tried first; the null checks below then fill in defaults, so
			// App.TnC and App.Identity are always set after Init.
			if (CacheService.TryLoad("Identity", out User identity))
			{
				App.Identity = identity;
			}

			if (CacheService.TryLoad("TnC", out TermAndCondition termAndCondition))
			{
				App.TnC = termAndCondition;
			}

			if (App.TnC == null)
			{
				App.TnC = new TermAndCondition();
			}

			if (App.Identity == null)
			{
				App.Identity = new User();
			}

			// Low devices are switched to the Light app mode before the ram-checked flag and the
			// language are applied.
			if (App.NativeHelper.IsLowDevice)
			{
				App.Identity.ChangeAppMode(Models.User.UserAppMode.Light);
			}

			App.Identity.IsRamChecked = true;
			App.Identity.ChangeLanguage(App.Identity.Language, false);
		}

		
	}
}
