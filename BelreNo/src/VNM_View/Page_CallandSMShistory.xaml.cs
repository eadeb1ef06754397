/*
 * Shows a phone account's call and SMS history as two lists that the user switches between. Each
 * time the page appears, it starts two asynchronous loads, and each fetches the same combined
 * history result. Entry 0 of that result supplies the call records and entry 1 the SMS records.
 * Each list is numbered from 1 before binding, or shows the service's empty-state message instead.
 * Two buttons swap which list and header row are visible.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.ZENLARIX_View;


namespace BelreNo.VNM_View
{
	public partial class Page_CallandSMShistory : ContentPage
	{
		/// <summary>
		/// Header and button texts come from Localization.TextResources. The two click handlers are
		/// attached once, here, so they are not added again on later appearances.
		/// </summary>
		public Page_CallandSMShistory ()
		{
			InitializeComponent ();
			Title = "";
			NavigationPage.SetHasNavigationBar (this, false);
			activityLayout.SideMenuHeader.IsVisible = false;
			SerialNumLabel.Text = Localization.TextResources.SerialNumber;
			NumberLabel.Text = Localization.TextResources.PhNumber;
			StartTimeLabel.Text = Localization.TextResources.StartTime;
			DurationLabel.Text = Localization.TextResources.Duration;
			SerialNumLabelsms.Text = Localization.TextResources.SerialNumber;
			NumberLabelsms.Text = Localization.TextResources.PhNumber;
			StartTimeLabelsms.Text = Localization.TextResources.StartTime;
			callHistory.Text = Localization.TextResources.CallHistoryBtn;
			smsHistory.Text = Localization.TextResources.SmsHistoryBtn;
			smsHistory.Clicked += SmsHistory_Clicked;
			callHistory.Clicked += CallHistory_Clicked;
			BindingContext = this;
		}

		/// <summary>
		/// Shows the call list and its header row and hides the SMS ones. The chosen button gets a
		/// teal fill with white text and the other button the reverse, which marks the active tab.
		/// </summary>
		void CallHistory_Clicked(object sender, EventArgs e)
		{
			callStack.IsVisible = true;
			labelsStack.IsVisible = true;
			smsStack.IsVisible = false;
			smsLabelStack.IsVisible = false;
			callHistory.BackgroundColor = Color.Teal;
			callHistory.TextColor = Color.White;
			smsHistory.BackgroundColor = Color.White;
			smsHistory.TextColor = Color.Teal;
		}

		/// <summary>
		/// Mirrors CallHistory_Clicked for the SMS tab, and also makes SerialNumLabel visible.
		/// </summary>
		void SmsHistory_Clicked(object sender, EventArgs e)
		{
			smsLabelStack.IsVisible = true;
			labelsStack.IsVisible = false;
			callStack.IsVisible = false;
			SerialNumLabel.IsVisible = true;
			smsStack.IsVisible = true;
			smsHistory.BackgroundColor = Color.Teal;
			smsHistory.TextColor = Color.White;
			callHistory.BackgroundColor = Color.White;
			callHistory.TextColor = Color.Teal;

		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Both loaders are async void and are not awaited, so they run at the same time and
			// the heights below are set before any data arrives.
			InitCallHistoryList();
			InitSMSHistoryList();
			// On Android both lists take the screen height minus mainStack's current height. On
			// other platforms the call list subtracts a fixed 170 and the SMS list uses the full
			// screen height.
			if (Device.RuntimePlatform == Device.Android)
			{
				CallHistoryList.HeightRequest = App.ScreenHeight - mainStack.Height;
				SMSHistoryList.HeightRequest = App.ScreenHeight - mainStack.Height;
			}
			else
			{
				CallHistoryList.HeightRequest = App.ScreenHeight - 170;
				SMSHistoryList.HeightRequest = App.ScreenHeight;
			}

		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

		/// <summary>
		/// Every path, including a thrown exception, calls LoadingFinish(100), so the indicator
		/// started here is always closed.
		/// </summary>
		async void InitSMSHistoryList()
		{
			try
			{
				activityLayout.LoadingStart();
				var billDetailSummary = await BillService.GetCallAndSMSHistory();
				if (billDetailSummary != null)
				{
					if (billDetailSummary[1].SmsRecord.Count > 0)
					{
						SMSHistoryList.IsVisible = true;
						SMSHistoryFrame.IsVisible = true;
						NoSMS.IsVisible = false;
						// Numbering is 1-based and sequential: for three records, smsSerialText
						// becomes 1, 2, 3.
						int serial = 0;
						foreach (var item in billDetailSummary[1].SmsRecord)
						{
							item.smsSerialText = serial + 1;
							serial = item.smsSerialText;
						}
						SMSHistoryList.ItemsSource = billDetailSummary[1].SmsRecord;
						NoSMSFrame.IsVisible = false;
					}
					else
					{
						SMSHistoryList.IsVisible = false;
						SMSHistoryFrame.IsVisible = false;

						NoSMS.IsVisible = true;
						NoSMSFrame.IsVisible = true;
						NoSMS.Text = billDetailSummary[1].SmsRecordMsg;
					}
					activityLayout.LoadingFinish(100);
				}
				else
				{
					activityLayout.LoadingFinish(100);
				}
			}
			catch (Exception ex)
			{
				activityLayout.LoadingFinish(100);
				DebugHelper.WriteLine("BillSummaryPage InitBillList() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		/// <summary>
		/// Follows the same flow as InitSMSHistoryList, but reads entry 0 (call records) and fills
		/// serialText.
		/// </summary>
		async void InitCallHistoryList()
		{
			try
			{
				activityLayout.LoadingStart();
				var billDetailSummary = await BillService.GetCallAndSMSHistory();
				if (billDetailSummary != null)
				{
					if (billDetailSummary[0].CallRecord.Count > 0)
					{
						CallHistoryList.IsVisible = true;
						NoCall.IsVisible = false;
						int serial = 0;
						foreach (var item in billDetailSummary[0].CallRecord)
						{
							item.serialText = serial + 1;
							serial = item.serialText;
						}
						CallHistoryList.ItemsSource = billDetailSummary[0].CallRecord;
						NoCallFrame.IsVisible = false;
					}
					else
					{
						CallHistoryList.IsVisible = false;
						NoCall.IsVisible = true;
						// With no call records, the text shown comes from the service's
						// CallRecordMsg.
						NoCall.Text = billDetailSummary[0].CallRecordMsg;
						NoCallFrame.IsVisible = true;
					}
					activityLayout.LoadingFinish(100);
				}
				else
				{
					activityLayout.LoadingFinish(100);
				}
			}
			catch (Exception ex)
			{
				activityLayout.LoadingFinish(100);
				DebugHelper.WriteLine("BillSummaryPage InitBillList() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		/// <summary>
		/// Both tap handlers push the same CallAndSMSHistoryWebPage onto the navigation stack.
		/// </summary>
		void OnSMSHistoryTapped(object sender, EventArgs args)
		{
			Navigation.PushAsync(new CallAndSMSHistoryWebPage());
		}

		void OnCallTapped(object sender, EventArgs args)
		{
			Navigation.PushAsync(new CallAndSMSHistoryWebPage());
		}


		/// <summary>
		/// Wraps target in a BaseNavigationPage, sets it as the root page's detail, then closes the
		/// side menu. If MainPage is not a RootPage, the resulting exception is caught and logged
		/// rather than rethrown.
		/// </summary>
		public void NavigateTo(Page target)
		{
			try
			{
				(Application.Current.MainPage as RootPage).Detail = new BaseNavigationPage(target) ;
				App.Root.IsPresented = false;
			}
			catch (Exception e)
			{
				DebugHelper.WriteLine("SideMenuPageNavigateTo() ===> " + e.Message + "\n" + e.StackTrace,true);
			}
		}

	}
}
