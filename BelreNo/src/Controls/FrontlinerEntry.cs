/*
 * Text field of the frontliner forms, drawn like FrontlinerImageUpload: while IsValid is true the
 * frame turns pink and ErrorMessage shows under it. Text is two-way by default. IsZenvezaNumber
 * and IsEmail say what the field holds; the page's view model checks it.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class FrontlinerEntry : StackLayout
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(FrontlinerEntry), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((FrontlinerEntry)bindable).entry.Text = (string)newValue);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(FrontlinerEntry), null,
            propertyChanged: (bindable, oldValue, newValue) => ((FrontlinerEntry)bindable).entry.Placeholder = (string)newValue);

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(FrontlinerEntry), Keyboard.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((FrontlinerEntry)bindable).entry.Keyboard = (Keyboard)newValue);

        public Keyboard Keyboard
        {
            get => (Keyboard)GetValue(KeyboardProperty);
            set => SetValue(KeyboardProperty, value);
        }

        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(FrontlinerEntry), int.MaxValue,
            propertyChanged: (bindable, oldValue, newValue) => ((FrontlinerEntry)bindable).entry.MaxLength = (int)newValue);

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(FrontlinerEntry), null);

        public string ErrorMessage
        {
            get => (string)GetValue(ErrorMessageProperty);
            set => SetValue(ErrorMessageProperty, value);
        }

        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(FrontlinerEntry), false,
            propertyChanged: (bindable, oldValue, newValue) => ((FrontlinerEntry)bindable).ShowError((bool)newValue));

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        public static readonly BindableProperty IsZenvezaNumberProperty = BindableProperty.Create(nameof(IsZenvezaNumber), typeof(bool), typeof(FrontlinerEntry), false);

        public bool IsZenvezaNumber
        {
            get => (bool)GetValue(IsZenvezaNumberProperty);
            set => SetValue(IsZenvezaNumberProperty, value);
        }

        public static readonly BindableProperty IsEmailProperty = BindableProperty.Create(nameof(IsEmail), typeof(bool), typeof(FrontlinerEntry), false);

        public bool IsEmail
        {
            get => (bool)GetValue(IsEmailProperty);
            set => SetValue(IsEmailProperty, value);
        }

        readonly Entry entry;
        readonly Frame frameEntry;
        readonly Label infoLabel;

        public FrontlinerEntry()
        {
            entry = new Entry();
            entry.TextChanged += (sender, e) => Text = e.NewTextValue;
            frameEntry = new Frame { HasShadow = false, Padding = new Thickness(10, 0), BackgroundColor = Color.FromHex("#0f000000"), Content = entry };
            infoLabel = new Label { Text = " ", TextColor = Color.FromHex("#D13A3A"), FontSize = 12 };
            Children.Add(frameEntry);
            Children.Add(infoLabel);
        }

        void ShowError(bool showError)
        {
            frameEntry.BackgroundColor = showError ? Color.FromHex("#ffe6e6") : Color.FromHex("#0f000000");
            infoLabel.Text = showError ? ErrorMessage : " ";
        }
    }
}
