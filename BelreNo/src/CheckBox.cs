/*
 * Shows a tappable row with a circle icon and a label, and tracks a checked flag that only changes
 * through Check and Uncheck. The two constructors build the same layout: an outer horizontal stack
 * holding both icons and the label. The first takes the label text and font size and applies app
 * styling; the second uses black 14-point text. A tap anywhere on the control raises Clicked but
 * leaves the state alone, so subscribers decide whether to call Check or Uncheck. Check and
 * Uncheck set the flag at once and queue the icon swap on the main thread.
 */
using Xamarin.Forms;
using System;

namespace BelreNo
{
    public class CheckBox : StackLayout
    {
        private int height;
        private Label text;
        private Image checkedIcon, uncheckedIcon;
        private StackLayout outer;
        /// <summary>
        /// Backing value for Checked; it is set synchronously by Check and Uncheck, so it can
        /// differ from the icons until the queued visibility update runs.
        /// </summary>
        private bool isChecked;

        public bool Checked
        {
            get
            {
                return isChecked;
            }
        }

        public string Text
        {
            get
            {
                return text.Text;
            }
            set
            {
                text.Text = value;
            }
        }

        public string Value { get; set; }

        /// <summary>
        /// Public delegate field raised on every tap; with no subscriber the tap does nothing, and
        /// tapping never toggles isChecked by itself.
        /// </summary>
        public Action Clicked;

        public CheckBox(string content, double textsize)
        {
            height = Constant.BUTTON_HEIGHT;
            text = new Label();
            checkedIcon = new Image()
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "radio_on_button",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Fill
            };
            uncheckedIcon = new Image()
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "circumference",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Fill
            };
            this.Orientation = StackOrientation.Horizontal;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.Fill;
            // Padding is 5 on the left and right and 10 on the top and bottom.
            this.Padding = new Thickness(5, 10, 5, 10);
            outer = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            // Needs a style named ButtonFont in the application resources; the parameterless
            // constructor skips this and uses plain black 14-point text.
            text.Style = (Style)Xamarin.Forms.Application.Current.Resources["ButtonFont"];
            text.TextColor = Constant.COLOR_DARK_SECONDARY;
            text.FontSize = textsize;
            text.HorizontalOptions = LayoutOptions.Fill;
            text.VerticalOptions = LayoutOptions.CenterAndExpand;
            text.VerticalTextAlignment = TextAlignment.Center;
            text.Text = content;

            // Both icons share the spot before the label; once the visibility update runs only one
            // of them shows, so they appear as a single icon.
            outer.Children.Add(uncheckedIcon);
            outer.Children.Add(checkedIcon);
            outer.Children.Add(text);

            this.Children.Add(outer);
            this.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    Clicked?.Invoke();
                })
            });
            // Every new instance starts unchecked: Checked is false and the empty circle is queued
            // to show.
            Uncheck();
        }

        public CheckBox()
        {
            height = Constant.BUTTON_HEIGHT;
            text = new Label();
            checkedIcon = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "radio_on_button",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Fill
            };
            uncheckedIcon = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "circumference",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Fill
            };
            this.Orientation = StackOrientation.Horizontal;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.Fill;
            this.Padding = new Thickness(5, 10, 5, 10);

            outer = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            text.TextColor = Color.Black;
            text.FontSize = 14;
            text.HorizontalOptions = LayoutOptions.Fill;
            text.VerticalOptions = LayoutOptions.CenterAndExpand;
            text.VerticalTextAlignment = TextAlignment.Center;

            outer.Children.Add(uncheckedIcon);
            outer.Children.Add(checkedIcon);
            outer.Children.Add(text);

            this.Children.Add(outer);
            this.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    Clicked?.Invoke();
                })
            });
            Uncheck();
        }

        public void Check()
        {
            isChecked = true;
            // The icon change is posted to the main thread, so Check may be called off the UI
            // thread; Checked already reports true before the icons switch.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => 
            {
                uncheckedIcon.IsVisible = false;
                // Derived from the unchecked icon so the two icons are always set to opposite
                // visibility.
                checkedIcon.IsVisible = !uncheckedIcon.IsVisible;
            });
        }

        public void Uncheck()
        {
            isChecked = false;
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => 
            {
                uncheckedIcon.IsVisible = true;
                checkedIcon.IsVisible = !uncheckedIcon.IsVisible;
            });
        }
    }
}
