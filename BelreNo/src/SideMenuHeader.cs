/*
 * Builds a horizontal header bar inside a Frame: a leading icon, a title that fills the spare
 * width, then a refresh image, an action button and an extra label aligned to the end. The
 * constructor creates these child views once and sets them as Content. After that, each plain
 * property setter stores its value and raises a change notification, and the OnPropertyChanged
 * override copies that value onto the matching child view. Refresh taps reach RefreshCommand
 * through the image's first gesture recognizer, while action clicks go through
 * OnActionButtonClicked.
 */
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    public class SideMenuHeader : Frame
    {

        private StackLayout _sideMenuLayout;
        private Image _sideMenuImage;
        private Label _sideMenuLabel;
        private Image _refreshButton;
        private Label _extraLabel;

        /// <summary>
        /// Public, and created in the constructor as an EnhancedButton. Its Text and IsVisible are
        /// overwritten whenever ActionText or ActionVisibility change.
        /// </summary>
        public Button _actionButton { get; set; }

        private bool _refreshVisibility;
        private Command _refreshCommand;
        private bool _extraVisibility;

        private bool _actionVisiblitity;
        private Command _actionCommand;

        private string _extraText, _actionText;

        public string Icon
        {
            get
            {
                return (string)GetValue(IconProperty);
            }
            set
            {
                SetValue(IconProperty, value);
            }
        }

        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// Icon and Title default to null and bind two-way by default. The child image and label
        /// bind to the same path names, but they resolve them against the BindingContext they
        /// inherit from the header, not against these properties.
        /// </summary>
        public static readonly BindableProperty IconProperty = BindableProperty.Create(
            propertyName: "Icon",
            returnType: typeof(string),
            declaringType: typeof(SideMenuHeader),
            defaultValue: default,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            propertyName: "Title",
            returnType: typeof(string),
            declaringType: typeof(SideMenuHeader),
            defaultValue: default,
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Each of these setters raises OnPropertyChanged with its own name, even when the value is
        /// unchanged. The override below dispatches on that exact string, so renaming a property
        /// means changing the matching string there too.
        /// </summary>
        public bool RefreshVisibility
        {
            get
            {
                return _refreshVisibility;
            }
            set
            {
                _refreshVisibility = value;
                OnPropertyChanged("RefreshVisibility");
            }
        }

        public Command RefreshCommand
        {
            get
            {
                return _refreshCommand;
            }
            set
            {
                _refreshCommand = value;
                OnPropertyChanged("RefreshCommand");
            }
        }

        public bool ExtraVisibility
        {
            get
            {
                return _extraVisibility;
            }
            set
            {
                _extraVisibility = value;
                OnPropertyChanged("ExtraVisibility");
            }
        }

        public bool ActionVisibility
        {
            get
            {
                return _actionVisiblitity;
            }
            set
            {
                _actionVisiblitity = value;
                OnPropertyChanged("ActionVisibility");
            }
        }

        public Command ActionCommand
        {
            get
            {
                return _actionCommand;
            }
            set
            {
                _actionCommand = value;
                OnPropertyChanged("ActionCommand");
            }
        }

        public string ExtraText
        {
            get
            {
                return _extraText;
            }
            set
            {
                _extraText = value;
                OnPropertyChanged("ExtraText");
            }
        }

        public string ActionText
        {
            get
            {
                return _actionText;
            }
            set
            {
                _actionText = value;
                OnPropertyChanged("ActionText");
            }
        }

        /// <summary>
        /// Read once in the constructor as the refresh image's first Source. Later changes reach
        /// the image through the SubIcon branch of OnPropertyChanged.
        /// </summary>
        private string _subIcon = "ic_refresh_sidemenu_header";
        public string SubIcon
        {
            get
            {
                return _subIcon;
            }
            set
            {
                _subIcon = value;
                OnPropertyChanged("SubIcon");
            }
        }

        public SideMenuHeader()
        {
            // Exceptions are only logged. If a style lookup throws, Content is never assigned and
            // the later child fields stay null, so the OnPropertyChanged branches that use them
            // throw and are logged too.
            try
            {
                HorizontalOptions = LayoutOptions.FillAndExpand;
                BackgroundColor = Color.FromHex("#EEEEEE");
                HasShadow = Device.RuntimePlatform == Device.Android ? true : false;
                CornerRadius = 0;
                // Only Android and iOS set a padding; on any other platform the Frame keeps its
                // default.
                switch (Device.RuntimePlatform)
                {
                    case "Android":
                        Padding = new Thickness(9.0, 0.0, 9, 0.0);
                        break;
                    case "iOS":
                        Padding = new Thickness(8.0, 0, 8, 0);
                        break;
                }
                Margin = new Thickness(0);

                _sideMenuLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(11, 15, 11, 15),
                    Spacing = 0,
                };

                _sideMenuImage = new Image
                {
                    WidthRequest = 23,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 20, 0)
                };
                _sideMenuImage.SetBinding(Image.SourceProperty, "Icon", BindingMode.TwoWay);

                // iOS takes the font's registered name, while Android takes the asset file name,
                // then a # and the family name.
                _sideMenuLabel = new Label
                {
                    Margin = new Thickness(0),
                    Style = (Style)Application.Current.Resources["DarkGrayLabel"],
                    FontFamily = Device.RuntimePlatform == Device.iOS ? "HelveticaNeueLTStd-Bd" : "HelveticaNeueLTStd-Bd.otf#HelveticaNeueLTStd-Bd",
                    FontSize = 16,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                _sideMenuLabel.SetBinding(Label.TextProperty, "Title", BindingMode.TwoWay);

                // The visibility fields are still false at this point, so the refresh image,
                // action button and extra label all start hidden until a caller sets them to true.
                _refreshButton = new Image
                {
                    IsVisible = this.RefreshVisibility,
                    WidthRequest = 20,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    Source = this.SubIcon,
                };
                // This must stay the first recognizer on the image, because the RefreshCommand
                // branch assigns the command to GestureRecognizers[0]. Until RefreshCommand is
                // set, a tap does nothing.
                _refreshButton.GestureRecognizers.Add(new TapGestureRecognizer());

                _actionButton = new EnhancedButton
                {
                    Style = (Style)Application.Current.Resources["ButtonInverse"],
                    IsVisible = this.ActionVisibility,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                _actionButton.GestureRecognizers.Add(new TapGestureRecognizer());

                _extraLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["DarkGrayLabel"],
                    IsVisible = this.ExtraVisibility,
                    FontSize = 16,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                };

                // The add order sets the left-to-right layout. The title's FillAndExpand takes the
                // spare width, which pushes the End-aligned items to the right edge.
                _sideMenuLayout.Children.Add(_sideMenuImage);
                _sideMenuLayout.Children.Add(_sideMenuLabel);
                _sideMenuLayout.Children.Add(_refreshButton);
                _sideMenuLayout.Children.Add(_actionButton);
                _sideMenuLayout.Children.Add(_extraLabel);

                Content = _sideMenuLayout;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("SideMenuHeader SideMenuHeader() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Runs for every property change, including those the base class raises while the
        /// constructor sets HorizontalOptions, BackgroundColor and the rest before any child
        /// exists. Only the names below touch child views, so those earlier calls pass through
        /// harmlessly.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            try
            {
                if (propertyName == "RefreshVisibility")
                {
                    _refreshButton.IsVisible = this.RefreshVisibility;
                }
                else if (propertyName == "RefreshCommand")
                {
                    (_refreshButton.GestureRecognizers[0] as TapGestureRecognizer).Command = (ICommand)this.RefreshCommand;
                }
                else if (propertyName == "ActionVisibility")
                {
                    _actionButton.IsVisible = this.ActionVisibility;
                }
                else if (propertyName == "ActionCommand")
                {
                    // Removing before adding keeps exactly one handler attached however often
                    // ActionCommand is set, including to null. The handler reads the current
                    // command at click time, so a new value needs no other wiring.
                    _actionButton.Clicked -= OnActionButtonClicked;
                    _actionButton.Clicked += OnActionButtonClicked;
                }
                else if (propertyName == "ActionText")
                {
                    _actionButton.Text = this.ActionText;
                }
                else if (propertyName == "ExtraVisibility")
                {
                    _extraLabel.IsVisible = this.ExtraVisibility;
                }
                else if (propertyName == "ExtraText")
                {
                    _extraLabel.Text = this.ExtraText;
                }
                else if (propertyName == "SubIcon")
                {
                    _refreshButton.Source = this.SubIcon;
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("SideMenuHeader OnPropertyChange()  ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        public void HideIcon()
        {
            // The change is posted to the main thread, so callers may be on any thread and the
            // icon hides after this call returns. Nothing in this class makes it visible again.
            Device.BeginInvokeOnMainThread(() =>
            {
                _sideMenuImage.IsVisible = false;
            });
        }

        void OnActionButtonClicked(Object sender, EventArgs e)
        {
            // With no command set, the click is ignored. Otherwise the command runs with a null
            // parameter and without checking CanExecute.
            ActionCommand?.Execute(null);
        }
    }
}
