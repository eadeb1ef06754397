/*
 * A base page that puts a subclass's content (MainView) into ContentLayout and lays a MessageView
 * overlay over it for loading and error states, along with a search overlay that shows product
 * suggestions and an optional menu header. StartLoading, StopLoading, ForceStopLoading and both
 * ShowError overloads switch the overlay's visibility and opacity and whether MainView takes
 * input, and each of them does nothing while MainView is null. The bindable properties' change
 * callbacks pass their values on to NavigationView, ContentLayout or the menu header. Most members
 * catch exceptions and only log them through MessageHelper.Console.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Controls;
using BelreNo.Localization;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.BasePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewBasePage : ContentPage, IBaseNavigation, IBasePage
    {
        /// <summary>
        /// InitializeComponent runs outside the try, so XAML load errors reach the caller. If any
        /// later step throws, _category keeps its default value instead of the argument, and
        /// suggestion taps then use that default.
        /// </summary>
        public NewBasePage(ProductCategoryEnum category = ProductCategoryEnum.Home)
        {
            InitializeComponent();
            try
            {
                NavigationView.Init(this);
                // The system navigation bar is hidden and the page relies on NavigationView, which
                // is exposed through BaseNavigation.
                On<iOS>().SetUseSafeArea(true);
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
                _category = category;
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        /// <summary>
        /// Raised with this page as sender and null event args whenever the menu header's sub-menu
        /// is clicked; the forwarding handler is attached in the UseMenuHeaderProperty callback.
        /// </summary>
        public event EventHandler SubMenuClicked;

        public View CurrentMessageView
        {
            get { return MessageView; }
        }

        public Label CurrentMessageLabel
        {
            get { return MessageLabel; }
        }

        public NewBaseNavigation BaseNavigation
        {
            get { return NavigationView; }
        }

        /// <summary>
        /// Setting this replaces ContentLayout.Content through MainViewProperty's callback. The
        /// loading and error methods return early while it is null.
        /// </summary>
        public View MainView
        {
            get { return (View)GetValue(MainViewProperty); }
            set { SetValue(MainViewProperty, value); }
        }

        public bool UseSearch
        {
            get { return (bool) GetValue(UseSearchProperty); }
            set { SetValue(UseSearchProperty, value); }
        }

        /// <summary>
        /// A bindable alternative to StartLoading and StopLoading: it shows or hides MessageView at
        /// once, with no fade or delay, and never changes MainView.InputTransparent.
        /// </summary>
        public bool IsLoading
        {
            get { return (bool) GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        /// <summary>
        /// Default overlay texts: _errorMessage is shown by ShowError(Action), and _loadingMessage
        /// by StartLoading and by setting IsLoading to true.
        /// </summary>
        private string _errorMessage = TextResources.SomethingErrorWithOurServerPleaseTryAgainByTappingOnTheScreen,
            _loadingMessage = TextResources.PleaseWait;

        public async Task StartLoading()
        {
            try
            {
                if (MainView == null)
                {
                    return;
                }

                // Both the overlay and MainView ignore touches while loading, so taps go to
                // neither of them.
                MessageView.InputTransparent = MainView.InputTransparent = true;
                MessageLabel.Text = _loadingMessage;
                LoadingIndicator.IsVisible = true;
                MessageView.IsVisible = true;
                // A fade with zero duration sets the opacity to 1 at once, in case an earlier fade
                // left it at 0.
                await MessageView.FadeTo(1, 0);
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        /// <summary>
        /// The retry callback stored by ShowError(Action) and run by ErrorTapped. Each such call
        /// replaces it, and it stays set after the error is cleared.
        /// </summary>
        private Action _errorAction;

        public async Task StopLoading()
        {
            try
            {
                // The overlay stays visible for 500 ms after a stop is requested, and the MainView
                // null check only runs after that wait.
                await Task.Delay(500);
                if (MainView == null)
                {
                    return;
                }

                // MessageView.InputTransparent keeps whatever value it had; only MainView gets its
                // input back.
                await MessageView.FadeTo(0, 0);
                MessageView.IsVisible = false;
                MainView.InputTransparent = false;
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        /// <summary>
        /// Does the same as StopLoading but without the 500 ms wait, and is dispatched to the main
        /// thread so it can be called from any thread. It returns before the overlay is actually
        /// hidden.
        /// </summary>
        public void ForceStopLoading()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (MainView == null)
                    {
                        return;
                    }

                    await MessageView.FadeTo(0, 0);
                    MessageView.IsVisible = false;
                    MainView.InputTransparent = false;
                }
                catch (Exception ex)
                {
                    MessageHelper.Console(ex);
                }
            });
        }

        public virtual async Task ShowError(Action retryAction)
        {
            // The callback is stored before the MainView check, so a later ErrorTapped still uses
            // it even when nothing is shown.
            _errorAction = retryAction;
            try
            {
                if (MainView == null)
                {
                    return;
                }

                MainView.InputTransparent = true;
                MessageLabel.Text = _errorMessage;
                LoadingIndicator.IsVisible = false;
                await MessageView.FadeTo(1, 0);
                MessageView.IsVisible = true;
                // Unlike during loading, the overlay now takes touches itself, so a tap on it can
                // reach the retry handling.
                MessageView.InputTransparent = false;
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        /// <summary>
        /// Shows a caller-supplied message but leaves _errorAction unchanged, so a tap still runs
        /// the callback from the last ShowError(Action). The UI work is queued on the main thread
        /// and is not awaited.
        /// </summary>
        public async Task ShowError(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (MainView == null)
                    {
                        return;
                    }

                    MainView.InputTransparent = true;
                    MessageLabel.Text = message;
                    LoadingIndicator.IsVisible = false;
                    MessageView.IsVisible = true;
                    MessageView.Opacity = 1;
                    MessageView.InputTransparent = false;
                }
                catch (Exception ex)
                {
                    MessageHelper.Console(ex);
                }
            });
        }

        /// <summary>
        /// Makes the search layout visible first so the fade-in over 250 ms can be seen, and
        /// focuses the entry only once the fade has finished.
        /// </summary>
        public async void SearchClicked()
        {
            try
            {
                SearchLayout.IsVisible = true;
                await SearchLayout.FadeTo(1, 250, Easing.Linear);
                SearchEntry.Focus();
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
           
        }

        public async void SearchClose()
        {
            try
            {
                // Suggestions are cleared before the fade-out. Setting Text to empty below also
                // fires SearchTextChanged, whose length-0 branch clears them again.
                ClearSearchSuggention();
                await SearchLayout.FadeTo(0, 250, Easing.Linear);
                SearchLayout.IsVisible = false;
                SearchEntry.Text = "";
                SearchEntry.Unfocus();
                // Puts the search control back in NavigationView now that the search overlay is
                // closed.
                NavigationView.SetVisibilitySearch(true, this);

            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
          
        }

        /// <summary>
        /// Each change to true builds and adds a new NewMenuHeader to NavigationLayout, and
        /// changing it to false leaves any existing header in place.
        /// </summary>
        public bool UseMenuHeader
        {
            get { return (bool) GetValue(UseMenuHeaderProperty); }
            set { SetValue(UseMenuHeaderProperty, value); }
        }

        public bool UseMyMusic
        {
            get { return (bool) GetValue(UseMyMusicProperty); }
            set { SetValue(UseMyMusicProperty, value); }
        }

        public string IconSubMenuHeader
        {
            get { return (string) GetValue(IconSubMenuHeaderProperty); }
            set { SetValue(IconSubMenuHeaderProperty, value); }
        }

        /// <summary>
        /// Does nothing while no menu header has been created.
        /// </summary>
        public void HideSubMenuIcon()
        {
            try
            {
                _menuHeaderView?.SetIconAdditionalVisibility(false);
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
           
        }

        public void ShowSubMenuIcon()
        {
            try
            {
                // Setting this first means a header exists before it is used, because the change
                // callback creates it when the value turns true. If the value was already true,
                // the existing header is reused.
                UseMenuHeader = true;
                _menuHeaderView.SetIconAdditionalVisibility(true);
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
            
        }

        /// <summary>
        /// Null until UseMenuHeader becomes true; IconSubMenuHeader and HideSubMenuIcon check for
        /// that.
        /// </summary>
        private NewMenuHeader _menuHeaderView;

        private void ClearSearchSuggention()
        {
            try
            {
                listSuggestion.ItemsSource = null;
                // A height of zero collapses the list, because SearchTextChanged sizes it
                // explicitly from the number of results.
                listSuggestion.HeightRequest = 0;
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
           
        }

        /// <summary>
        /// Limits SearchTextChanged to one search in progress, plus a two-second pause after each
        /// search.
        /// </summary>
        private bool _searchOnProgress;
        private ProductCategoryEnum _category;

        private void ItemSuggestionTapped(object sender, EventArgs e)
        {
            try
            {
                // Only taps whose parameter is a BelreNo.Product open a page; any other parameter
                // is ignored.
                var command = (e as TappedEventArgs)?.Parameter as BelreNo.Product;
                if (command != null)
                {
                    NavigationService.PushPage(new ProductDetailPage(new ProductViewModel(command, _category)));
                }
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception);
            }
        }

        private void ErrorTapped(object sender, EventArgs e)
        {
            // Runs the stored retry callback, if there is one. It does not hide the overlay
            // itself.
            _errorAction?.Invoke();
        }

        /// <summary>
        /// Swaps ContentLayout's content for the new view; setting null empties it.
        /// </summary>
        public static readonly BindableProperty MainViewProperty = BindableProperty.Create(
            propertyName: "MainView",
            returnType: typeof(View),
            declaringType: typeof(NewBasePage),
            propertyChanged: (bindable, oldValue, nexValue) =>
            {
                try
                {
                    ((NewBasePage) bindable).ContentLayout.Content = (View) nexValue;
                }
                catch (Exception e)
                {
                    MessageHelper.Console(e);
                }
            },
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay
        );

        public static readonly BindableProperty UseSearchProperty = BindableProperty.Create(
            propertyName: "UseSearch",
            returnType: typeof(bool),
            declaringType: typeof(NewBasePage),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                try
                {
                    var box = (NewBasePage) bindable;
                    // Passes the new flag to NavigationView, which shows or hides its search
                    // control for this page.
                    if(newValue==null)
                        return;
                    box.NavigationView.SetVisibilitySearch((bool) newValue, box);
                }
                catch (Exception e)
                {
                    MessageHelper.Console(e);
                }
            },
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay
        );

        private void SearchCompleted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A search starts only when the text is longer than 3 characters and no search is pending,
        /// for example "abcd". Text shorter than 3 clears the suggestions, while exactly 3
        /// characters, such as "abc", matches neither branch and leaves the previous suggestions
        /// showing. Text typed during a search or the two seconds after it is not searched until
        /// the next change.
        /// </summary>
        private async void SearchTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (e.NewTextValue.Length > 3 && !_searchOnProgress)
                {
                    _searchOnProgress = true;

                    var products = await ProductService.Search(e.NewTextValue);
                    if (products != null && products.Any())
                    {
                        // The height is reset before the results are assigned, so the list is
                        // sized only for the new results.
                        listSuggestion.HeightRequest = 0;
                        listSuggestion.ItemsSource = products;
                        // Each row gets 40 units, so 5 products give a height of 40 * 5 = 200.
                        var height = 40 * products.Count;
                        listSuggestion.HeightRequest += height;
                    }
                    else
                    {
                        ClearSearchSuggention();
                    }

                    // Holds the gate closed for two seconds after results arrive, which throttles
                    // calls to ProductService.
                    await Task.Delay(2000);
                    _searchOnProgress = false;
                }
                else if (e.NewTextValue.Length < 3)
                {
                    ClearSearchSuggention();
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        private void SearchUnfocused(object sender, FocusEventArgs e)
        {
            // Losing focus closes the whole search overlay, including its suggestions.
            SearchClose();
        }

        /// <summary>
        /// Setting true shows the spinner with the loading text at full opacity. InputTransparent
        /// is set to true and then to false, so the overlay ends up taking touches, unlike in
        /// StartLoading. Setting false only hides MessageView.
        /// </summary>
        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(
            propertyName: "IsLoading",
            returnType: typeof(bool),
            declaringType: typeof(NewBasePage),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                try
                {
                    var box = (NewBasePage) bindable;
                    if (newValue == null)
                        return;
                    if (!(bool) newValue)
                    {
                        box.MessageView.IsVisible = false;
                        return;
                    }
                    box.MessageView.InputTransparent = true;
                    box.MessageLabel.Text = box._loadingMessage;
                    box.LoadingIndicator.IsVisible = true;
                    box.MessageView.InputTransparent = false;
                    box.MessageView.IsVisible = true;
                    box.MessageView.Opacity = 1;
                }
                catch (Exception e)
                {
                    MessageHelper.Console(e);
                }
            },
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay
        );

        /// <summary>
        /// A new header copies the page's Title, its Icon cast to string and IconSubMenuHeader as
        /// they are at that moment. Its SubMenuClicked is passed on as this page's SubMenuClicked.
        /// </summary>
        public static readonly BindableProperty UseMenuHeaderProperty = BindableProperty.Create(
            propertyName: "UseMenuHeader",
            returnType: typeof(bool),
            declaringType: typeof(NewBasePage),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                try
                {
                    if (newValue == null)
                        return;
                    var view = (NewBasePage) bindable;
                    if ((bool) newValue)
                    {
                        view.NavigationLayout.Children.Add(view._menuHeaderView =
                            new NewMenuHeader
                            {
                                TitleMenu = view.Title,
                                MenuImage = (string) view.Icon,
                                MenuAdditionalImage = view.IconSubMenuHeader
                            });
                        view._menuHeaderView.SubMenuClicked += (sender, e) =>
                        {
                            view.SubMenuClicked?.Invoke(view, null);
                        };
                    }
                }
                catch (Exception e)
                {
                    MessageHelper.Console(e);
                }
            },
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay
        );

        public static readonly BindableProperty UseMyMusicProperty = BindableProperty.Create(
            propertyName: "UseMyMusic",
            returnType: typeof(bool),
            declaringType: typeof(NewBasePage),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                try
                {
                }
                catch (Exception e)
                {
                    MessageHelper.Console(e);
                }
            },
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay
        );

        /// <summary>
        /// Updates the additional image on a header that already exists. Before the header exists,
        /// the stored value is read when UseMenuHeader creates it.
        /// </summary>
        public static readonly BindableProperty IconSubMenuHeaderProperty = BindableProperty.Create(
            propertyName: "IconSubMenuHeader",
            returnType: typeof(string),
            declaringType: typeof(NewBasePage),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                try
                {
                    var view = (NewBasePage) bindable;
                    if (newValue == null || view._menuHeaderView == null)
                        return;
                    view._menuHeaderView.MenuAdditionalImage = (string) newValue;
                }
                catch (Exception e)
                {
                    MessageHelper.Console(e);
                }
            },
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay
        );

        /// <summary>
        /// Passes straight through to NavigationView.BackAction, so subclasses can set what the
        /// back control does.
        /// </summary>
        protected Action BackAction
        {
            get { return NavigationView.BackAction; }
            set { NavigationView.BackAction = value; }
        }
    }
}
