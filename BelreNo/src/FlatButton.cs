/*
 * Adds a bindable Thickness padding to a Button, with the property wrapper reading and writing
 * through the bindable-property store so that bindings, styles and code all share one value.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class FlatButton : Button
	{
        /// <summary>
        /// Defaults to a zero Thickness, and with no change callback this class itself does nothing
        /// when the value changes.
        /// </summary>
        public static BindableProperty PaddingProperty = BindableProperty.Create(propertyName: "Padding",
                                                returnType: typeof(Thickness),
                                                declaringType: typeof(FlatButton),
                                                defaultValue: default(Thickness),
                                                defaultBindingMode: BindingMode.OneWay,
                                                propertyChanged: null);

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }
    }
}
