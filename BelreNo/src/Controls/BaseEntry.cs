/*
 * Text entry carrying a ShowBorder flag, which defaults to true. IsBorderless is the same flag
 * the other way round. KeyBackspacePressed is raised by the platform when backspace is pressed
 * in the empty entry; BgColor and UseNativeControl are drawn by the platform.
 */
using System;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class BaseEntry : Entry
    {
        public bool ShowBorder { get; set; } = true;

        public static readonly BindableProperty IsBorderlessProperty = BindableProperty.Create(nameof(IsBorderless), typeof(bool), typeof(BaseEntry), false,
            propertyChanged: (bindable, oldValue, newValue) => ((BaseEntry)bindable).ShowBorder = !(bool)newValue);

        public bool IsBorderless
        {
            get => (bool)GetValue(IsBorderlessProperty);
            set => SetValue(IsBorderlessProperty, value);
        }

        public Color BgColor { get; set; } = Color.Transparent;

        public bool UseNativeControl { get; set; }

        public event EventHandler KeyBackspacePressed;
    }
}
