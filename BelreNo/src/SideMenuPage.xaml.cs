/*
 * Builds the app's side menu and runs the action behind each row. The constructor fills a list of
 * menu entries, and the list depends on whether App.Identity is authenticated. It binds that list
 * to MenuListView and sends taps to each entry's Clicked delegate. The notification entry's badge
 * is set once from the stored "NotificationKey" setting. After that, UpdateNotificationBadge
 * changes it whenever an "UpdateBadge" message arrives. Most entries call NavigateTo, which swaps
 * the RootPage detail and closes the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using ZXing.Net.Mobile.Forms;
using BelreNo.Localization;

namespace BelreNo
{
	public partial class SideMenuPage : ContentPage
	{

		/// <summary>
		/// Reads through to CrossSettings.Current on every access. Both the logout and login
		/// actions wipe it with Clear().
		/// </summary>
		private static ISettings AppSettings
		{
			get
			{
				return CrossSettings.Current;
			}
		}
		
		/// <summary>
		/// Holds the same MenuViewModel objects as items. UpdateNotificationBadge looks entries up
		/// by Id here and re-inserts them here, while MenuListView is bound to items.
		/// </summary>
		ObservableRangeCollection<MenuViewModel> MenuList = new ObservableRangeCollection<MenuViewModel>();
		List<MenuViewModel> items = new List<MenuViewModel>();

		public SideMenuPage ()
		{
			InitializeComponent();
			try
			{
				AppVersion.Text = "Version " + Constant.Version;
				TnC.Text = TextResources.TnCText;

				if (!Constant.API_ENDPOINT.Contains("prod-api.example"))
				{
					AppVersion.Text = AppVersion.Text ?? "";
				}

				// Unsubscribing first means building the page again does not stack a second
				// "UpdateBadge" handler for the App.Identity sender.
				MessagingCenter.Unsubscribe<User,int>(App.Identity, "UpdateBadge");
				MessagingCenter.Subscribe<User,int>(App.Identity, "UpdateBadge", (user,unreadCount) => 
				{
					UpdateNotificationBadge(unreadCount);
				});

				items.Add(new MenuViewModel(1, "ic_sidemenu_home", TextResources.Home, () =>
					{
						try
						{
							App.Root.IsPresented = false;
							GoogleAnalyticService.TrackEvent(this, "User", "Side Menu", "Home");
							App.Root.BackToMainPage(true);
						}
						catch (Exception ex)
						{
							DebugHelper.WriteLine("SideMenuPageSideMenuPage() ===> "+ex.Message + "\n" + ex.StackTrace);
						}
					},
					true));

				if (App.Identity.IsAuthenticated)
				{
					items.Add(new MenuViewModel(2, "ic_sidemenu_profile", TextResources.WelratraAccount, () =>
						{
							try
							{
								GoogleAnalyticService.TrackEvent(this, "User", "Side Menu", "Profile");
								this.NavigateTo(new Pages.MenuPage.NewProfilePage(Pages.MenuPage.RedirectTo.Card));
							}
							catch (Exception ex)
							{
								DebugHelper.WriteLine("SideMenuPageSideMenuPage() ===> " + ex.Message + "\n" + ex.StackTrace);
							}
						},
						true));
				}
					
				items.Add(new MenuViewModel(3, "ic_sidemenu_contact", TextResources.DalriZo, () =>
					{
						try
						{
							GoogleAnalyticService.TrackEvent(this, "User", "Side Menu", "Contact Carrier");
							this.NavigateTo(PageService.Get("MenuPage.SidePage_ContactUs"));
						}
						catch (Exception ex)
						{
							DebugHelper.WriteLine("SideMenuPageSideMenuPage() ===> " + ex.Message + "\n" + ex.StackTrace);
						}
					},
					true));

				items.Add(new MenuViewModel(4, "ic_sidemenu_setting", TextResources.Settings, () =>
					{
						try
						{
							GoogleAnalyticService.TrackEvent(this, "User", "Side Menu", "Settings");
							this.NavigateTo(PageService.Get("SettingPage"));
						}
						catch (Exception ex)
						{
							DebugHelper.WriteLine("SideMenuPageSideMenuPage() ===> " + ex.Message + "\n" + ex.StackTrace);
						}
					},
					true));

				// Shares Id 4 with Settings. In the code shown, only Id 7 is ever looked up.
				// Before navigating, this row copies StoreListUrl into App.ContactUrl.
				items.Add(new MenuViewModel(4, "ic_musikku", TextResources.StoreList, () =>
					{
						try
						{
							GoogleAnalyticService.TrackEvent(this, "User", "Side Menu", "StoreList");
							App.ContactUrl = App.StoreListUrl;
							this.NavigateTo(new MenuPage.StoreListWebView());
						}
						catch (Exception ex)
						{
							DebugHelper.WriteLine("SideMenuPageSideMenuPage() ===> " + ex.Message + "\n" + ex.StackTrace);
						}
					},
					true));
				if (App.Identity.IsAuthenticated)
				{
					items.Add(new MenuViewModel(6, "chaticon", TextResources.V2U, async () =>
						{
							try
							{
								// The URL is cleared before the fetch. If the awaited call throws
								// or returns a null endpoint, the page is not opened with a stale
								// URL.
								App.V2UUrl = null;
								App.V2UUrl = (await AccountService.GetV2UUrl()).endpoint;
								if (App.V2UUrl != null)
								{
									this.NavigateTo(new MenuPage.V2UWebView());
								}
							}
							catch (Exception ex)
							{
								DebugHelper.WriteLine("SideMenuPageSideMenuPage() ===> " + ex.Message + "\n" + ex.StackTrace);
							}
						},
						true));
				}

				if (App.Identity.IsAuthenticated)
				{
					// When signed in, the order Home, Profile, Contact, Settings, StoreList, V2U
					// puts this entry at items[6]. Every hard-coded index 6 below relies on that
					// order.
					var itemNotification = new MenuViewModel(7, "ic_sidemenu_notif", TextResources.Notification, () =>
						{
							GoogleAnalyticService.TrackEvent(this, "User", "Side Menu", "Notification");
							this.NavigateTo(new Pages.Account.NotificationPage());
						},
						true);
					items.Add(itemNotification);
				}

				if (App.Identity.IsAuthenticated)
				{
					var itemInviteFriends = new MenuViewModel(8, "sidemenu_invitefriend", TextResources.InviteFriends, () =>
						{
							GoogleAnalyticService.TrackEvent(this, "User", "Side Menu", "Invite Friends");
							this.NavigateTo(new SidePage_InviteFriends());
						},
						true);
					items.Add(itemInviteFriends);
				}

                if (App.Identity.IsAuthenticated)
                {
                    items.Add(new MenuViewModel(9, "logout", TextResources.Logout, async () =>
                        {
                            try
                            {
                                GoogleAnalyticService.TrackEvent(this, "User", "Side Menu", "Logout");

                                GoogleAnalyticService.TrackEvent(this, "User", "Logout", App.Identity.Msisdn);
                                // The loading overlay is shown on App.Root.RootDetail before
                                // App.Root is cleared further down.
                                await ViewHelpers.LoadingStartAsync(App.Root.RootDetail, TextResources.LoggingYouOut);

                                var vm = await AccountService.Logout();
                                var response = vm;

                                await ViewHelpers.LoadingFinishAsync(App.Root.RootDetail, async () =>
                                {
                                    // Local state is reset only when the server confirms logout.
                                    // On a null or failed response the overlay closes and the user
                                    // stays signed in.
                                    if (response != null && response.Status)
                                    {
                                        // The language and first-run version are read before the
                                        // settings wipe so they can be written back afterwards.
                                        var langKey = App.AppSettings.GetValueOrDefault(Constant.LanguageLocalKey, null);
                                        var versionKey = App.AppSettings.GetValueOrDefault("AppFirstTime", null);
                                        var versionNumber = App.AppSettings.GetValueOrDefault("VersionFirstTime", null);
                                        App.AppSettings.AddOrUpdateValue("NotificationKey", null);

                                        App.Identity.Clear();

                                        App.Identity.DeezerLogout();
                                        App.Localize.SetCulture(App.Identity.Language);
                                        TextResources.Culture = App.Localize.GetCulture();
                                        App.Notification.SetBadge(0);

                                        // Clears every stored value. Only the language key and
                                        // "VersionFirstTime" are restored below, so the
                                        // authorization and notification count are gone after
                                        // this.
                                        AppSettings.Clear();

                                        App.MICFlag = "1";
                                        App.ShakePopup = 0;
                                        App.MICUrl = null;
                                        App.Root = null;

                                        Helpers.Settings.Authorization = "";

                                        App.AppSettings.AddOrUpdateValue(Constant.LanguageLocalKey, langKey);
                                        App.AppSettings.AddOrUpdateValue("VersionFirstTime", versionNumber);
                                        // Any stored language other than Constant.EnglishVal,
                                        // including a missing one, falls back to Vietnamese.
                                        if (langKey == Constant.EnglishVal)
                                        {
                                            App.Identity?.ChangeLanguage(UserLanguage.English);
                                        }
                                        else
                                        {
                                            App.Identity?.ChangeLanguage(UserLanguage.Vietnamese);
                                        }
                                        Application.Current.MainPage = new LoginRevamp();
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                DebugHelper.WriteLine("SideMenuPageSideMenuPage() ===> " + ex.Message + "\n" + ex.StackTrace);
                            }
                        },
                        false));
                }
                else
                {
                    items.Add(new MenuViewModel(9, "login", TextResources.Login, () =>
                        {
                            try
                            {
                                GoogleAnalyticService.TrackEvent(this, "User", "Side Menu", "Login");
                                // An anonymous user going to login also drops the root page, the
                                // stored settings and the cached "HomePage". The next sign-in
                                // therefore builds them again.
                                App.Root = null;
                                SideMenuPage.AppSettings.Clear();
                                TextResources.Culture = App.Localize.GetCulture();
                                
                                PageService.Remove("HomePage");
                                Xamarin.Forms.Application.Current.MainPage = new LoginRevamp();
                            }
                            catch (Exception ex)
                            {
                                DebugHelper.WriteLine("SideMenuPageSideMenuPage() ===> " + ex.Message + "\n" + ex.StackTrace);
                            }
                           
                        },
                        false));
                }
                MenuList.AddRange(items);
				if (App.Identity.IsAuthenticated)
				{
					// BadgeCount has not been loaded at this point. The real value comes from the
					// "NotificationKey" setting below.
					if (items[6].BadgeCount > 0) 
						items[6].HasBadge = true;
					else if (items[6].BadgeCount == 0)
						items[6].HasBadge = false;

					try
					{
						var AppBadgeCount = App.AppSettings.GetValueOrDefault("NotificationKey", null);
						// Convert.ToInt32 turns a missing (null) setting into 0. A non-numeric
						// value throws, and the empty catch then leaves the badge unchanged.
						items[6].BadgeCount = Convert.ToInt32(AppBadgeCount);
						if (items[6].BadgeCount > 0)
							items[6].HasBadge = true;
						else if (items[6].BadgeCount == 0)
							items[6].HasBadge = false;

						UpdateNotificationBadge(Convert.ToInt32(AppBadgeCount));
					}
					catch(Exception) 
					{ 
					}
				}

				// The ListView is bound to the plain list. The entries are the same objects as in
				// MenuList, so property changes on an entry are shared by both.
				MenuListView.ItemsSource = items; 

				MenuListView.ItemTapped += (object sender, ItemTappedEventArgs e) =>
				{
					try
					{
						// The menu is closed before the entry's action runs, so actions that
						// navigate or show a loading overlay start with the drawer hidden.
						App.Root.IsPresented = false;
						var item = e.Item as MenuViewModel;
						if (item == null)
							return;

						item.Clicked();
					}
					catch (Exception ex)
					{
						DebugHelper.WriteLine("SideMenuPage SideMenuPage() ItemTapped ===> " + ex.Message + "\n" + ex.StackTrace);
					}
				};

				MenuListView.ItemSelected += (object sender, SelectedItemChangedEventArgs e) =>
				{
					// Clearing the selection lets the same row be tapped again. The handler also
					// fires for this null change, which just sets null once more.
					MenuListView.SelectedItem = null;
				};


				UpdateProfile();
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("SideMenuPageSideMenuPage() ===> "+ex.Message + "\n" + ex.StackTrace);
			}
		}

		void PrivacyPolicy_Tapped(object sender, EventArgs e)
		{
			App.IsPrivacyandPolicy = true;
			// The event is tracked under "Terms & Conditions", but the page opened is the privacy
			// URL from App.NativeHelper.
			GoogleAnalyticService.TrackEvent(this, "User", "Side Menu", "Terms & Conditions");
			this.NavigateTo(new WebViewPage(App.NativeHelper.PrivacyUrl, false));
		}

		public void NavigateTo(Page target)
		{
			try
			{
				// If MainPage is not a RootPage, the cast gives null. The next line then throws,
				// the exception is logged, and no navigation happens.
				var rootPage = Xamarin.Forms.Application.Current.MainPage as RootPage;
				rootPage.Detail = new BaseNavigationPage(target);
				App.Root.IsPresented = false;
			}
			catch (Exception ex)
			{				
				DebugHelper.WriteLine("SideMenuPageNavigateTo() ===> "+ex.Message + "\n" + ex.StackTrace);
			}
		}

		public void UpdateProfile()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				try
				{
					// Runs on the UI thread because it changes a label and may be called from
					// elsewhere. A null Msisdn is shown as "-".
					MSISDNText.Text = (App.Identity.Msisdn) ?? "-";
				}
				catch (Exception ex)
				{
					DebugHelper.WriteLine("SideMenuPageUpdateProfile() ===> "+ex.Message + "\n" + ex.StackTrace);
				}
			});
		}

		public void UpdateNotificationBadge(int badgeCount)
		{
			try
			{
				// Counts above 99 are capped for display. For example, 150 becomes "99+" and 5
				// stays "5", while BadgeCount keeps the exact number.
				var viewModelCount = badgeCount > 99 ? "99+": $"{badgeCount}";

				// Only the notification entry has Id 7. When signed out it is absent, so the
				// method returns before items[6] is touched.
				var viewModel = MenuList.FirstOrDefault(c => c.Id == 7);

				if (viewModel == null)
					return;

				viewModel.HasBadge = badgeCount > 0;

				viewModel.BadgeCount = badgeCount;
				viewModel.BadgeCountBinded = viewModelCount;

				// Repeats the HasBadge decision on items[6]. When signed in, that is the same
				// object found through Id 7.
				if (badgeCount == 0)
				{
					items[6].HasBadge = false;
					viewModel.HasBadge = false;
				}
				else
				{
					items[6].HasBadge = true;
					viewModel.HasBadge = true;
				}

				Device.BeginInvokeOnMainThread(() =>
				{
					try
					{
						// Removing the entry and inserting it again at index 6 raises
						// collection-change notifications on MenuList. Index 6 matches the entry's
						// place in the signed-in order.
						MenuList.Remove(viewModel);
						MenuList.Insert(6, viewModel);
					}
					catch (Exception ex)
					{
						DebugHelper.WriteLine("SideMenuPageUpdateNotificationBadge() ===> " + ex.Message + "\n" + ex.StackTrace);
					}
				});
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("SideMenuPageUpdateNotificationBadge() ===> " + ex.Message + "\n" + ex.StackTrace);
			}
		}
	}
}
