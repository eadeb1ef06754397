/*
 * Content view shown after an unsuccessful loan, whose command opens the pulsa history page.
 */
using BelreNo.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.SubscriberCredit
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SubscriberCreditLoanUnsuccessfulCTAFragment : ContentView
	{
        public Command OnClickLoanHistory { get; set; }

		public SubscriberCreditLoanUnsuccessfulCTAFragment ()
		{
            // Navigation is posted through BeginInvokeOnMainThread, so the command returns before
            // the history page is pushed.
            OnClickLoanHistory = new Command(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationService.PushPage(new Pages.LoanPages.PulsaHistoryPage());
                });
            });
			InitializeComponent ();
		}
	}
}
