/*
 * A navigation bar control that shows a title or logo, a left bar button and a row of icon buttons
 * created at runtime. Callers add icons through AddIcon, and the collection's change handler
 * builds a button (plus an optional badge) for each one and places it on the left or right. The
 * search icon swaps the icon grid for the search entry, and Cancel_Clicked swaps it back. The
 * language chosen with mySwitch is saved to settings and then confirmed in ChangeLanguage, which
 * may call the account service and then rebuilds the RootPage. An "UpdateBadge" message refreshes
 * the bar badge from the stored notification count.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using BelreNo.Controls.Popups;
using BelreNo.Localization;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class NavigationRenderer : ExtendedFrame
    {
        /// <summary>
        /// Static, so every NavigationRenderer instance shares it. It shows error messages when a
        /// language change fails.
        /// </summary>
        private static DialogAlertPopup DialogAlert = new DialogAlertPopup();
        /// <summary>
        /// The constructor sets this from the stored setting and Handle_Toggled sets it from the
        /// switch. ChangeLanguage compares it with App.Identity.Language and sends it to the
        /// server.
        /// </summary>
        private UserLanguage LanguageIndex;

        #region Property to declaration page
        /// <summary>
        /// Write-only. Setting a title hides the logo, so the bar shows either the title or the
        /// logo.
        /// </summary>
        public string MainTitle
        {
            set
            {
                logoImage.IsVisible = false;

                titleLabel.Text = value;
                titleLabel.IsVisible = true;
            }
        }

        /// <summary>
        /// Reading this property has a side effect: it runs every icon titled "SEARCH". If
        /// AddSearch has run, that hides the icon grid and shows and focuses the entry; otherwise
        /// the entry is returned unchanged.
        /// </summary>
        public TransparentEntryNoPadding Search
        {
            get
            {
                CallActionIcon("SEARCH");
                return searchBar;
            }
        }

        /// <summary>
        /// When this is set, the back command installed by BarImage_PropertyChanged calls it
        /// instead of popping the navigation stack.
        /// </summary>
        public Action AdditionalBackAction { get; set; }
        #endregion

        /// <summary>
        /// Adding an item creates its button through ListIcon_CollectionChanged. Removing an item
        /// leaves its button in place, because the handler reads only NewItems.
        /// </summary>
        public ObservableCollection<IconNavigation> _listIcon = new ObservableCollection<IconNavigation>();
        /// <summary>
        /// The code never adds this switch to the layout. Its Toggled event drives the language
        /// change, and the "No" answer in ChangeLanguage flips it back, which runs Handle_Toggled
        /// again.
        /// </summary>
        private Switch mySwitch = new Switch();

        public NavigationRenderer()
        {
            InitializeComponent();

            cancelBtn.Text = TextResources.Cancel.ToUpper();

            // The handler must be attached before any AddIcon call; otherwise icons added earlier
            // would get no button.
            _listIcon.CollectionChanged += ListIcon_CollectionChanged;
            // Any stored value other than EnglishVal, including a missing key (default null),
            // selects Vietnamese. Both branches pass the language they just chose to App.Identity,
            // and the call is skipped when Identity is null.
            if (App.AppSettings.GetValueOrDefault(Constant.LanguageLocalKey, null, null) == Constant.EnglishVal)
            {
                LanguageIndex = UserLanguage.English;
                App.Identity?.ChangeLanguage(LanguageIndex == UserLanguage.English ? UserLanguage.English : UserLanguage.Vietnamese);

            }
            else
            {
                LanguageIndex = UserLanguage.Vietnamese;
                App.Identity?.ChangeLanguage(LanguageIndex == UserLanguage.English ? UserLanguage.English : UserLanguage.Vietnamese);
            }

            // The switch's initial IsToggled is not set from LanguageIndex here.
            mySwitch.Toggled += Handle_Toggled;
                        
            barImage.Command = new Command(() =>
            {
                (Application.Current.MainPage as RootPage).IsPresented = true;
            });

            //to add padding
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Only model strings containing one of these substrings get this padding. Other
                // iOS models and Android keep the frame's default padding.
                if (App.IoSModel.Contains("iPhone X") || App.IoSModel.Contains("iPhone11"))
                {
                    Padding = new Thickness(13, 45, 8, 10);
                }
            }

            // The check is deferred to the main thread. When the detail navigation stack holds
            // more than one page, the bar image becomes the back icon, and that Image change is
            // what BarImage_PropertyChanged reacts to by installing the back command.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (Application.Current.MainPage is RootPage
                        && ((Application.Current.MainPage as RootPage).Detail.Navigation.NavigationStack.Count > 1))
                    {
                        barImage.Image = "ic_back_navigation";
                    }
                }
                catch (Exception e)
                {
                    DebugHelper.WriteLine("NavigationRenderer NavigationRenderer() MainThread ===> " + e.Message + "\n" + e.StackTrace);
                }
            });

            // The int sent with the message is ignored; the count comes from the stored
            // "NotificationKey" setting instead. The update runs only while the bar image file is
            // exactly "menu", and a value that fails to convert is silently dropped.
            MessagingCenter.Subscribe<User, int>(this, "UpdateBadge", (user, unreadCount) =>
            {
                if (barImage.Image.File == "menu")
                {
                    try
                    {
                        var _Notificationcounter = App.AppSettings.GetValueOrDefault("NotificationKey", null, null);
                        UpdateBadge("BAR", Convert.ToInt32(_Notificationcounter));
                    }
                    catch (Exception)
                    {
                    }
                }
            }, null);
        }


        /// <summary>
        /// The choice is saved before the user confirms it. If the user then answers "No", the
        /// switch flips back, this handler runs again and stores the previous value.
        /// </summary>
        private void Handle_Toggled(object sender, ToggledEventArgs e)
        {
            if (mySwitch.IsToggled)
            {
                LanguageIndex = UserLanguage.English;

                App.AppSettings.AddOrUpdateValue(Constant.LanguageLocalKey, Constant.EnglishVal);

            }
            else
            {
                LanguageIndex = UserLanguage.Vietnamese;
                App.AppSettings.AddOrUpdateValue(Constant.LanguageLocalKey, Constant.IndoVal);

            }

            ChangeLanguage(LanguageIndex);

        }

        #region Function Helper

        /// <summary>
        /// async void, so callers cannot await it, and exceptions are only logged. The language
        /// parameter is not read; the comparison, the analytics label and the request all use the
        /// LanguageIndex field.
        /// </summary>
        public async void ChangeLanguage(UserLanguage language)
        {
            try
            {
                if (App.Identity.Language != LanguageIndex)
                {
                    // Skipped while an AlertPopup is already open, so rapid toggles do not stack
                    // confirmation dialogs.
                    if (!PopupNavigation.PopupStack.Any(c => c is AlertPopup))
                    {
                        await Navigation.PushPopupAsync(new AlertPopup(TextResources.AreYouSureWantToChangeLanguage, "",
                            TextResources.Yes, async () =>
                                {
                                    try
                                    {
                                        HomeRevamp.IsAppeared = false;
                                        // Track event for Change Language
                                        string languageCode = (LanguageIndex == UserLanguage.Vietnamese) ? "vi" : "en";
                                        // The event label is the identity's Msisdn, a comma, and
                                        // "vi" or "en".
                                        GoogleAnalyticService.TrackEvent(this, "User", "Change Language",
                                            App.Identity.Msisdn + "," + languageCode);

                                        // An authenticated user's change must be accepted by the
                                        // server before it is applied locally. A guest switches
                                        // straight away.
                                        if (App.Identity.IsAuthenticated)
                                        {
                                            // The enum's numeric value is what gets sent.
                                            var response = await AccountService.ChangeLanguage((int) LanguageIndex);
                                            if (response != null)
                                            {
                                                if (response.Status)
                                                {
                                                    try
                                                    {
                                                        App.Identity?.ChangeLanguage((LanguageIndex == UserLanguage.English)
                                                            ? UserLanguage.English
                                                            : UserLanguage.Vietnamese);
                                                        // Replacing MainPage with a new RootPage rebuilds
                                                        // the whole UI in the new language and discards this
                                                        // bar instance.
                                                        Application.Current.MainPage = new RootPage();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        App.Log.WriteLine(ex.Message);
                                                    }
                                                }
                                                else
                                                {
                                                    // On rejection, the current page and the switch both
                                                    // stay as they are, and only the server's message is
                                                    // shown.
                                                    DialogAlert.Set(response.Message, null, false);
                                                }
                                            }
                                            else
                                            {
                                                DialogAlert.Set(TextResources.ChangeLanguageFailed, null, false);
                                            }
                                        }
                                        else
                                        {
                                            App.Identity?.ChangeLanguage((LanguageIndex == UserLanguage.English)
                                                ? UserLanguage.English
                                                : UserLanguage.Vietnamese);
                                            Application.Current.MainPage = new RootPage();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        DebugHelper.WriteLine("SettingPage LanguangeSave_Clicked() ===> " + ex.Message +
                                                              "\n" + ex.StackTrace);
                                    }
                                },
                            TextResources.No, () =>
                            {
                                // Inverts the switch, which raises Toggled and restores the
                                // previous stored language.
                                if (mySwitch.IsToggled)
                                {
                                    mySwitch.IsToggled = false;
                                }
                                else
                                {
                                    mySwitch.IsToggled = true;
                                }
                            }));
                    }
                }
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("SettingPage LanguangeSave_Clicked() ===> " + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// isHome is not used. Each call adds another "SEARCH" icon, and CallActionIcon would then
        /// run every one of them.
        /// </summary>
        public void InitNavigationIcon(bool isHome = false)
        {
            AddSearch();
        }

        public void HideHome()
        {
            barHome.IsVisible = false;
        }

        public void AddSearch()
        {
            AddIcon("ic_search_navigation", "SEARCH", new Command(() =>
            {
                gridIconNavigation.IsVisible = false;
                searchBar.IsVisible = cancelBtn.IsVisible = true;
                searchBar.Focus();
            }));
        }

       

        /// <summary>
        /// Only records the icon model; ListIcon_CollectionChanged builds the visible button from
        /// it.
        /// </summary>
        public void AddIcon(string iconfile, string icontitle, Command iconaction, bool isleft = false,
            bool usebadge = false, int textbadge = 0)
        {
            _listIcon.Add(new IconNavigation()
            {
                IconFile = iconfile,
                IconTitle = icontitle,
                IconAction = iconaction,
                IsLeftIcon = isleft,
                UseBadge = usebadge,
                TextBadge = textbadge
            });
        }

        /// <summary>
        /// "BAR" targets the left bar badge, which is capped: 150 shows "99+", 5 shows "5", and 0
        /// hides it. For any other title, every icon with a matching title shows the raw number
        /// with no cap.
        /// </summary>
        public void UpdateBadge(string iconTitle, int newValue)
        {
            if (iconTitle.Equals("BAR"))
            {
                labelBadgeBar.Text = newValue > 99 ? "99+" : newValue.ToString();
                badgeBarLayout.IsVisible = newValue > 0;
            }
            else
            {
                foreach (IconNavigation icon in _listIcon)
                {
                    if (icon.IconTitle.Equals(iconTitle))
                    {
                        icon.BadgeLabel.Text = newValue.ToString();
                        icon.BadgeLayout.IsVisible = newValue > 0;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the command of each icon whose title matches, with a null parameter. If nothing
        /// matches, nothing happens.
        /// </summary>
        public void CallActionIcon(string iconTitle)
        {
            foreach (IconNavigation icon in _listIcon)
            {
                if (icon.IconTitle.Equals(iconTitle))
                {
                    icon?.IconAction?.Execute(null);
                }
            }
        }

        /// <summary>
        /// Closes the flyout before returning to the main page.
        /// </summary>
        private void Logo_Tapped(object sender, EventArgs e)
        {
            try
            {
                App.Root.IsPresented = false;
                App.Root.BackToMainPage(true);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine
                    ("NavigationRendererLogo_Tapped() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Reverses the search action: clears the text, hides the entry and Cancel button, and
        /// shows the icon grid again.
        /// </summary>
        public void Cancel_Clicked(object sender, EventArgs e)
        {
            searchBar.Unfocus();
            searchBar.Text = "";
            searchBar.IsVisible = cancelBtn.IsVisible = false;
            gridIconNavigation.IsVisible = true;
        }

        /// <summary>
        /// Reads only NewItems[0]. That is enough because AddIcon adds one item per call, and each
        /// call raises one event.
        /// </summary>
        private void ListIcon_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                var iconNavigation = e.NewItems[0] as IconNavigation;

                Grid container = new Grid();
                // The button is fixed at 30 by 30 and runs the icon's command directly. It is
                // stored on the model so later code can reach it.
                var iconNavigationButton = new Button()
                {
                    Image = iconNavigation.IconFile,
                    HeightRequest = 30,
                    WidthRequest = 30,
                    BackgroundColor = Color.White,
                    Command = iconNavigation.IconAction,
                };

                iconNavigation.IconButton = iconNavigationButton;
                container.Children.Add(iconNavigationButton);

                // The model's badge layout shares the grid cell with the button, so it sits on top
                // of it. It starts visible only when TextBadge is above 0.
                if (iconNavigation.UseBadge)
                {
                    iconNavigation.BadgeLayout.IsVisible = iconNavigation.TextBadge > 0;
                    container.Children.Add(iconNavigation.BadgeLayout);
                }

                if (iconNavigation.IsLeftIcon)
                {
                    leftNavigation.Children.Add(container);
                }
                else
                {
                    rightNavigation.Children.Add(container);
                }
            }
        }

        /// <summary>
        /// Any change to Image, including SetBack's switch to the menu icon, hides the bar badge
        /// and installs a command that runs AdditionalBackAction or pops the page.
        /// </summary>
        private void BarImage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Image"))
            {
                badgeBarLayout.IsVisible = false;
                barImage.Command = new Command(() =>
                {
                    try
                    {
                        if (AdditionalBackAction != null)
                        {
                            AdditionalBackAction?.Invoke();
                        }
                        else
                        {
                            Navigation.PopAsync();
                        }

                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine
                            ("NavigationRenderer BarImage_PropertyChanged() Navigation ===> " + ex.Message + "\n" + ex.StackTrace);
                    }
                });
            }
        }

        #endregion

        #region SetBack

        /// <summary>
        /// The order matters here. Setting Image first makes BarImage_PropertyChanged install the
        /// back command, and the following line then overwrites it with the menu command.
        /// </summary>
        public void SetBack()
        {
            barImage.Image = "ic_menu_navigation";
            barImage.Command = new Command(() =>
            {
                try
                {
                    (Application.Current.MainPage as RootPage).IsPresented = true;
                }
                catch (Exception e)
                {
                    DebugHelper.WriteLine("NavigationRenderer SetBack() " + e.Message + "\n" + e.StackTrace);
                }
            });
        }

        /// <summary>
        /// Only the image changes here; the resulting property change installs the back command.
        /// </summary>
        public void SetBackIcon()
        {
            barImage.Image = "ic_back_navigation";
        }

        #endregion
    }
}
