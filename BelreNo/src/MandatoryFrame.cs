/*
 * Does for frames what the entry control does, with a bindable IsValid flag whose change callback
 * recolours the border instead of the background.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class MandatoryFrame : Frame
    {
        public static BindableProperty IsValidProperty = BindableProperty.Create(
            propertyName: "IsValid",
            returnType: typeof(bool),
            declaringType: typeof(MandatoryFrame),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: IsValidPropertyChanged);

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        private static void IsValidPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var frame = (MandatoryFrame)bindable;
            // Same rule as the entry: true sets the pink border, false returns the border to the
            // default colour, and the initial false leaves it untouched.
            frame.BorderColor = (bool)newValue == true ? Color.FromHex("#ffe6e6") : Color.Default;
        }
    }
}
