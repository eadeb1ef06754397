/*
 * Shows the subscriber's number and, each time the page appears, fetches the postpaid bill, fills
 * the four amount labels and copies the bill into the payment detail passed in by the caller. The
 * Pay button and the header action both call PayBill. PayBill opens the detail screen only after a
 * fetch has stored the bill. The header action stays hidden while loading.
 */
using Plugin.Messaging;
using Xamarin.Forms;

namespace BelreNo
{
	public partial class PaymentPage : ContentPage
	{
		/// <summary>
		/// The caller's object, which receives the fetched bill and total before it is handed to
		/// the detail screen.
		/// </summary>
		PaymentDetail _paymentDetail;
		/// <summary>
		/// Null until the first successful fetch, so PayBill does nothing before then.
		/// </summary>
		Bill _bill;

		public PaymentPage(PaymentDetail paymentDetail)
		{
			InitializeComponent();

			activityLayout.SideMenuHeader.IsVisible = true;

			NavigationPage.SetHasNavigationBar(this, false);
			Title = "3Pascabayar";
			Icon = "ic_sidemenu_profile";
			BindingContext = this;
			MSISDNLabel.Text = App.Identity.Msisdn;
			_paymentDetail = paymentDetail;

			activityLayout.SideMenuHeader.ActionText = Localization.TextResources.PayAll;
			activityLayout.SideMenuHeader._actionButton.TextColor = Color.White;
			activityLayout.SideMenuHeader._actionButton.BorderColor = Color.FromHex("#FFFF1493");
			activityLayout.SideMenuHeader._actionButton.BackgroundColor = Color.FromHex("#FFFF1493");
			activityLayout.SideMenuHeader.ActionCommand = new Command(() => { PayBill(); });
			PayButton.Clicked += (sender, e) => { PayBill(); };
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			GoogleAnalyticService.TrackPage(this);

			// Runs on every appearance, so coming back from the detail screen fetches the bill
			// again.
			LoadData();
		}

		async void LoadData()
		{
			activityLayout.LoadingStart();
			activityLayout.SideMenuHeader.ActionVisibility = false;

			await TaskHelper.OnSuccess<Bill>(BillService.PostpaidInfo(), (bill) =>
			{
				_bill = bill;

				decimal lastBill = bill.AmountInvoice + bill.AmountOver;
				decimal overPaymentCalculated = 0;
				// Since lastBill already includes AmountOver, this is positive only when
				// AmountInvoice is negative. For example, AmountInvoice -50000 and AmountOver
				// 20000 give lastBill -30000 and 50000 here.
				if (bill.AmountOver - lastBill > 0)
				{
					overPaymentCalculated = bill.AmountOver - lastBill;
				}

				// Label changes are posted to the main thread.
				Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
				{
					try
					{
						LastBillLabel.Text = lastBill.ToString("N0");
						OverPaymentLabel.Text = bill.AmountOver.ToString("N0");
						OverPaymentCalculatedLabel.Text = overPaymentCalculated.ToString("N0");
						TotalBillLabel.Text = bill.AmountInvoice.ToString("N0");

						_paymentDetail.Bill = bill;
						_paymentDetail.TotalBill = bill.AmountInvoice;
					}
					catch (System.Exception e)
					{
						DebugHelper.WriteLine("PaymentPage LoadData() MainThread ===> " + e.Message + "\n" + e.StackTrace, true);
					}
				});
			}, false, false);

			activityLayout.LoadingFinish(1000, () => {
				// Shows the header action again, after it was hidden before the fetch.
				activityLayout.SideMenuHeader.ActionVisibility = true;
			});
		}

		async void PayBill()
		{
			try
			{
				if (_paymentDetail != null &&
					_bill != null)
				{
					await Navigation.PushAsync(new PaymentDetailPage(_paymentDetail, _bill));
				}
			}
			catch (System.Exception e)
			{
				DebugHelper.WriteLine("PaymentPage PayBill() ===> " + e.Message + "\n" + e.StackTrace, true);
			}
		}
	}
}
