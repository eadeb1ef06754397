/*
 * Shows the user's insurance purchase history. The constructor wires back navigation and starts
 * LoadHistory, which fetches records from InsuranceService, wraps each in an InsuranceHistoryModel
 * with download, claim and detail commands, and binds them to listView. When the service returns
 * nothing usable, the no-history layout is shown instead, and every path through LoadHistory ends
 * with StopLoading.
 */
using BelreNo.Pages.BasePages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InsuranceHistory : NewBasePage
	{
		/// <summary>
		/// Filled only by LoadHistory and handed to listView as its ItemsSource.
		/// </summary>
		ObservableCollection<InsuranceHistoryModel> historyData = new ObservableCollection<InsuranceHistoryModel>();
		public InsuranceHistory () : base (ProductCategoryEnum.Home)
		{
			InitializeComponent();

			// Both the page's back action and BtnBack_OnClicked pop this page off the navigation
			// stack.
			BackAction = new Action(async () =>
			{
				await Navigation.PopAsync();
			});
			HideSubMenuIcon();

			// LoadHistory is async void, so the constructor returns before any data arrives.
			LoadHistory();
		}
		private void Handle_Scrolled (object sender, ScrolledEventArgs e)
		{
			var scrollView = sender as ScrollView;
			var scrollY = e.ScrollY;
			var scrollContentHeight = scrollView.ContentSize.Height;
			var screenHeight = App.NativeHelper.GetDisplayScreenHeight;
			var paddingBottom = 50;
			var verticalSetTo = scrollContentHeight - screenHeight - paddingBottom;
		}

		/// <summary>
		/// Builds a fixed two-record response; both records carry status "Approved".
		/// </summary>
		InsuranceHistoryResponse GetResponse ()
		{
			InsuranceHistoryResponse resp = new InsuranceHistoryResponse
			{
				Status = true,
				Data = new List<InsuranceHistoryData>()
			};
			resp.Data.Add(new InsuranceHistoryData
			{
				ProductPurchaseDate = "2020-01-02 00:01:10",
				ProductName = "Lorem Ipsum 1",
				Period = "2020-01-01 00:00:00",
				Price = "Rp 2.000.000",
				Status = "Approved",
				DocumentUrl = "https://www.google.com",
				ClaimUrl = "https://www.yahoo.com",
			});
			resp.Data.Add(new InsuranceHistoryData
			{
				ProductPurchaseDate = "2020-01-02 00:01:10",
				ProductName = "Lorem Ipsum 2",
				Period = "2020-01-01 00:00:00",
				Price = "Rp 2.000.000",
				Status = "Approved",
				DocumentUrl = "https://www.google.com",
				ClaimUrl = "https://www.yahoo.com",
			});

			return resp;
		}

		async void LoadHistory ()
		{
			var response = await InsuranceService.GetInsuranceHistory();
			// A null response, a false Status or an empty Data list all show the no-history layout
			// and stop loading.
			if (response == null)
			{
				SetNoHistory();

				await StopLoading();
				return;
			}

			if (!response.Status)
			{
				SetNoHistory();

				await StopLoading();
				return;
			}

			if (response.Data.Count == 0)
			{
				SetNoHistory();

				await StopLoading();
				return;
			}

			foreach (var item in response.Data)
			{
				InsuranceHistoryModel itemModel = new InsuranceHistoryModel();
				itemModel.SetData(item);
				
				// The comparison lowers the status first, so "Success" also enables the button,
				// while "Approved" leaves it disabled.
				if (item.Status.ToLower().Equals("success"))
				{
					itemModel.IsButtonDownloadEnable = true;
				}
				else
				{
					itemModel.IsButtonDownloadEnable = false;
				}
				// The command reads itemModel.DocumentUrl when tapped, not when it is created.
				itemModel.ButtonDownloadCommand = new Command(() =>
				{
					Device.OpenUri(new Uri(itemModel.DocumentUrl));
				});

				if (item.Status.ToLower().Equals("success"))
				{
					itemModel.IsButtonClaimEnable = true;
				}
				else
				{
					itemModel.IsButtonClaimEnable = false;

				}
				itemModel.ButtonClaimCommand = new Command(() =>
				{
					Device.OpenUri(new Uri(itemModel.ClaimUrl));
				});
				itemModel.ButtonDetailCommand = new Command(() =>
				{
					// The detail page receives the raw service record, not the wrapped model.
					Navigation.PushAsync(new InsuranceProductDetail(item));
				});


				historyData.Add(itemModel);

			}


			// The source is assigned only after every record has been added.
			listView.ItemsSource = historyData;

			await StopLoading();


		}

		void SetNoHistory ()
		{
			layoutHistory.IsVisible = false;
			layoutNoHistory.IsVisible = true;
		}
		void SetWithHistory ()
		{
			layoutHistory.IsVisible = true;
			layoutNoHistory.IsVisible = false;
		}

		void BtnBack_OnClicked (object sender, EventArgs e)
		{
			Navigation.PopAsync();
		}
	}
}
