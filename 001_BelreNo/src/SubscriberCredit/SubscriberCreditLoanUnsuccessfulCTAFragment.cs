using BelreNo.Services;
using System;
using Xamarin.Forms;

namespace BelreNo.SubscriberCredit
{
	public partial class SubscriberCreditLoanUnsuccessfulCTAFragment : ContentView
	{
        public Command OnClickLoanHistory { get; set; }

		public SubscriberCreditLoanUnsuccessfulCTAFragment ()
		{
            OnClickLoanHistory = new Command(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationService.PushPage(new SubscriberCreditLoanHistoryPage());
                });
            });
			InitializeComponent ();
		}
	}
}
