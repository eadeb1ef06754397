/*
 * Loads the customer's postpaid bill, then the credit for that bill's account number, and fills
 * the page's labels from the credit. It reloads every time the page appears. Both results go into
 * one PaymentDetail instance, which the pay button hands to the payment page. If either request
 * returns null, a connection error appears, and its retry runs the same load again.
 */
using System;
using BelreNo.Localization;
using Xamarin.Forms;



namespace BelreNo
{

	public partial class BillPage : ContentPage
	{
		/// <summary>
		/// Created once and never replaced; ShowBill only reassigns its Bill and Credit, so the pay
		/// handler sends whatever the latest load stored.
		/// </summary>
		PaymentDetail _paymentDetail = new PaymentDetail();

		public BillPage()
		{
			
			InitializeComponent();
			try
			{
			
				NavigationPage.SetHasNavigationBar(this, false);
				Title = TextResources.RemainingCreditLimit;
				Icon ="ic_profile_credit";
				BindingContext = this;

				MSISDNLabel.Text = App.Identity.Msisdn;
					
				PayButton.Clicked += async (sender, e) =>
				{
					GoogleAnalyticService.TrackEvent(this, "Bill", "Checkout bill", App.Identity.Msisdn);
					await Navigation.PushAsync(new PaymentPage(_paymentDetail));
				};


				SummaryButton.Clicked += async (sender, e) => {


					await Navigation.PushAsync(new BillSummaryPage());

				};
			}
			catch(Exception ex){
				DebugHelper.WriteLine("BillPage BillPage() ===> "+ex.Message+"\n"+ex.StackTrace,true);
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			Title = TextResources.RemainingCreditLimit;
			GoogleAnalyticService.TrackPage(this);
			// Runs on every appearance, including on return from the payment or summary page, so
			// the figures are refetched each time.
			ShowBill();
		}

		async void ShowBill()

		{
			try
			{
			activityLayout.LoadingStart();

			_paymentDetail.Bill = await BillService.PostpaidInfo();

			if (_paymentDetail.Bill != null)
			{
				var credit = await AccountService.GetCredit(_paymentDetail.Bill.AccountNumber);

				if (credit != null)
				{
						
					App.Identity.Update(credit);
						
						

					_paymentDetail.Credit = App.Identity.Credit;

						
						
						

					// "N0" uses the current culture's group separator and no decimals, so 12345.6
					// shows as "12,346" under en-US.
					TotalCreditLimitLabel.Text = _paymentDetail.Credit.TotalCreditLimit.ToString("N0");
					RemainingCreditLimitLabel.Text = _paymentDetail.Credit.RemainingCreditLimit.ToString("N0");
					PreviousBillLabel.Text = _paymentDetail.Credit.PrevBill.ToString("N0");
					CurrentBillLabel.Text = _paymentDetail.Credit.CurrBill.ToString("N0");
					StatusLabel.Text = _paymentDetail.Credit.Status.ToString();
					DueDateLabel.Text = _paymentDetail.Credit.PaymentDueDate;

					PayButton.IsEnabled = SummaryButton.IsEnabled = true;
					activityLayout.LoadingFinish(1000);
						
				}
				else
				{
					// Passing ShowBill as the retry action repeats both requests from the start.
					activityLayout.ShowError(TextResources.Message_ConnectionProblem, false, ShowBill);
				}
			}
			else
			{
				activityLayout.ShowError(TextResources.Message_ConnectionProblem, false, ShowBill);
			}
				
		}catch(Exception ex){
				// An exception from either request or from the label updates ends up here, is
				// written to the debug log and is shown as a connection error with a retry.
				DebugHelper.WriteLine("BillPage ShowBill() ===> "+ex.Message+"\n"+ex.StackTrace,true);
				activityLayout.ShowError(TextResources.Message_ConnectionProblem, false, ShowBill);
			}
	}
	}
}
