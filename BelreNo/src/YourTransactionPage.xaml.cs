/*
 * Code-behind for a page that shows a user's transactions in sections (recent transactions,
 * vouchers and a pulsa section), all bound to one YourTransactionViewModel. Each section handler
 * sets the view model's visibility and colour flags and reloads through RefreshClicked when
 * needed. It then toggles the empty-state message and borderLine from the list count. The
 * reloadClicked flag is shared state: LoadMoreHistory and LoadTodaysTransaction set it, and
 * TransactionClicked consumes it to trigger one reload.
 */
using System;
using System.Diagnostics;
using BelreNo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class YourTransactionPage : ContentPage
	{
		/// <summary>
		/// One view model instance kept for the page's lifetime; it is also the BindingContext, so
		/// the XAML bindings read the flags the handlers set on it.
		/// </summary>
		YourTransactionViewModel _ViewModel = new YourTransactionViewModel();

		public YourTransactionPage()
		{
			// InitializeComponent must run first so that named elements such as activityLayout
			// exist before the lines below touch them.
			this.InitializeComponent();
			try
			{
				NavigationPage.SetHasNavigationBar(this, false);

				activityLayout.SideMenuHeader.IsVisible = true;
				activityLayout.SideMenuHeader.RefreshVisibility = false;
				BindingContext = _ViewModel;
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("YourTransactionPage YourTransactionPage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		/// <summary>
		/// Runs each time the page appears, so the list reloads on every return to the page, not
		/// only the first time. Because it is async void, callers cannot await it, and its catch
		/// block is the only place its errors surface.
		/// </summary>
		protected override async void OnAppearing()
		{
			base.OnAppearing();
			try
			{
				await _ViewModel.RefreshClicked();

				// The divider is only shown when there is data; it is not hidden here when the
				// list is empty.
				if (_ViewModel.TodayTransactionList.Count > 0)
				{
					borderLine.IsVisible = true;
				}

				activityLayout.LoadingFinish(1);

				GoogleAnalyticService.TrackPage(this);
			}
			catch(Exception ex)
			{
				DebugHelper.WriteLine("YourTransactionPage OnAppearing() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		/// <summary>
		/// Starts the loading indicator and finishes it right away, with no load in between.
		/// </summary>
		void InitTransaction()
		{
			try
			{
				activityLayout.SideMenuHeader.RefreshVisibility = false;
				activityLayout.LoadingStart();

				activityLayout.LoadingFinish(1);
			}

			catch (Exception ex)
			{
				DebugHelper.WriteLine("YourTransactionPage InitTransaction() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		async void TransactionClicked(object sender, EventArgs e)
		{
			try
			{
				_ViewModel.TransactionColor = Constant.COLOR_THEME;
				_ViewModel.TransactionVisible = true;
				_ViewModel.IsEmptyVoucherMsgVisible = false;

				// LoadMoreHistory and LoadTodaysTransaction set reloadClicked. Consuming it here
				// clears the flag and hides the today button, so the next tap on this section
				// skips the reload.
				if (_ViewModel.reloadClicked)
				{
					_ViewModel.reloadClicked = false;
					btnTodayTransaction.IsVisible = false;

					activityLayout.SideMenuHeader.RefreshVisibility = false;
					activityLayout.LoadingStart();
					await _ViewModel.RefreshClicked();
					activityLayout.LoadingFinish(1);
				}

				// Example: zero entries shows the empty message and hides borderLine; one or more
				// entries does the reverse.
				if (_ViewModel.TodayTransactionList.Count == 0)
				{
					_ViewModel.IsEmptyMsgVisible = true;
					borderLine.IsVisible = false;
				}
				else
				{
					_ViewModel.IsEmptyMsgVisible = false;
					borderLine.IsVisible = true;
				}
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("YourTransactionPage TransactionClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		async void VoucherClicked(object sender, EventArgs e)
		{
			try
			{
				_ViewModel.VoucherVisible = true;
				_ViewModel.VoucherColor = Constant.COLOR_THEME;

				GoogleAnalyticService.TrackEvent(this, "Last5Transaction", "Clicked", "PreviousVoucher");

				_ViewModel.IsEmptyMsgVisible = false;
				btnTodayTransaction.IsVisible = false;

				// A null list is treated as not yet loaded: it is created and refreshed once, and
				// later taps reuse it without reloading.
				if (_ViewModel.VoucherTransactionList == null)
				{
					activityLayout.SideMenuHeader.RefreshVisibility = false;
					activityLayout.LoadingStart();
					_ViewModel.VoucherTransactionList = new ObservableRangeCollection<TransactionModel>();
					await _ViewModel.RefreshClicked();
					activityLayout.LoadingFinish(1);
				}

				if (_ViewModel.VoucherTransactionList.Count == 0)
				{
					_ViewModel.IsEmptyVoucherMsgVisible = true;
					borderLine.IsVisible = false;
				}
				else
				{
					_ViewModel.IsEmptyVoucherMsgVisible = false;
					borderLine.IsVisible = true;
				}
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("YourTransactionPage VoucherClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		async void BuyAgainClicked(object sender, EventArgs e)
		{
			try
			{
				GoogleAnalyticService.TrackEvent(this, "Last5Transaction", "Clicked", "BuyAgain");

				// The product id arrives in the tapped button's CommandParameter; an empty or
				// missing id makes the handler do nothing.
				var productId = (sender as Button).CommandParameter as string;
				if (!string.IsNullOrEmpty(productId))
				{
					var productResponse = await ProductService.GetProductById(productId);
					if (productResponse != null && productResponse.Product != null)
					{
						// Both category fields are overwritten with a fixed label before the
						// product is passed on to the detail page.
						productResponse.Product.CategoryName = "Repurchase";
						productResponse.Product.SubCategoryName = "Repurchase";
						// The detail page is pushed onto the current page of the master-detail
						// Detail NavigationPage before NavigateToStep moves the flow to step 1.
						await ((Application.Current.MainPage as MasterDetailPage).Detail as NavigationPage).CurrentPage.Navigation.PushAsync(new ProductDetailPage(new ProductViewModel(productResponse.Product, false, false), false, "", ""));
						await PaymentMatrixHelper.NavigateToStep(productResponse.Product, 1);
					}
					else if (productResponse != null)
					{
						// A response without a product shows its message as a toast; a null
						// response shows nothing.
						ToastHelper.SendToast(productResponse.Message);
					}
				}
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("YourTransactionPage BuyAgainClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		async void LoadMoreHistory(object sender, EventArgs args)
		{
			try
			{
				GoogleAnalyticService.TrackEvent(this, "Last5Transaction", "Clicked", "PreviousTransaction");

				activityLayout.SideMenuHeader.RefreshVisibility = false;
				activityLayout.LoadingStart();
				btnTodayTransaction.IsVisible = true;
				// Setting reloadClicked makes the next TransactionClicked reload the list and hide
				// btnTodayTransaction again.
				_ViewModel.reloadClicked = true;
				await _ViewModel.RefreshClicked();
				if (_ViewModel.TodayTransactionList.Count > 0)
				{
					borderLine.IsVisible = true;
				}
				activityLayout.LoadingFinish(1);
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("YourTransactionPage LoadMoreHistory() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		void LoadTodaysTransaction(object sender, EventArgs args)
		{
			try
			{
				GoogleAnalyticService.TrackEvent(this, "Last5Transaction", "Clicked", "Today's Transaction");
				_ViewModel.reloadClicked = true;
				// TransactionClicked is async void, so this call is not awaited; errors after its
				// first await are logged by its own catch, not this one.
				TransactionClicked(sender, args);
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("YourTransactionPage LoadTodaysTransaction() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		void PulsaClicked(object sender, EventArgs args)
		{
			// Unlike the other sections, no data is loaded here and borderLine is left unchanged.
			_ViewModel.PulsaVisible = true;
			_ViewModel.IsEmptyMsgVisible = false;
			btnTodayTransaction.IsVisible = false;
			_ViewModel.PulsaColor = Constant.COLOR_THEME;
		}
	}
}
