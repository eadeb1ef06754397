/*
 * Adds a bindable IsValid flag to the text entry; changing it, by code or through a two-way
 * binding, recolours the background.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class MandatoryEntry : Entry
    {
        public static BindableProperty IsValidProperty = BindableProperty.Create(
            propertyName: "IsValid", 
            returnType: typeof(bool), 
            declaringType: typeof(MandatoryEntry),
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
            var entry = (MandatoryEntry)bindable;
            // Runs only when the value changes, so the default false never fires it; true gives
            // the pink tint, false restores the default.
            entry.BackgroundColor = (bool)newValue == true ? Color.FromHex("#ffe6e6") : Color.Default;
        }
    }
}
