/*
 * Builds a tappable framed caption from two nested StackLayouts: the outer one is painted the
 * theme colour and shows only as a thin border around the inner one through its margin, and the
 * inner one holds a centred label. A tap on the inner layout shrinks and restores the label, then
 * runs OnClick. Text travels through its bindable property and OnPropertyChanged into the label.
 * The styling setters write straight to the child views made in the constructor, so they must run
 * after it.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BelreNo
{
    public class NormalButton : StackLayout
    {
        /// <summary>
        /// One-way bindable action that runs after the tap animation; if it is null, a tap only
        /// animates.
        /// </summary>
        public static readonly BindableProperty OnClickProperty =
            BindableProperty.Create(nameof(OnClick), typeof(Action), typeof(NormalButton), default(Action), BindingMode.OneWay);
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(NormalButton), default(string), BindingMode.OneWay);
        /// <summary>
        /// The callback only swaps the _innerLayout field; the child already added to Children is
        /// not replaced, and later padding and background setters write to whichever object the
        /// field now holds.
        /// </summary>
        public static readonly BindableProperty InnerLayoutProperty =
            BindableProperty.Create(nameof(InnerLayout), typeof(StackLayout), typeof(NormalButton), default(StackLayout), BindingMode.Default, propertyChanged: (bindable, oldValue, newValue) =>
            {
                var button = bindable as NormalButton;
                var layout = newValue as StackLayout;
                button.InnerLayout = layout;
            });
        /// <summary>
        /// Registered under the name TextLable; like InnerLayout, its callback only swaps
        /// _textLabel, which the TextSize, ButtonTextColor and Text updates then write to.
        /// </summary>
        public static readonly BindableProperty TextLabelProperty =
            BindableProperty.Create(nameof(TextLable), typeof(Label), typeof(NormalButton), default(Label), BindingMode.Default, propertyChanged: (bindable, oldValue, newValue) =>
            {
                var button = bindable as NormalButton;
                var label = newValue as Label;
                button.TextLable = label;
            });
        public static readonly BindableProperty ButtonBackgroundProperty =
            BindableProperty.Create(nameof(ButtonBackground), typeof(Color), typeof(NormalButton), default(Color), BindingMode.Default, propertyChanged: (bindable, oldValue, newValue) =>
            {
                var button = bindable as NormalButton;
                // The is-check turns any non-Color value into default(Color) before the setter
                // paints the inner layout.
                Color color = newValue is Xamarin.Forms.Color ? (Xamarin.Forms.Color)newValue : default(Xamarin.Forms.Color);
                button.ButtonBackground = color;
            });
        public static readonly BindableProperty ButtonTextColorProperty =
            BindableProperty.Create(nameof(ButtonTextColor), typeof(Color), typeof(NormalButton), default(Color), BindingMode.Default, propertyChanged: (bindable, oldValue, newValue) =>
            {
                var button = bindable as NormalButton;
                Color color = newValue is Xamarin.Forms.Color ? (Xamarin.Forms.Color)newValue : default(Xamarin.Forms.Color);
                button.ButtonTextColor = color;
            });

        /// <summary>
        /// Created in the constructor; the styling setters and OnPropertyChanged dereference these
        /// two.
        /// </summary>
        StackLayout _innerLayout = null;
        Label _textLabel = null;
        bool _isUpperCase = false;
        int _textSize = 0;
        Thickness _buttonPadding;
        Color _buttonBackground;
        Color _buttonTextColor;

        public Action OnClick
        {
            get { return (Action)GetValue(OnClickProperty); }
            set { SetValue(OnClickProperty, value); }
        }
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public StackLayout InnerLayout
        {
            get { return _innerLayout; }
            set
            {
                _innerLayout = value;
            }
        }
        public Label TextLable
        {
            get { return _textLabel; }
            set { _textLabel = value; }
        }
        public bool IsUpperCase
        {
            get
            {
                return _isUpperCase;
            }
            set
            {
                _isUpperCase = value;
                // Upper-casing goes through Text, so OnPropertyChanged refreshes the label; a null
                // Text stays null, and setting the property to false later does not restore the
                // earlier casing.
                this.Text = _isUpperCase ? this.Text?.ToUpper() : this.Text;
            }
        }
        public int TextSize
        {
            get
            {
                return _textSize;
            }
            set
            {
                _textSize = value;
                this.TextLable.FontSize = value;
            }
        }
        public Thickness ButtonPadding
        {
            get
            {
                return _buttonPadding;
            }
            set
            {
                _buttonPadding = value;
                // Replaces the constructor's default padding of 15 left and right and 10 top and
                // bottom.
                this._innerLayout.Padding = value;
            }
        }
        public Color ButtonBackground
        {
            get
            {
                return _buttonBackground;
            }
            set
            {
                _buttonBackground = value;
                this._innerLayout.BackgroundColor = value;
            }
        }
        public Color ButtonTextColor
        {
            get
            {
                return _buttonTextColor;
            }
            set
            {
                _buttonTextColor = value;
                this.TextLable.TextColor = value;
            }
        }

        public NormalButton()
        {
            try
            {
                // Outer background, visible only through the inner layout's margin as a border.
                this.BackgroundColor = Constant.COLOR_THEME;

                // The margin is 1 on iOS, and 1.25 on other platforms except for 1 at the bottom;
                // it sets the border width.
                this._innerLayout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    Padding = new Thickness(15, 10, 15, 10),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(1) : new Thickness(1.25, 1.25, 1.25, 1)
                };
                this._textLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["BaseNormalLabel"],
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                this._textLabel.Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 3, 0, 0) : new Thickness(0, 0, 0, 0);
                // Text is still its default null here, so the label starts empty until a later
                // Text change reaches OnPropertyChanged.
                this._textLabel.Text = this.Text;
                this._innerLayout.Children.Add(this._textLabel);
                this.Children.Add(this._innerLayout);

                this._innerLayout.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(async () =>
                    {
                        // Anchoring just off centre makes the shrink pull the caption slightly
                        // toward the top left.
                        this._textLabel.AnchorX = 0.48;
                        this._textLabel.AnchorY = 0.48;
                        // Shrinks to 80% in 50 ms, holds for 100 ms and grows back in 50 ms, so
                        // OnClick runs about 200 ms after the tap.
                        await this._textLabel.ScaleTo(0.8, 50, Easing.Linear);
                        await Task.Delay(100);
                        await this._textLabel.ScaleTo(1, 50, Easing.Linear);
                        OnClick?.Invoke();
                    })
                });
            }
            catch (Exception) { }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // TextProperty was created with nameof(Text), so its changes arrive here as "Text" and
            // are copied to the label.
            if (propertyName == "Text")
            {
                this._textLabel.Text = this.Text;
            }
        }
    }
}
