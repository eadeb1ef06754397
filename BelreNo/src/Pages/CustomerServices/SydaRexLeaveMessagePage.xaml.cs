/*
 * Code-behind that builds the leave-message form from its compiled XAML, gives it a fresh view
 * model for its bindings, and reports every showing to analytics.
 */
using BelreNo.Pages.BasePages;
using BelreNo.ViewModels.Pages.CustomerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.CustomerServices
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SydaRexLeaveMessagePage : NewBasePage
	{
		public SydaRexLeaveMessagePage() : base(ProductCategoryEnum.Home)
		{
			InitializeComponent();
			// Each page instance gets its own view model, so entered text and picker choices start
			// empty.
			BindingContext = new SydaRexLeaveMessagePageViewModel();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		    // Runs on every appearance, so returning to this page records another view.
		    GoogleAnalyticService.TrackPage(this);
        }
	}
}
