/*
 * Serves as the app's master-detail shell, with a side menu as master and a navigation page around
 * the tabbed MainPage as detail. The constructor builds that navigation, registers the
 * connectivity handler and starts a background notification poll. OnAppearing and OnDisappearing
 * start and stop the shake detector. The detector feeds Shaked, which asks the server for a shake
 * reward. BackToMainPage and ChangeToMusic move between tabs and keep a single cached HomePage on
 * the first tab.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Plugin.Share;
using Plugin.Permissions;
using Plugin.Connectivity.Abstractions;
using Plugin.Vibrate.Abstractions;
using Plugin.DownloadManager.Abstractions;
using Plugin.DeviceInfo.Abstractions;
using Plugin.Share.Abstractions;
using Plugin.GoogleAnalytics.Abstractions;
using Plugin.Permissions.Abstractions;

namespace BelreNo
{
	public class RootPage: MasterDetailPage
	{
		/// <summary>
		/// Set while a shake request is in flight, so that shakes arriving meanwhile are ignored.
		/// </summary>
		bool shakedIsLoading;
		private BaseNavigationPage mainPageNavigation;
		/// <summary>
		/// Cached HomePage, pushed onto the first tab whenever the user returns to the main page.
		/// </summary>
		public HomePage homePage;

		public BaseNavigationPage RootDetail
		{
			get
			{
				return Detail as BaseNavigationPage;
			}
		}

		public SideMenuPage RootMaster
		{
			get
			{
				return Master as SideMenuPage;
			}
		}

		public RootPage()
		{
			// Must run before Detail is assigned, since it creates mainPageNavigation.
			InitMainPage();

			try
			{
				// Removing before adding leaves exactly one subscription even if RootPage is
				// constructed more than once.
				App.Connectivity.ConnectivityTypeChanged -= App.Connectivity_ConnectivityTypeChanged;
				App.Connectivity.ConnectivityTypeChanged += App.Connectivity_ConnectivityTypeChanged;

				Master = new SideMenuPage();
				Detail = mainPageNavigation;

				App.Root = this;

				// The first fetch happens at once, and after that every 15 minutes. The loop ends
				// at the first check after the user stops being authenticated, so a sign-out can
				// go unnoticed for up to one delay.
				Task.Factory.StartNew(async () =>
				{
					while (App.Identity.IsAuthenticated)
					{
						var response = await NotificationService.GetAll(1);

						if (response?.Notifications != null)
						{
							App.Identity.Update(response.Notifications);
						}
					
						await Task.Delay(TimeSpan.FromMinutes(15));
					}
				});
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("RootPage RootPage() ===> " + ex.Message + "\n" + ex.StackTrace);
			}
		}

		protected override void OnAppearing()
		{
			// The base call and all the setup below run only inside the callback handed to
			// VersionService.Check.
			VersionService.Check(async() =>
			{
				try
				{
					base.OnAppearing();

					App.PhoneNumber = "";
					App.IsLoginPage = false;
					App.currentPage = null;

					App.Notification.StartNotificationService();

					if (Device.RuntimePlatform == Device.Android)
					{
						DependencyService.Get<ICurrentActivity>().AssignCurrentActivity();

						// On Android the shake detector is started from the callback attached to
						// the sensor permission request, not directly as on other platforms.
						await TaskHelper.OnSuccess(CrossPermissions.Current.RequestPermissionsAsync(Permission.Sensors), result =>
						{
							App.Shake.StartShakeDetector();
						});
					}
					else
					{
						App.Shake.StartShakeDetector();
					}
				}
				catch (Exception ex)
				{
					DebugHelper.WriteLine("RootPage OnAppearing() ===> " + ex.Message + "\n" + ex.StackTrace);
				}
			});
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			try
			{
				// Pairs with StartShakeDetector in OnAppearing, so shakes aren't handled while
				// this page is hidden.
				App.Shake.ClearShakeDetector();
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("RootPage OnDisappearing() ===> " + ex.Message + "\n" + ex.StackTrace);
			}
		}

		public async void BackToMainPage(bool newMainPage = false)
		{
			try
			{
				// When Detail has been replaced by some other navigation page, the main navigation
				// is reset to its root and put back as Detail.
				if ((Detail as BaseNavigationPage)?.CurrentPage as MainPage == null)
				{
					try
					{
						await mainPageNavigation.Navigation.PopToRootAsync();
					}
					catch (Exception ex)
					{
						DebugHelper.WriteLine("RootPage BackToMainPage() Navigation ===> " + ex.Message + "\n" + ex.StackTrace);
					}

					Detail = mainPageNavigation;
				}

				await RootDetail.PopToRootAsync();

				if (RootDetail.CurrentPage as MainPage != null)
				{
					var tabbedPageMain = RootDetail.CurrentPage as MainPage;

					// A navigation tab showing the product, home or web view page ends on the
					// cached HomePage. A web view is first popped to its tab's root, and HomePage
					// is pushed only if it isn't already on top.
					if (tabbedPageMain.CurrentPage as BaseNavigationPage != null)
					{
						if ((tabbedPageMain.CurrentPage as BaseNavigationPage).CurrentPage as ZenvezaProductPage != null ||
							(tabbedPageMain.CurrentPage as BaseNavigationPage).CurrentPage as HomePage != null ||
							(tabbedPageMain.CurrentPage as BaseNavigationPage).CurrentPage as WebViewPage != null)
						{
							if ((tabbedPageMain.CurrentPage as BaseNavigationPage).CurrentPage as WebViewPage != null)
							{
								await (tabbedPageMain.CurrentPage as BaseNavigationPage).CurrentPage.Navigation.PopToRootAsync();
							}

							if ((tabbedPageMain.CurrentPage as BaseNavigationPage).CurrentPage as HomePage == null)
							{
								Device.BeginInvokeOnMainThread(async () =>
								{
									try
									{
										if(homePage==null){
											homePage = new HomePage();
										}
										(App.Root.RootDetail.CurrentPage as MainPage)?.ChangeIcon(true);

										await tabbedPageMain.Children[0].Navigation.PushAsync(homePage, false);
									}
									catch (Exception ex)
									{
										DebugHelper.WriteLine("RootPage BackToMainPage() ===> " + ex.Message + "\n" + ex.StackTrace);
									}
								});
							}
						}
					}
					else if (tabbedPageMain.CurrentPage as MusicPage != null ||
						   tabbedPageMain.CurrentPage as NCOPage != null ||
						   tabbedPageMain.CurrentPage as GamePage != null ||
						   tabbedPageMain.CurrentPage as MoviePage != null)
					{
						// For the music, NCO, game or movie tabs, the code switches to the first
						// tab, on Android by popping that tab once and selecting index 0. It then
						// pushes the cached HomePage there.
						if (Device.RuntimePlatform == Device.Android)
						{
							await tabbedPageMain.Children[0].Navigation.PopAsync(false);
							tabbedPageMain.SetSelectedIndex(0, true);
							(App.Root.RootDetail.CurrentPage as MainPage)?.ChangeIcon(true);
						}
						else if (Device.RuntimePlatform == Device.iOS)
						{
							tabbedPageMain.CurrentPage = tabbedPageMain.Children[0];
						}

						try
						{
							if(homePage==null){
								homePage = new HomePage();
							}
							await tabbedPageMain.Children[0].Navigation.PushAsync(homePage, false);
						}
						catch (Exception e)
						{
							DebugHelper.WriteLine("RootPage BackToMainPage() ===> " + e.Message + "\n" + e.StackTrace);
						}
					}
				}
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("RootPage BackToMainPage() ===> " + ex.Message + "\n" + ex.StackTrace);
			}
		}

		void InitMainPage()
		{
			try
			{
				mainPageNavigation = new BaseNavigationPage(new MainPage());

				homePage = null;
				homePage = new HomePage();
				// The selected tab of the new MainPage, treated as a navigation page.
				NavigationPage tabMain = (((mainPageNavigation.CurrentPage as MainPage) as MainPage).CurrentPage as NavigationPage);

				// On iOS HomePage is always pushed, while on Android only when that tab still
				// holds just its root ZenvezaProductPage and HomePage has no parent. Neither push
				// is awaited.
				if (Device.RuntimePlatform == Device.iOS)
				{
					homePage.Parent = null;
					tabMain.Navigation.PushAsync(homePage);
				}
				else if (Device.RuntimePlatform == Device.Android)
				{
					if (tabMain.Navigation.NavigationStack.Count == 1 && tabMain.CurrentPage as ZenvezaProductPage != null && homePage.Parent == null)
					{
						tabMain.Navigation.PushAsync(homePage);
					}
				}
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("RootPage InitMainPage() ===> " + ex.Message + "\n" + ex.StackTrace);
			}
		}

		public void ChangeToMusic()
		{
			try
			{
				// Tab index 1 is the music tab; Android selects it through SetSelectedIndex, while
				// iOS assigns CurrentPage directly.
				if (Device.RuntimePlatform == Device.Android)
				{
					(RootDetail.CurrentPage as MainPage)?.SetSelectedIndex(1, true);
				}
				else if (Device.RuntimePlatform == Device.iOS)
				{
					(RootDetail.CurrentPage as MainPage).CurrentPage = (RootDetail.CurrentPage as MainPage)?.Children[1] as BaseNavigationPage;
				}
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("RootPage ChangeToMusic() ===> " + ex.Message + "\n" + ex.StackTrace);
			}
		}

		public async Task Shaked()
		{
			try
			{
				// A shake is handled only with no modal open, an authenticated user and MICFlag
				// "1" or "2".
				if (Application.Current.MainPage.Navigation.ModalStack.Count == 0 && App.Identity.IsAuthenticated)
				{
					if (!Application.Current.MainPage.Navigation.ModalStack.Any(c => c is WelcomeRewardPage))
					{
						if (App.MICFlag == "1" || App.MICFlag == "2")
						{
							if (shakedIsLoading)
								return;

							shakedIsLoading = true;

							App.Vibrate.Vibration();

							// A null response shows the NoPromo text and a false Status shows the
							// server's message. A true Status with a product opens
							// WelcomeRewardPage as a modal, and a true Status without a product
							// does nothing.
							var response = await ProductService.Shake();

							if (response != null)
							{
								if (response.Status)
								{
									if (response.Product != null)
									{
										App.ShakePopup = 1;
										await Application.Current.MainPage.Navigation.PushModalAsync(new WelcomeRewardPage(response.Product));
									}
								}
								else
								{
									await ViewHelpers.ShowDialog(App.Root.RootDetail, response.Message);
								}
							}
							else
							{
								await ViewHelpers.ShowDialog(App.Root.RootDetail, Localization.TextResources.NoPromo);
							}

							shakedIsLoading = false;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Resetting the flag here keeps a failed request from blocking every later shake.
				shakedIsLoading = false;
				DebugHelper.WriteLine("RootPage Shaked() ===> " + ex.Message + "\n" + ex.StackTrace);
			}
		}
	}
}
