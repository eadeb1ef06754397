/*
 * An entry with a line of information under it (TextInfo), used for the number field of the
 * balance transfer page; TextChanged is the entry's own event.
 */
using System;
using BelreNo.Controls.Bases;
using Xamarin.Forms;

namespace BelreNo.Pages.Product.Views
{
    public class InfoEntryView : StackLayout
    {
        readonly TransparentEntry entry = new TransparentEntry();
        readonly BaseLabel labelInfo = new BaseLabel { FontSize = 12 };

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InfoEntryView), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((InfoEntryView)bindable).entry.Text = (string)newValue);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string TextInfo
        {
            get => labelInfo.Text;
            set => labelInfo.Text = value;
        }

        // Bindable, as the translated text the page sets is a binding.
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(InfoEntryView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((InfoEntryView)bindable).entry.Placeholder = (string)newValue);

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public InfoEntryView()
        {
            entry.Keyboard = Keyboard.Telephone;
            entry.TextChanged += (sender, e) =>
            {
                Text = e.NewTextValue;
                TextChanged?.Invoke(this, e);
            };
            Children.Add(entry);
            Children.Add(labelInfo);
        }
    }
}
