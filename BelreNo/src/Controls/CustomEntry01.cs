/*
 * Text field of the login and profile forms: an entry with PlaceholderEntry, MaxLengthEntry and
 * TypeKeyboardControl, and an optional button on its right (UseButton). Pressing enter on the
 * keyboard or tapping the button runs EnterCommand. With IsNumeric, text that is not all digits is
 * refused. Text is two-way by default.
 */
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class CustomEntry01 : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomEntry01), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntry01)bindable).entry.Text = (string)newValue);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly BindableProperty PlaceholderEntryProperty = BindableProperty.Create(nameof(PlaceholderEntry), typeof(string), typeof(CustomEntry01), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntry01)bindable).entry.Placeholder = (string)newValue);

        public string PlaceholderEntry
        {
            get => (string)GetValue(PlaceholderEntryProperty);
            set => SetValue(PlaceholderEntryProperty, value);
        }

        public static readonly BindableProperty MaxLengthEntryProperty = BindableProperty.Create(nameof(MaxLengthEntry), typeof(int), typeof(CustomEntry01), int.MaxValue,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntry01)bindable).entry.MaxLength = (int)newValue);

        public int MaxLengthEntry
        {
            get => (int)GetValue(MaxLengthEntryProperty);
            set => SetValue(MaxLengthEntryProperty, value);
        }

        public static readonly BindableProperty TypeKeyboardControlProperty = BindableProperty.Create(nameof(TypeKeyboardControl), typeof(Keyboard), typeof(CustomEntry01), Keyboard.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntry01)bindable).entry.Keyboard = (Keyboard)newValue);

        public Keyboard TypeKeyboardControl
        {
            get => (Keyboard)GetValue(TypeKeyboardControlProperty);
            set => SetValue(TypeKeyboardControlProperty, value);
        }

        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(CustomEntry01), false,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntry01)bindable).entry.IsPassword = (bool)newValue);

        public bool IsPassword
        {
            get => (bool)GetValue(IsPasswordProperty);
            set => SetValue(IsPasswordProperty, value);
        }

        public static readonly BindableProperty IsNumericProperty = BindableProperty.Create(nameof(IsNumeric), typeof(bool), typeof(CustomEntry01), false);

        public bool IsNumeric
        {
            get => (bool)GetValue(IsNumericProperty);
            set => SetValue(IsNumericProperty, value);
        }

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CustomEntry01), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntry01)bindable).entry.TextColor = (Color)newValue);

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(CustomEntry01), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntry01)bindable).entry.FontFamily = (string)newValue);

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public static readonly BindableProperty EnterCommandProperty = BindableProperty.Create(nameof(EnterCommand), typeof(ICommand), typeof(CustomEntry01), null);

        public ICommand EnterCommand
        {
            get => (ICommand)GetValue(EnterCommandProperty);
            set => SetValue(EnterCommandProperty, value);
        }

        public static readonly BindableProperty UseButtonProperty = BindableProperty.Create(nameof(UseButton), typeof(bool), typeof(CustomEntry01), false,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntry01)bindable).button.IsVisible = (bool)newValue);

        public bool UseButton
        {
            get => (bool)GetValue(UseButtonProperty);
            set => SetValue(UseButtonProperty, value);
        }

        public static readonly BindableProperty AutomationIdEntryControlProperty = BindableProperty.Create(nameof(AutomationIdEntryControl), typeof(string), typeof(CustomEntry01), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntry01)bindable).entry.AutomationId = (string)newValue);

        public string AutomationIdEntryControl
        {
            get => (string)GetValue(AutomationIdEntryControlProperty);
            set => SetValue(AutomationIdEntryControlProperty, value);
        }

        public static readonly BindableProperty AutomationIdButtonControlProperty = BindableProperty.Create(nameof(AutomationIdButtonControl), typeof(string), typeof(CustomEntry01), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntry01)bindable).button.AutomationId = (string)newValue);

        public string AutomationIdButtonControl
        {
            get => (string)GetValue(AutomationIdButtonControlProperty);
            set => SetValue(AutomationIdButtonControlProperty, value);
        }

        readonly Entry entry;
        readonly ImageButton button;

        public CustomEntry01()
        {
            entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand };
            entry.TextChanged += (sender, e) =>
            {
                if (IsNumeric && e.NewTextValue?.All(char.IsDigit) == false)
                {
                    entry.Text = e.OldTextValue;
                    return;
                }
                Text = e.NewTextValue;
            };
            entry.Completed += (sender, e) => Enter();
            button = new ImageButton { Source = "ic_arrow", Rotation = 180, WidthRequest = 40, IsVisible = false };
            button.Clicked += (sender, e) => Enter();
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { entry, button } };
        }

        void Enter()
        {
            if (EnterCommand?.CanExecute(Text) == true) EnterCommand.Execute(Text);
        }
    }
}
