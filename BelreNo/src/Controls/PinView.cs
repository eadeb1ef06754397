/*
 * Lays out a row of numeric entry boxes that each hold one character, one box per grid column,
 * each wrapped in a bordered frame. Setting Length rebuilds the row. Every frame binds its border
 * colour to this control's BorderColor, which IsError switches between red and the default grey.
 * Typing a character moves focus to the next box, and backspace on an empty box clears and focuses
 * the previous one. Both moves find the current box by its frame's index among Children, and Text
 * joins the boxes' contents in that same order.
 */
using Xamarin.Forms;

using BelreNo.Controls.Bases;
using BelreNo.Utils.Helpers;

namespace BelreNo.Controls
{
    public class PinView : Grid
    {
        /// <summary>
        /// Any change clears and regenerates every box, so typed digits are lost. With the default
        /// of 0 there are no boxes until a length is set.
        /// </summary>
        public static readonly BindableProperty LengthProperty
            = BindableProperty.Create(
                propertyName: "Length",
                returnType: typeof(int),
                declaringType: typeof(PinView),
                propertyChanged: OnLengthPropertyChanged,
                defaultBindingMode: BindingMode.OneWay,
                defaultValue: 0
            );

        public static readonly BindableProperty IsErrorProperty =
          BindableProperty.Create(
                propertyName: "IsError",
                returnType: typeof(bool),
                declaringType: typeof(PinView),
                propertyChanged: OnIsErrorPropertyChanged,
                defaultBindingMode: BindingMode.OneWay,
                defaultValue: false
          );

        public static readonly BindableProperty BorderColorProperty =
          BindableProperty.Create(
                propertyName: "BorderColor",
                returnType: typeof(Color),
                declaringType: typeof(PinView),
                defaultBindingMode: BindingMode.OneWay,
                defaultValue: Color.FromHex("#DDDDDD")
          );

        public string Text
        {
            get
            {
                // Relies on every child being a Frame whose Content is a BaseEntry, as
                // GenerateView builds them. Empty boxes add nothing, so four boxes holding "1",
                // "2", "" and "" give "12".
                var result = "";

                foreach (var item in Children)
                {
                    result += (((item as Frame).Content) as BaseEntry).Text;
                }

                return result;
            }
        }

        /// <summary>
        /// Restored when IsError turns false, which also replaces any custom BorderColor set
        /// earlier.
        /// </summary>
        readonly Color defaultBorderColor = Color.FromHex("#DDDDDD");
        public int Length
        {
            get => (int)GetValue(LengthProperty);
            set => SetValue(LengthProperty, value);
        }

        public bool IsError
        {
            get => (bool)GetValue(IsErrorProperty);
            set => SetValue(IsErrorProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
        public PinView()
        {
            ColumnSpacing = 18;
        }

        Frame CreateFrameElement()
        {
            return new Frame
            {
                HasShadow = false,
                HeightRequest = 60,
                CornerRadius = 10,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(5)
            };
        }

        BaseEntry CreateEntryElement()
        {
            return new BaseEntry
            {
                UseNativeControl = true,
                FontFamily = (string)Application.Current.Resources["FontBold"],
                MaxLength = 1,
                FontSize = 20,
                Keyboard = Keyboard.Numeric,
                IsBorderless = true,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
        }

        void GenerateView(int length)
        {
            for (var col = 0; col < length; col++)
            {
                var frame = CreateFrameElement();
                // One binding per frame, so a single BorderColor change recolours every box at
                // once.
                frame.SetBinding(Frame.BorderColorProperty, new Binding("BorderColor", source: this));

                var entry = CreateEntryElement();
                entry.TextChanged += OnTextChanged;
                entry.KeyBackspacePressed += OnKeyBackspacePressed;

                frame.Content = entry;

                // Column col, row 0, so child order matches column order, which the index lookups
                // in the key handlers depend on.
                Children.Add(frame, col, 0);
            }
        }

        static void OnLengthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is PinView view && newValue is int lengthPin)
            {
                // Old frames are removed first so the new boxes start at child index 0 and the
                // indexes stay aligned with columns.
                view.Children.Clear();

                view.GenerateView(lengthPin);
            }
        }

        static void OnIsErrorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is PinView view && newValue is bool isError)
            {
                // Setting BorderColor here pushes the colour through each frame's binding.
                view.BorderColor = isError ? Color.Red : view.defaultBorderColor;
            }
        }

        void OnKeyBackspacePressed(object sender, System.EventArgs e)
        {
            var entry = sender as BaseEntry;
            var index = Children.IndexOf((entry.Parent as Frame));

            // Acts only when the current box is already empty and is not the first. For example,
            // backspace in an empty box 2 clears box 1 and focuses it. Index 0 has no predecessor,
            // so nothing happens there.
            if (index > 0 && entry.Text.IsEmpty())
            {
                var previousEntry = ((Children[index - 1] as Frame).Content as BaseEntry);
                previousEntry.Text = null;
                previousEntry.Focus();
            }
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = sender as BaseEntry;
            var index = Children.IndexOf((entry.Parent as Frame));

            // Any non-empty new text moves focus forward, except in the last box (index Count -
            // 1), which keeps focus. Deleting text gives an empty value and leaves focus where it
            // is, since backspace handles moving back.
            if (!e.NewTextValue.IsEmpty() && index < Children.Count - 1)
            {
                var nextEntry = ((Children[index + 1] as Frame).Content as BaseEntry);
                nextEntry.Focus();
            }
        }
    }
}
