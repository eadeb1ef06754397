/*
 * Shows a short transition screen after login. The constructor stores the language setting again
 * and marks the first run as done. When the page appears, it starts shake detection and tracks the
 * page view, then waits and replaces the main page with RootPage. PersonalChatPage only has an
 * empty constructor.
 */
using System;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace BelreNo
{
	public partial class PersonalChatPage : ContentPage
	{
		public PersonalChatPage()
		{
		}
	}

	public partial class AfterLoginPage : ContentPage
	{
		public AfterLoginPage()
		{
			InitializeComponent();
			try
			{
				var _ = ThemeService.CurrentTheme;

				string language = App.AppSettings.GetValueOrDefault(Constant.LanguageLocalKey, null, null);
				App.AppSettings.AddOrUpdateValue(Constant.LanguageLocalKey, language);

				BelreNo.Helpers.Settings.ToAppFirstTime = "NO";
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("AfterLoginPage AfterLoginPage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			try
			{
				if (Device.RuntimePlatform == Device.Android)
				{
					// On Android, shake detection starts only inside the callback passed to
					// TaskHelper.OnSuccess along with the sensor permission request.
					DependencyService.Get<ICurrentActivity>().AssignCurrentActivity();
					await TaskHelper.OnSuccess(CrossPermissions.Current.RequestPermissionsAsync(Permission.Sensors), result =>
					{
						App.Shake.StartShakeDetector();
					}, false, false);
				}
				else
				{
					App.Shake.StartShakeDetector();
				}

				GoogleAnalyticService.TrackPage(this);

                var startTime = DateTime.Now;
				var difference = (int)(DateTime.Now - startTime).TotalMilliseconds;
				// The wait is 5000 ms minus the elapsed time, and the subtraction is capped at
				// 4500, so the wait stays between 500 and 5000 ms; an elapsed time of 0 gives 5000
				// ms.
				await Task.Delay(5000 - (difference >= 4500 ? 4500 : difference));
				App.Log.WriteLine($"Finished Afterlogin in {difference} ms");

				Application.Current.MainPage = new RootPage();
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("AfterLoginPage OnAppearing() ===> " + ex.Message + "\n" + ex.StackTrace, true);
				// Navigation still happens after any failure, so the app does not stay on this
				// screen.
				Application.Current.MainPage = new RootPage();
			}
		}
	}
}
