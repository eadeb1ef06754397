/*
 * Loads the store list page into the web view: the constructor hides the navigation bar and starts
 * a fetch of the store URL, showing a spinner until the fetch ends or fails.
 */
using System;
using BelreNo.Models;
using BelreNo.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.MenuPage
{
	public partial class StoreListWebView : ContentPage
	{
		public StoreListWebView()
		{
			InitializeComponent();


			NavigationPage.SetHasNavigationBar(this, false);
			GetStoreUrl();
		}

		public async void GetStoreUrl()
		{
			try
			{
				act.IsRunning = true;
				var data = await AccountService.GetStoreList();
				// The URL is also kept in App.StoreListUrl, which setUrl reads to point the web
				// view at it again without another service call.
				App.StoreListUrl = data.storeList;
				storeWebView.Source = new Uri(data.storeList);
				act.IsRunning = false;

			}
			catch (Exception ex)
			{
				// The spinner is stopped on failure as well, so a connection error leaves it
				// stopped behind the alert.
				act.IsRunning = false;
				await DisplayAlert(string.Empty, Localization.TextResources.Message_ConnectionProblem, Localization.TextResources.OK);
			}

		}

		async void setUrl()
		{
			try
			{
				storeWebView.Source = new Uri(App.StoreListUrl);
			}
			catch (Exception ex)
			{
			}

		}
	}
}
