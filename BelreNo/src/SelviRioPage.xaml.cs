/*
 * Shows a points total and, for four named entries, a count and a points string, plus an exchange
 * action that opens a web page. The data comes from the constructor, or from
 * AccountService.GetPoin() on appearance when none was passed, and InitSelviRio then copies it
 * into the labels. OnAppearing also caches the exchange endpoint in urlSelvirio, which
 * Exchange_Tapped reuses or fetches again when it is empty. When no data is available, the page
 * pops itself off the navigation stack.
 */
using System;
using BelreNo.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelviRioPage : ContentPage
	{
		/// <summary>
		/// This form leaves selvirioVal null, so OnAppearing loads the data from the service.
		/// </summary>
		public SelviRioPage()
		{
			InitializeComponent();

            try{
            NavigationPage.SetHasNavigationBar(this, false);
			TotalPointLabel.Text = TextResources.TotalPoin + " :";
			}catch(Exception e){
				DebugHelper.WriteLine("SelviRioPage SelviRioPage() ===> " + e.Message + "\n" + e.StackTrace, true);
			}
		}


		/// <summary>
		/// Set by the second constructor or by the service call in OnAppearing; when it is null,
		/// InitSelviRio pops the page.
		/// </summary>
		SelvirioResponse selvirioVal;
		public SelviRioPage(SelvirioResponse selvirio)
		{
			InitializeComponent();

            try{
            NavigationPage.SetHasNavigationBar(this, false);
			TotalPointLabel.Text = TextResources.TotalPoin + " :";
			selvirioVal = selvirio;
			}catch(Exception e){
				DebugHelper.WriteLine("SelviRioPage SelviRioPage() ===> " + e.Message + "\n" + e.StackTrace, true);
			}
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();

            try{
            // The endpoint is fetched again on every appearance; a null result keeps any earlier
            // urlSelvirio value.
            var urlResult = await AccountService.GetURLSelvirio();
            if(urlResult != null){
                urlSelvirio = urlResult?.Endpoint;
            }

			if (selvirioVal == null)
			{
				activityLayout.LoadingStart();
				// Runs only while selvirioVal is null, so once a load succeeds, later appearances
				// reuse that result instead of calling the service again.
				await TaskHelper.OnSuccess(AccountService.GetPoin(), (obj) =>
				{
					selvirioVal = obj;
				}, false, false);
			}

			Device.BeginInvokeOnMainThread(() =>
			{
				// The image is half the main page width, so a page 360 wide gives 180.
				SelviRioImage.WidthRequest = Application.Current.MainPage.Width * 0.5;
			});

			Title = TextResources.SelviRio;
			GoogleAnalyticService.TrackPage(this);
			await InitSelviRio();
            activityLayout.LoadingFinish(1000, null);
			}catch(Exception e){
				DebugHelper.WriteLine("SelviRioPage OnAppearing() ===> " + e.Message + "\n" + e.StackTrace, true);
			}
		}

		async System.Threading.Tasks.Task InitSelviRio()
		{
			GoogleAnalyticService.TrackEvent(this, "User", "Profile", "Reload SelviRio");

			if (selvirioVal != null)
			{
				LabelSelviRioTotalPoint.Text = selvirioVal.StotalPoin;
				try{
				foreach (SelvirioMonster monster in selvirioVal.listselvirioMonsterDto)
				{
					// A MonsterPoint of 20 becomes "20 poin".
					var str = monster.MonsterPoint + " poin";

					// A name other than these four matches no case and changes no label.
					switch (monster.MonsterName)
					{
						case "Bray":
							BraySelviRioCountLabel.Text = monster.MonsterCount;
							BraySelviRioPoinLabel.Text = str;
							break;
						case "Odut":
							OdutSelviRioCountLabel.Text = monster.MonsterCount;
							OdutSelviRioPoinLabel.Text = str;
							break;
						case "Unyit":
							UnyitSelviRioCountLabel.Text = monster.MonsterCount;
							UnyitSelviRioPoinLabel.Text = str;
							break;
						case "Emot":
							EmotSelviRioCountLabel.Text = monster.MonsterCount;
							EmotSelviRioPoinLabel.Text = str;
							break;
					}
				}
				}catch(Exception e){
					DebugHelper.WriteLine("SelviRioPage InitSelviRio() ===> " + e.Message + "\n" + e.StackTrace, true);
					try {
						// A failure while filling the labels closes the page.
						await Navigation.PopAsync();
					} catch (Exception ep) {
						DebugHelper.WriteLine("SelviRioPage InitSelviRio() ===> " + ep.Message + "\n" + ep.StackTrace, true);
					}
				}
			}
			else {
				await Navigation.PopAsync();
			}	
		}

        string urlSelvirio;
		bool exchangeTapped = false;
        async void Exchange_Tapped(object sender, EventArgs e)
		{
			try {
                // The flag is raised before any await, so a tap during the lookup or push takes
                // the else branch and opens no second page.
                if(exchangeTapped == false){
                exchangeTapped = true;
				if(!StringHelpers.IsEmpty(urlSelvirio))
				{
					await Navigation.PushAsync(new WebViewPage(urlSelvirio, false));
				}
				else
				{
					var urlResult = await AccountService.GetURLSelvirio();
                    if (urlResult != null)
                    {
                        
                        if(!StringHelpers.IsEmpty(urlResult.Endpoint)){
                            urlSelvirio = urlResult?.Endpoint;
                            await Navigation.PushAsync(new WebViewPage(urlSelvirio, false));
                        }else{
                            // An empty endpoint and a null result both show the same retry toast
                            // and leave urlSelvirio unchanged.
                            ToastHelper.SendToast(TextResources.SorryTryAgain);
                        }
					}
					else
					{
                        ToastHelper.SendToast(TextResources.SorryTryAgain);
					}
				}
                exchangeTapped = false;
                }else{
                    exchangeTapped = false;
                }
            } catch (Exception ep) {
                DebugHelper.WriteLine("SelviRioPage Exchange_Tapped() ===> " + ep.Message + "\n" + ep.StackTrace, true);
            }
		}
	}
}
