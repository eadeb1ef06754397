/*
 * Hosts a page's content under a navigation bar and optional side-menu header, with loading, error
 * and search-suggestion overlays stacked over the content in one grid row. The loading overlay's
 * visibility is the busy state: LoadingStart fades it in, while LoadingFinish waits, runs an
 * optional action and fades it out. ShowError ends loading and shows a message whose tap runs the
 * stored ErrorCallback. Text typed into the navigation search bar feeds the suggestion list, and
 * pressing search opens or refreshes a product search page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ActivityLayout : Grid
	{
		public System.Collections.Generic.IList<View> Content { get { return _mainContent.Children; } }

		/// <summary>
		/// The indicator overlay starts visible in the markup, so a new layout reports busy until
		/// LoadingFinish runs.
		/// </summary>
		public bool IsBusy { get { return _indicatorLayout.IsVisible; } }

		public NavigationRenderer Nav { get { return _mainNavigation; } }

		public SideMenuHeader SideMenuHeader { get { return sideMenuHeader; } }

		public SearchSuggestionListView SearchSuggetion { get { return searchSuggestion; } }

		public Action ErrorCallback { get; set; }

		private int _loadingVersion;

		ActivityStates state;

		/// <summary>
		/// What the layout shows: Loading starts the loading overlay, Routine ends it, and
		/// NoInternet shows the no-connection message, whose tap runs the retry action.
		/// </summary>
		public ActivityStates State
		{
			get { return state; }
			set
			{
				state = value;
				if (value == ActivityStates.Loading)
					LoadingStart();
				else if (value == ActivityStates.Routine)
					LoadingFinish();
				else
					ShowError(Localization.TextResources.NoNetworkConnectionTryAgain);
			}
		}

		public bool IsServiceSpecific { get; set; }

		/// <summary>
		/// Set by the insurance product list's markup; no pull-notification view is hosted here, so it shows nothing.
		/// </summary>
		public bool UsePullNotification { get; set; }

		public void SetRetryEvent(Command retry)
		{
			ErrorCallback = () => retry?.Execute(null);
		}

		public ActivityLayout()
		{
			InitializeComponent();

			// Every text change, including clearing the box, is passed on to the suggestion list.
			Nav.Search.TextChanged += Search_TextChanged;
			Nav.Search.SearchButtonPressed += Search_SearchButtonPressed;
		}

		public async void LoadingStart()
		{
			try
			{
				// A visible error is hidden first, even when loading is already running.
				if (_errorLayout.IsVisible)
					HideError();

				_loadingVersion++;
				if (IsBusy && _indicatorLayout.Opacity >= 1)
					return;

				// Made visible before fading so the fade-in can be seen; if opacity is already 1
				// the overlay just appears.
				_indicatorLayout.IsVisible = true;
				await _indicatorLayout.FadeTo(1, 250);
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("ActivityLayout LoadingStart()  ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		public async Task LoadingAsyncStart()
		{
			try
			{
				if (_errorLayout.IsVisible)
					HideError();

				_loadingVersion++;
				if (IsBusy && _indicatorLayout.Opacity >= 1)
					return;

				_indicatorLayout.IsVisible = true;
				await _indicatorLayout.FadeTo(1, 250);
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("ActivityLayout LoadingStart()  ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		/// <summary>
		/// Returns to callers at once; IsBusy stays true through the delay and the 600 ms fade, so
		/// with defaults the overlay hides about 1.6 seconds after the call.
		/// </summary>
		public async void LoadingFinish(int delay = 1000, Action additionAction = null)
		{
			try
			{
				if (!IsBusy)
					return;

				var version = _loadingVersion;
				await Task.Delay(delay);

				// Runs after the delay but before the fade-out starts.
				additionAction?.Invoke();

				if (version != _loadingVersion)
					return;

				await _indicatorLayout.FadeTo(0, 600);
				if (version != _loadingVersion)
					return;
				_indicatorLayout.IsVisible = false;
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("ActivityLayout LoadingFinish()  ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		public void SetLoadingMessage(string message)
		{
			try
			{
				_indicatorLabel.IsVisible = !string.IsNullOrWhiteSpace(message);
				_indicatorLabel.Text = message;
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("ActivityLayout SetLoadingMessage()  ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		public async void ShowError(string message, bool animate = false, Action callback = null, Action additionAction = null)
		{
			try
			{
				// Not awaited: the loading overlay fades out behind the error overlay, which is
				// declared later in the grid and so drawn above it.
				LoadingFinish();

				_errorLabel.Text = message;
				_errorLayout.IsVisible = true;
				if (animate)
					await _errorLayout.FadeTo(1, 250);

				additionAction?.Invoke();

				// A null callback keeps the previously stored ErrorCallback, so a tap may run an
				// earlier action.
				if (callback != null)
					ErrorCallback = callback;
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("ActivityLayout ShowError()  ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		public void SetDark()
		{
			try
			{
				// The chained assignment gives the content and the loading overlay the same dark
				// background; the error overlay stays white.
				_mainContent.BackgroundColor = _indicatorLayout.BackgroundColor = Constant.COLOR_DARK_PRIMARY;
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("ActivityLayout SetDark()  ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		private async void HideError(bool animate = false)
		{
			try
			{
				if (!_errorLayout.IsVisible)
					return;

				if (animate)
				{
					await Task.Delay(1000);
					await _errorLayout.FadeTo(0, 250);
				}
				_errorLayout.IsVisible = false;
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("ActivityLayout HideError()  ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		private void ErrorLayout_Tapped(object sender, EventArgs e)
		{
			try
			{
				ErrorCallback?.Invoke();
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("ActivityLayout ErrorLayout_Tapped()  ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		async void Search_TextChanged(object sender, TextChangedEventArgs e)
		{
			await searchSuggestion.Search(e.NewTextValue);
		}

		async void Search_SearchButtonPressed(object sender, EventArgs e)
		{
			try
			{
				var searchText = (sender as SearchBar).Text;
				// Needs at least two characters and not all whitespace: "a" is ignored, "ab"
				// searches.
				if (string.IsNullOrWhiteSpace(searchText) || searchText.Length < 2)
					return;

				// An already open product search page is reused instead of pushing another one.
				if (((Application.Current.MainPage as RootPage)?.Detail as NavigationPage)?.CurrentPage is ProductSearchPage searchPage)
					await searchPage.Search(searchText);
				else
					await (Application.Current.MainPage as RootPage)?.Detail?.Navigation.PushAsync(new ProductSearchPage(searchText));
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("ActivityLayout Search_SearchButtonPressed()  ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}
	}
}
