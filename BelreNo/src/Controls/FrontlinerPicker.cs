/*
 * Picker of the frontliner forms: Placeholder is its title and SelectedIndex is two-way by default;
 * Text holds the chosen name as the view model keeps it. Shows ErrorMessage like FrontlinerEntry
 * while IsValid is true.
 */
using System.Collections;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class FrontlinerPicker : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(FrontlinerPicker), null,
            propertyChanged: (bindable, oldValue, newValue) => ((FrontlinerPicker)bindable).picker.ItemsSource = (IList)newValue);

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(FrontlinerPicker), -1, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((FrontlinerPicker)bindable).picker.SelectedIndex = (int)newValue);

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(FrontlinerPicker), null,
            propertyChanged: (bindable, oldValue, newValue) => ((FrontlinerPicker)bindable).picker.Title = (string)newValue);

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(FrontlinerPicker), null);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(FrontlinerPicker), null);

        public string ErrorMessage
        {
            get => (string)GetValue(ErrorMessageProperty);
            set => SetValue(ErrorMessageProperty, value);
        }

        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(FrontlinerPicker), false,
            propertyChanged: (bindable, oldValue, newValue) => ((FrontlinerPicker)bindable).ShowError((bool)newValue));

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        readonly Picker picker;
        readonly Frame framePicker;
        readonly Label infoLabel;

        public FrontlinerPicker()
        {
            picker = new Picker();
            picker.SelectedIndexChanged += (sender, e) => SelectedIndex = picker.SelectedIndex;
            framePicker = new Frame { HasShadow = false, Padding = new Thickness(10, 0), BackgroundColor = Color.FromHex("#0f000000"), Content = picker };
            infoLabel = new Label { Text = " ", TextColor = Color.FromHex("#D13A3A"), FontSize = 12 };
            Children.Add(framePicker);
            Children.Add(infoLabel);
        }

        void ShowError(bool showError)
        {
            framePicker.BackgroundColor = showError ? Color.FromHex("#ffe6e6") : Color.FromHex("#0f000000");
            infoLabel.Text = showError ? ErrorMessage : " ";
        }
    }
}
