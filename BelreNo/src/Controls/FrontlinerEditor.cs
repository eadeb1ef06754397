/*
 * Multi-line field of the frontliner forms; shows ErrorMessage like FrontlinerEntry while IsValid
 * is true. Text is two-way by default.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class FrontlinerEditor : StackLayout
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(FrontlinerEditor), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((FrontlinerEditor)bindable).editor.Text = (string)newValue);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(FrontlinerEditor), null,
            propertyChanged: (bindable, oldValue, newValue) => ((FrontlinerEditor)bindable).editor.Placeholder = (string)newValue);

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(FrontlinerEditor), null);

        public string ErrorMessage
        {
            get => (string)GetValue(ErrorMessageProperty);
            set => SetValue(ErrorMessageProperty, value);
        }

        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(FrontlinerEditor), false,
            propertyChanged: (bindable, oldValue, newValue) => ((FrontlinerEditor)bindable).ShowError((bool)newValue));

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        readonly Editor editor;
        readonly Frame frameEditor;
        readonly Label infoLabel;

        public FrontlinerEditor()
        {
            editor = new Editor { HeightRequest = 80 };
            editor.TextChanged += (sender, e) => Text = e.NewTextValue;
            frameEditor = new Frame { HasShadow = false, Padding = new Thickness(10, 0), BackgroundColor = Color.FromHex("#0f000000"), Content = editor };
            infoLabel = new Label { Text = " ", TextColor = Color.FromHex("#D13A3A"), FontSize = 12 };
            Children.Add(frameEditor);
            Children.Add(infoLabel);
        }

        void ShowError(bool showError)
        {
            frameEditor.BackgroundColor = showError ? Color.FromHex("#ffe6e6") : Color.FromHex("#0f000000");
            infoLabel.Text = showError ? ErrorMessage : " ";
        }
    }
}
