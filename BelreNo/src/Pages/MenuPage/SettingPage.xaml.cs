/*
 * Builds the page from its compiled layout and binds a new SettingPageViewModel; each time the
 * page appears, it tracks a page view and then sets the badge.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Pages.BasePages;
using BelreNo.Utils.Helpers;
using BelreNo.ViewModels.Pages;
using System.Linq;

namespace BelreNo.Pages.MenuPage
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingPage : NewBasePage
	{
		public SettingPage () : base(ProductCategoryEnum.Home)
		{
			InitializeComponent ();
			BindingContext = new SettingPageViewModel();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			try
			{
				GoogleAnalyticService.TrackPage(this);
				// A notification counts as unread when IsRead equals the string "0"; a null
				// identity or notification list gives a badge of 0.
				BaseNavigation.SetBadge(App.Identity?.Notifications?.Count(x => x.IsRead.Equals("0")) ?? 0);
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex, false);
			}
		}
	}
}
