/*
 * Drives a navigation bar whose left button either opens the master-detail menu or goes back, with
 * search, home and close toggles beside it. Init picks the back icon for any page type missing
 * from the main-page list, and BarAction later reads that icon to choose its behavior. Search and
 * close swap the three views and notify a controller stored once by SetVisibilitySearch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Pages.CashLoan;
using BelreNo.Pages.Invoices;
using BelreNo.Pages.MenuPage;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.BasePages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewBaseNavigation : Grid
	{
		/// <summary>
		/// When null, BarAction pops the page through NavigationService instead.
		/// </summary>
		public Action BackAction { get; set; }

		/// <summary>
		/// Each read returns a new Command wrapping the handler.
		/// </summary>
		public System.Windows.Input.ICommand BarCommand =>
			new Command(BarAction);

		public System.Windows.Input.ICommand SearchCommand =>
			new Command(SearchAction);

		public System.Windows.Input.ICommand HomeCommand =>
			new Command(HomeAction);

		public System.Windows.Input.ICommand CloseCommand =>
			new Command(CloseAction);

		/// <summary>
		/// Set only by the first SetVisibilitySearch call; later calls keep it.
		/// </summary>
		private IBaseNavigation NavigationController;

		/// <summary>
		/// Remembered so closing search restores HomeView to this choice.
		/// </summary>
		private bool _showHome = true;

		/// <summary>
		/// Page types that keep the menu icon; any other type given to Init gets the back icon.
		/// </summary>
		private readonly List<Type> ListMainPage = new List<Type>()
		{
			typeof(ProductCategoryPage),
			typeof(HomePage),
			typeof(ZenvezaProductPage),
			typeof(GroupNotificationPage),
			typeof(MusikkuPage),
			typeof(ProfilePage),
			typeof(SettingPage),
			typeof(FrontlinersHome),
			typeof(FrontlinerWelcomePage),
			typeof(CustomerServices.MainSydaRexPage),
			typeof(Accounts.MainAccountPage),
			typeof(WebMarketHomePage),
			typeof(ListInvoicePage),
			typeof(MainPage)
		};

		public NewBaseNavigation()
		{
			InitializeComponent();
			// Binding to itself lets the XAML reach the command properties.
			BindingContext = this;

		}

		internal void Init(Page page)
		{
			if (!ListMainPage.Any(x => x == page.GetType()))
			{
				BarImage.Source = "ic_back_navigation";
			}
		}

		internal void SetVisibilitySearch(bool isVisible, IBaseNavigation navigationController)
		{
			SearchView.IsVisible = isVisible;
			HomeView.IsVisible = isVisible && _showHome;
			CloseView.IsVisible = false;
			if (NavigationController == null)
			{
				NavigationController = navigationController;
			}
		}

		private async void BarAction(object obj)
		{
			try
			{
				// The icon file, set by Init or EnableBackButton, is the only state choosing back
				// over menu.
				if ((BarImage.Source as FileImageSource).File == "ic_back_navigation")
				{
					if (BackAction == null)
					{
						await NavigationService.PopPage();
						return;
					}
					BackAction?.Invoke();
					return;
				}

				NavigationService.MainMasterDetail.IsPresented = true;

			}
			catch (Exception e)
			{
				MessageHelper.Console(e);
			}
		}

		private void SearchAction(object obj)
		{
			CloseView.IsVisible = true;
			// Hidden while search is active; CloseAction restores them.
			HomeView.IsVisible = SearchView.IsVisible = false;
			NavigationController?.SearchClicked();
		}

		private void HomeAction(object obj)
		{
			HomeTapped(null,null);
		}

		private void HomeTapped(object sender, EventArgs e)
		{
			try
			{
				App.Root.IsPresented = false;

				App.Root.BackToMainPage();
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex);
			}
		}

		public void EnableBackButton()
		{
			BarImage.Source = "ic_back_navigation";
		}

		public void SetVisibilityHome(bool value)
		{
			// Stores the flag too, so later search and close cycles honour it.
			HomeView.IsVisible = _showHome = value;
		}

		private void CloseAction(object obj)
		{
			NavigationController?.SearchClose();
			SearchView.IsVisible = true;
			HomeView.IsVisible = _showHome;
			CloseView.IsVisible = false;
		}

		public void SetBadge(int value)
		{
			// For example, 150 shows "99+" and 5 shows "5"; zero or negative hides the badge.
			BadgeLabel.Text = value > 99 ? "99+" : value.ToString();
			BadgeLayout.IsVisible = (value > 0);
		}
	}
}
