/*
 * After login, loads the system config, starts shake detection and stores the redeem status if one
 * comes back. It then waits three seconds and sets RootPage as the main page, which any exception
 * also leads to.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages
{
	public class AfterLoginPageViewModel
	{

		internal async void LoadData()
		{
			try
			{
				App.GetSystemConfig();

				StartShakeDetector(null);

				await TaskHelper.OnSuccess<RewardStatusResponse>(RewardService.AlreadyRedeem(), (result) =>
				{
					if (result == null)
						return;

					App.Identity.SetRedeem(result.Status);
				});

				await Task.Delay(3000);

				Application.Current.MainPage = new RootPage();
			}
			catch (Exception)
			{
				Application.Current.MainPage = new RootPage();
			}
		}

		void StartShakeDetector(object obj)
		{
			App.Shake.StartShakeDetector();
		}
	}
}
